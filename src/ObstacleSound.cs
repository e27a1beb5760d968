/*
 * Plays a clip at most once, with a given probability, when the obstacle first comes within
 * distance of the character along x. A missing character is looked up again each frame.
 */
using UnityEngine;

public class ObstacleSound : MonoBehaviour
{

    public AudioClip sound;
    private bool soundPlayed;
    private Transform character;
    public float distance = 300;
    public float volume = 1;
    public float probability = 1;
    // Use this for initialization
    void Start()
    {

        character = Game.instance.character.transform;
    }

    // Update is called once per frame
    void Update()
    {

        if (character)
        {
            float dist = transform.position.x - character.position.x;


            // A negative gap, with the obstacle behind the character, also passes this test.
            if (dist < distance && !soundPlayed)
            {

                if (Random.Range(0f, 1f) < probability)
                {
                    SoundManager.main.CreateSoundObject(sound, true, true, volume);
                }
                // Set whether or not the roll succeeded, so the chance is rolled only once.
                soundPlayed = true;
            }

        }
        else if (Game.instance.character != null)
        {
            character = Game.instance.character.transform;
        }
    }
}
