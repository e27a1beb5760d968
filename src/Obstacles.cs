/*
 * Holds a bonus-chance helper and the obstacle trigger. Each obstacle registers its animators,
 * counts itself as avoided once it scrolls past x -520 without touching the character, and reports
 * a hit to Logic once.
 */
using UnityEngine;

public static class BonusesChance{
	public static int MinDistanceBetweenBonus = 20;
	public static int CalculateOnce(int range){
		// Random.Range with int arguments returns 0 to 99. For example, range 30 with a roll of 45
		// returns -15.
		range -= UnityEngine.Random.Range(0, 100);
		return range;
	}
}

public class EnemyCollider : MonoBehaviour {
	bool added;
	bool enter;
	Transform _transform = null;
	
	void Start() {
		_transform = transform;
		if(GetComponent<Animator>() != null) {
			Game.instance.animationController.Register(GetComponent<Animator>());
		}
		// Also registers an Animator on the first child, so the animation controller can drive a
		// visual held on a child object.
		if(transform.childCount > 0 && transform.GetChild(0).GetComponent<Animator>() != null) {
			Game.instance.animationController.Register(transform.GetChild(0).GetComponent<Animator>());
		}
	}
	
	void Update(){
		if(!added){
			// Counted only once, through added, and only if the character never entered the
			// trigger.
			if(_transform.position.x < -520f){
				if(!enter){
					avoidedEnemy++;
					if(Achivments.main)
						Achivments.main.obstacles++;
					added = true;
				}
			}
		}
	}
	public static int avoidedEnemy = 0;
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.tag == "Character") {
                enter = true;

            Game.instance.logic.onEnemyCollide();
            // Disabling the collider stops further trigger events, so a single obstacle reports at
            // most one collision.
            GetComponent<Collider2D>().enabled = false;
		}
	}
}
