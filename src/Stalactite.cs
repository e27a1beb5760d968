/*
 * Starts a fall animation once, when the object moves left of an x threshold set at start from the
 * current speed, and plays the stone sound 0.25 s later.
 */
using UnityEngine;

public class Stalactite : MonoBehaviour {

    Animator anim;

    float fallDist;

    bool ended;
    
    // Use this for initialization
	void Start () {
	
        anim = GetComponent<Animator>();



        if (Logic.main._currentSpeed > 100)
        {
            fallDist = 800;
        }
        else
        {
            fallDist = 700;
        }
	}
	
	// Update is called once per frame
	void Update () {

        
        if (!ended)
        {
            if (transform.position.x < fallDist  )
            {

                anim.SetBool("fall", true);

                // Invoke calls EndFall by name after the delay.
                Invoke("EndFall", 0.25f);

                ended = true;
            }
        }
	}

    void EndFall()
    {
        SoundManager.main.PlayStone();
    }
}
