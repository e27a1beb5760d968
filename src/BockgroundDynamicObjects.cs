/*
 * Makes background objects flicker. Start shows or hides each one with even odds. Update then
 * waits half a second, flips one random object, and waits a new random 0.5 to 10 seconds before
 * the next flip.
 */
using UnityEngine;

public class BockgroundDynamicObjects : MonoBehaviour {

    public ObjectsType type;

	public GameObject []objects;
	private float timeToChange;
    public enum ObjectsType
    {
        WINDOWS,
        EYES
    }
	void Start ()
    {
		timeToChange = 0.5f; //First send in seconds
		foreach (var obj in objects) 
		{
			int rand = Random.Range(0, 2);
			if(rand == 1){
				obj.SetActive(false);
			}else{
				obj.SetActive(true);
			}
		}
	}

	void Update ()
    {
		timeToChange -= Time.deltaTime;
		if(timeToChange <= 0)
        {
            timeToChange = Random.Range(0.5f, 10);
			int randomObj = Random.Range(0, objects.Length);
			GameObject objToChange = objects[randomObj];
			if(objToChange.activeSelf){
				objToChange.SetActive(false);
			}else{
				objToChange.SetActive(true);
			}
		}
	}
}
