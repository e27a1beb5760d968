using UnityEngine;

public class MoveTo : MonoBehaviour {

    public Vector3 position;
    public float speed = 15f;

    public bool character;

    public GameObject target;
    public string method;

    public bool x;
    public bool y;

    private bool start;

    /// <summary>
    /// Unless y is flagged, y follows the object, so the move runs along the flagged axes and ends
    /// when they and z match the target.
    /// </summary>
    void Update()
    {
        if (start)
        {
            if (!y)
                position.y = transform.position.y;
            if (transform.position != position)
            {
                transform.position = Vector3.MoveTowards(transform.position, position, speed * Time.deltaTime);
            }
            else
            {
                // Clears the auto run flag once the target is reached, if a Game exists.
                if (Game.instance) 
                {
                    Game.instance.autoAnimRun = false;
                }

                start = false;

                // Removes only this component, so the move runs once.
                Destroy(this);
            }
        }
    }

    void Start()
    {
        // Axes not flagged keep their current value, so the move never touches them.
        if (!x)
            position.x = transform.position.x;
        if (!y)
            position.y = transform.position.y;
        position.z = transform.position.z;
        StartMove();
    }

    public void StartMove()
    {
        start = true;
    }
}
