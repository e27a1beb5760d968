/*
 * Deactivates its own object on enable unless the saved Tutorial_Completed value is nonzero.
 */
using UnityEngine;

public class EnableOnTutorialComplete : MonoBehaviour {
	
	void OnEnable () {
		if (SPlayerPrefs.GetInt ("Tutorial_Completed", 0) == 0) {
			gameObject.SetActive(false);
		}
	}
}
