/*
 * On start, shows or hides an "off" overlay sprite for a sound toggle by setting its alpha to 1 or
 * 0 from the saved preference. The object's name decides which preference it reads.
 */
using UnityEngine;

public class SoundOffEffect : MonoBehaviour 
{
    public GameObject offEffect;

	// Use this for initialization
	void Start () 
    {
	    // Any object whose name contains "music" reflects SoundEnabled. Every other object
	    // reflects SFXEnabled. Both default to 1, so the overlay is hidden.
	    if(gameObject.name.Contains("music"))
        {
            if(SPlayerPrefs.GetInt("SoundEnabled", 1) == 0)
            {
               offEffect.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
               offEffect.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            }
        }
        else
        {
            if (SPlayerPrefs.GetInt("SFXEnabled", 1) == 0)
            {
                offEffect.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                offEffect.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            }
        }
	}
}
