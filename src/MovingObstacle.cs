/*
 * Slides a child object from offset toward the obstacle's origin, in proportion to how much of the
 * initial x gap to the character remains.
 */
using UnityEngine;

public class MovingObstacle : MonoBehaviour {

    public float speed;
    public Transform movingObjectTramsform;
    private Transform character;
    public float offset;
    private float dist;
    private bool soundPlayed;

	// Use this for initialization
	void Start () {

        character = Game.instance.character.transform;

        dist = transform.position.x - character.position.x;

        movingObjectTramsform.localPosition = Vector3.right * offset;
	}
	
	// Update is called once per frame
	void Update () {

        if (character)
        {
            float distance = transform.position.x - character.position.x;


            // With an initial gap of 1000, offset 200 and a current gap of 500, x is 100. A
            // current gap of 0 gives 0. The initial gap must not be zero.
            movingObjectTramsform.localPosition = Vector3.right * (distance / dist) * offset;

        }
        else if (Game.instance.character != null)
        {
            character = Game.instance.character.transform;
        }
	}
}
