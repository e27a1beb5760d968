/*
 * Adds an AudioSource at start and plays the assigned clip on a loop; Update does nothing.
 */
using UnityEngine;

public class ObstacleLoopSound : MonoBehaviour {

    public AudioClip sound;

	private AudioSource audioSource;
	
	void Start () {
	
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.clip = sound;
        audioSource.loop = true;
        audioSource.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
