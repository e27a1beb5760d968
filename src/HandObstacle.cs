/*
 * Starts a hand animation and sound once, when the object moves left of an x threshold chosen at
 * start from the current speed.
 */
using UnityEngine;

public class HandObstacle : MonoBehaviour {

    public Animator anim;

    float goDist;

    bool ended;

	// Use this for initialization
	void Start () {
	
        if (Logic.main._currentSpeed > 100)
        {
            goDist = 700;
        }
        else
        {
            goDist = 600;
        }

	}
	
	// Update is called once per frame
	void Update () {

        if (!ended)
        {
            if (transform.position.x < goDist )
            {

                anim.SetBool("Go", true);
                SoundManager.main.PlayHand();
                    

                // Set on the first trigger, so the animation and sound fire only once.
                ended = true;
            }
        }

	}
}
