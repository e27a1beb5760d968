/*
 * Plays a clip through an AudioSource that it adds itself in Start. Options let it play on start,
 * on enable or on click, loop, and destroy its object after one clip length.
 */
using UnityEngine;

public class PlayAudioClip : MonoBehaviour {

	public AudioClip clip;
	public AudioSource source;
	public bool destroyAfterEnd = false;
	public bool loop = false;
	public bool playOnStart = true;
	public bool playOnAwakeSource = true;
	public bool playOnMouseDown = true;
	public bool sound = false;
	public bool sfx = false;
	public bool playOnEnable = false;
	private bool isPlay = false;

	public float volume = 1.0f;

	void Start () {
		source = gameObject.AddComponent<AudioSource>();
		source.volume = 1.0f;
		source.clip = clip;
		source.loop = loop;
		source.playOnAwake = playOnAwakeSource;
		source.volume = volume;

		if(playOnStart && (!sfx || UIManager.instant.sfxEnabled))
		{
			Play();
		}

		if(destroyAfterEnd)
		{
			Invoke("DestroyGameObject", clip.length);
		}
	}

	/// <summary>
	/// On first activation OnEnable runs before Start, when source is still unset, so this only
	/// plays on later re-enables.
	/// </summary>
	void OnEnable ()
	{
		if(UIManager.instant.sfxEnabled && playOnEnable && source)
		{
			Play();
		}
	}


	void Update()
	{
		// Sound-flagged clips follow the sound toggle every frame, and isPlay stops Play or Pause
		// from being called again each frame.
		if (sound)
		{
			if (!UIManager.instant.soundEnabled && isPlay)
			{
				Pause();
			}

			if (UIManager.instant.soundEnabled && !isPlay)
			{
				Play();
			}
		}
	}

	public void Play()
	{
		isPlay = true;
		if(source)
		{
			source.Play();
		}
	}

	public void Pause()
	{
		isPlay = false;
		if(source)
		{
			source.Pause();
		}
	}

	void OnMouseDown()
	{
		if(playOnMouseDown)
		{
			Play();
		}
	}

	void DestroyGameObject()
	{
		Destroy(gameObject);
	}
}
