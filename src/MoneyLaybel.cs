using UnityEngine;

public class MoneyLaybel : MonoBehaviour {
    
    public TextMesh text;

    // Update is called once per frame
    void Update () {

        // Rewrites the label every frame, even when the amount is unchanged.
        text.text = Logic.main._money.ToString();
    
    }
}
