using UnityEngine;


public class LifesMeterVisibleController: MonoBehaviour
{
    /// <summary>
    /// Both references are kept for the inspector; this script does nothing with them yet.
    /// </summary>
    public GameObject lifesMeter, moreGames;

    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
    }
}
