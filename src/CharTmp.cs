/*
 * Receives the death animation's end event and tells the game the character has finally died.
 */
using UnityEngine;

public class CharTmp : MonoBehaviour {

	public void onDieAnimationEndEvent() {
		Game.instance.onFinallyDied ();
	}
}
