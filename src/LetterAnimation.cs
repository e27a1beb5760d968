using UnityEngine;

public class LetterAnimation : MonoBehaviour {
	public float alpha;

    // Use this for initialization
    void Start()
    {
        alpha = 1.0f;
    }

    // Update is called once per frame
    void Update()
    {
        // The alpha is pushed to the material every frame, so changing the field fades the sprite.
        GetComponent<SpriteRenderer>().material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, alpha));
    }
}
