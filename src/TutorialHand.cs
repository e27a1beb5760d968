using UnityEngine;

/// <summary>
/// Removes the tutorial hand once the tutorial is marked complete.
/// </summary>
public class TutorialHand : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Game.instance.TutorialCompleted == 1)
        {
            Destroy(this.gameObject);
        }
    }
}
