/*
 * Makes a white sprite flicker by drifting its alpha between a low band (0 to 0.2) and a high band
 * (0.6 to 1). Each time a target is reached it picks a new random target in the other band and a
 * new random rate.
 */
using UnityEngine;

public class CemeteryEyes : MonoBehaviour {
	
	private SpriteRenderer sprite;
	private float alphaGoal;
	private float speed;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<SpriteRenderer> ();
		sprite.color = new Color (1f, 1f, 1f, Random.Range (0f, 1f));
		// Heads for the band opposite the random start: a start alpha of 0.7 gets a low goal, 0.3
		// a high one.
		if (sprite.color.a > 0.5f) {
			alphaGoal = Random.Range (0f, 0.2f);
		} else {
			alphaGoal = Random.Range (0.6f, 1f);
		}
		// Alpha units per second; at 0.5 a full 0-to-1 swing takes two seconds.
		speed = Random.Range (0.1f, 1f);
	}
	
	// Update is called once per frame
	void Update () {
		if (sprite.color.a < alphaGoal) {
			sprite.color = new Color(1f, 1f, 1f, sprite.color.a + Time.deltaTime * speed);
			if (sprite.color.a >= alphaGoal) {
				alphaGoal = Random.Range(0f, 0.2f);
				speed = Random.Range (0.1f, 1f);
			}
		} else {
			sprite.color = new Color(1f, 1f, 1f, sprite.color.a - Time.deltaTime * speed);
			if (sprite.color.a <= alphaGoal) {
				alphaGoal = Random.Range(0.6f, 1f);
				speed = Random.Range (0.1f, 1f);
			}
		}
	}
}
