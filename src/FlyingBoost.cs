/*
 * Flies a bonus icon from where it spawns toward a screen-relative point, fading it as it arrives.
 * The object's name selects its behaviour. Names containing "Start" or "End" hide the matching
 * BonusesUI slot for the duration of the flight and show it again when the icon finishes. Names
 * containing "Shield" aim lower and set Logic.hasDefence when the icon finishes.
 */
using UnityEngine;

public class FlyingBoost : MonoBehaviour {
	public Vector3 startPosition;
	public Vector3 endPosition; 
	public bool startTransp;
	
	void Start() {

		if (gameObject.name.Contains ("Start")) {
			BonusesUI.instance.showBonuse[0] = false;
		} else if (gameObject.name.Contains ("End")) {
			BonusesUI.instance.showBonuse[1] = false;
		}

		startPosition = transform.position;
		if(gameObject.name.Contains("Shield")){
		// Shield icons stop at 80% of screen height. Other icons head to 110%, which is above the
		// top edge.
		endPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.22f, Screen.height * 0.8f, 0f));
		} else {
			endPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.22f, Screen.height * 1.1f, 0f));
		}
		// Keeps the original depth so only x and y change along the path.
		endPosition.z = startPosition.z;
		if(startTransp){
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		}
	}
	
	void Update() {
		// Moves at a constant 300 units per second straight toward the target.
		transform.position += (endPosition - transform.position).normalized * Time.deltaTime * 300f;
		// Progress from 0 at the start to 1 at the target. It drives both fades below.
		float koeff = 1f - (transform.position - endPosition).magnitude / (startPosition - endPosition).magnitude;
		transform.localScale = Vector3.Lerp(Vector3.one * 100f, Vector3.one * 100f, koeff);
		if(startTransp){
		if(koeff < 0.25f){
				float alp = koeff * 4f;
				GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alp);
			}
		}
		if (koeff > 0.7f) {
			
			// Fades out near the end. At progress 0.8 alpha is 0.6, and it reaches 0 at progress
			// 0.95, which triggers the effects and destroys the icon.
			float alp = (1f - koeff - 0.05f) * 4f;
			GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alp);
			if(alp <= 0f){


				if (gameObject.name.Contains ("Start")) {
					BonusesUI.instance.showBonuse[0] = true;
				} else if (gameObject.name.Contains ("End")) {
					BonusesUI.instance.showBonuse[1] = true;
				} else if(gameObject.name.Contains("Shield")){
					Logic.hasDefence = true;
				}

				Destroy(gameObject);
			}
		}
	}
}
