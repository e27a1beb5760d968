/*
 * Flies a cherry sprite toward the bottom-right of the screen, shrinking it and fading it out
 * before destroying it. When startTransp is set, the sprite starts invisible, moves faster, starts
 * at half scale and fades in over the first quarter of the path.
 */
using UnityEngine;

public class FlyingCherry : MonoBehaviour {
	public Vector3 startPosition;
	public Vector3 endPosition;
	public bool startTransp;
	
	void Start() {
		startPosition = transform.position;
		endPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.96f, Screen.height * 0f, 0f));
		endPosition.z = startPosition.z;
		if(startTransp){
		GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
		}
	}
	
	void Update() {
		if(!startTransp){
		transform.position += (endPosition - transform.position).normalized * Time.deltaTime * 700f;
		} else {
			transform.position += (endPosition - transform.position).normalized * Time.deltaTime * 1000f;
		}
		// Progress along the path, from 0 at spawn to 1 at the target. It drives scale and alpha.
		float koeff = 1f - (transform.position - endPosition).magnitude / (startPosition - endPosition).magnitude;
		if(!startTransp) {
		transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.6f, koeff);
		} else {
			transform.localScale = Vector3.Lerp(Vector3.one * 0.5f, Vector3.one * 0.6f, koeff);
		}
		if(startTransp){
			if(koeff < 0.25f){
				// Fade-in for the first quarter: at progress 0.1 alpha is 0.4. Between 0.25 and
				// 0.7 the colour is left unchanged.
				float alp = koeff * 4f;
				GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alp);
			}
		}
		if (koeff > 0.7f) {
			
			// At progress 0.8 alpha is 0.6. It reaches 0 at progress 0.95, and the sprite is then
			// destroyed.
			float alp = (1f - koeff - 0.05f) * 4f;
			GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alp);
			if(alp <= 0f){
			
				Destroy(gameObject);
			}
		}
	}
}
