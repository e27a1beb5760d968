/*
 * Animates coins flying to the HUD in two ways. An attached instance moves straight toward the
 * top-left corner and fades out, then calls OnFlyEnd and destroys itself. The static
 * TakeCoinReward instead plays a sound and starts a coroutine on GlobalCoroutiner. That coroutine
 * spawns a prefab after a delay and moves it along a Bezier curve for one second. When it lands,
 * it credits Logic.main, refreshes the money display and adds the coins to Achivments when that
 * object exists.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;

public class FlyingCoin : MonoBehaviour {
	public Vector3 startPosition;
	public Vector3 endPosition; 
	public bool startTransp;
	/// <summary>
	/// Called once when the fade-out finishes, just before the object is destroyed.
	/// </summary>
	public Action OnFlyEnd;
	
	void Start() {
		startPosition = transform.position;
		endPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.04f, Screen.height * 0.95f, 0f));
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
		// Progress from 0 at spawn to 1 at the target. It drives scale and both fades.
		float koeff = 1f - (transform.position - endPosition).magnitude / (startPosition - endPosition).magnitude;
		if(!startTransp) {
		transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.6f, koeff);
		} else {
			transform.localScale = Vector3.Lerp(Vector3.one * 0.5f, Vector3.one * 0.6f, koeff);
		}
		if(startTransp){
		if(koeff < 0.25f){
				float alp = koeff * 4f;
				GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alp);
			}
		}
		if (koeff > 0.7f) {
			
			// Fade-out: at progress 0.8 alpha is 0.6. It hits 0 at 0.95, and that frame fires
			// OnFlyEnd and destroys the coin.
			float alp = (1f - koeff - 0.05f) * 4f;
			GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, alp);
			if(alp <= 0f){
				if(OnFlyEnd != null){
					// Any exception thrown by the callback is swallowed, so Destroy below still
					// runs.
					try {
						OnFlyEnd();
					}
					catch(Exception){}
				}
				Destroy(gameObject);
			}
		}
	}

	public static void TakeCoinReward (int coinRewardAmount, Transform fromPoint, Transform toPoint, Transform flyingCoinPrefab, AnimationCurve alphaCurve, AnimationCurve scaleCurve, Vector3 bezierStart, Vector3 bezierEnd, float delay = 0f, bool playSound = true) {
		if (playSound)
			SoundManager.main.PlayBuyCoins ();
		var spawnPosition = fromPoint.position;
		// Moves the spawn point 4 units along negative z, away from fromPoint's depth.
		spawnPosition.z -= 4;
		// Runs on GlobalCoroutiner rather than on this component, because the method is static and
		// has no instance to run a coroutine on.
		GlobalCoroutiner.Instance.StartCoroutine (TweenFlyingCoin (spawnPosition, coinRewardAmount, flyingCoinPrefab, toPoint.position, alphaCurve, scaleCurve, bezierStart, bezierEnd, delay));
	}

	static IEnumerator TweenFlyingCoin(Vector3 spawnPosition, int coinRewardAmount, Transform flyingCoinPrefab, Vector3 targetPosition, AnimationCurve alphaCurve, AnimationCurve scaleCurve, Vector3 bezierStart, Vector3 bezierEnd, float delay) {
		var waitTime					= new WaitForSeconds(delay);
		// WaitForSeconds uses scaled time, so a paused timeScale also holds back the spawn.
		yield return waitTime;
		var coin						= (Transform) Instantiate (flyingCoinPrefab, spawnPosition, Quaternion.identity);
		var time				= 0f;
		var flyTime				= 1.0f;
		var startPosition		= coin.position;
		var startScale			= coin.localScale;
		var coinSprite			= coin.GetComponent<SpriteRenderer>();
		while (time <= flyTime) {
			time							+= Time.deltaTime;
			// Clamped to 1 so the final frame lands exactly on the target. Once time passes
			// flyTime, the body runs one last time at fraction 1 before the loop exits.
			var fraction					=  (time / flyTime);
			if (fraction > 1)
				fraction					= 1f;
			
			// The control points are offsets from each end: bezierStart is added to the start and
			// bezierEnd to the target.
			var bezier						= BezierTool.CalculateBezier(startPosition, startPosition + bezierStart, targetPosition + bezierEnd, targetPosition, fraction);
			coin.position					= bezier;
			
			// Alpha and scale curves are optional. A null curve leaves that property unchanged.
			if (coinSprite != null && alphaCurve != null) {
				var color					= coinSprite.color;
				color.a						= alphaCurve.Evaluate(fraction);
				coinSprite.color			= color;
			}
			
			if (scaleCurve != null) {
				coin.localScale				= startScale * scaleCurve.Evaluate(fraction);
			}
			
			yield return null;
		}

		Destroy (coin.gameObject);
		// The reward is credited only after the coin lands, so a delay postpones the balance
		// change as well.
		Logic.main._money += coinRewardAmount;
		Logic.main.coinsCount += coinRewardAmount;
		Game.instance.guiController.setMoney(Logic.main._money);

		if(Achivments.main)
			Achivments.main.coins += coinRewardAmount;
		}
}
