using UnityEngine;

public class Letter : MonoBehaviour
{
    public char letter = (char)32;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // A space marks a letter not yet assigned, so the lookup runs each frame until it succeeds
        // and then stops.
        if (letter == (char)32 && GameObject.Find("word") != null)
        {
            letter = GameObject.Find("word").GetComponent<Word>().GetPassiveLetter();
            gameObject.GetComponent<TextMesh>().text = letter.ToString();
        }
    }
}
