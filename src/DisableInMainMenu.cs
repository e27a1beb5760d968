/*
 * Each time this component is enabled, every listed object is deactivated while the game is in its
 * menu and activated otherwise.
 */
using UnityEngine;

public class DisableInMainMenu : MonoBehaviour {
	
	public GameObject[] disableObjects;
	
	void DisableObjects() {
		for (int i = 0; i < disableObjects.Length; i++) {
			if (Game.instance.inMenu) {
				disableObjects [i].SetActive(false);
			}
			else {
				disableObjects [i].SetActive(true);
			}
		}
	}
	
	void OnEnable() {
		DisableObjects ();
	}	
}
