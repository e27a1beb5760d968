/*
 * Configures an assigned AudioSource for single, non-looping playback of the clip, and plays it on
 * request or click only while sound effects are enabled.
 */
using UnityEngine;

public class PlaySfx : MonoBehaviour {

    public AudioClip clip;
    public AudioSource sourceObject;
    public bool playOnMouseDown = false;

    void Start()
    {
        sourceObject.volume = 1.0f;
        sourceObject.clip = clip;
        sourceObject.loop = false;
        sourceObject.playOnAwake = false;
    }

	public void Play()
	{
		if(UIManager.instant.sfxEnabled)
		sourceObject.Play();
	}

	void OnMouseDown()
	{
		if(playOnMouseDown)
		{
			Play();
		}
	}
}
