using UnityEngine;

/// <summary>
/// Needs an Animation component that holds a clip named taskComplidet; the clip plays once on
/// Start.
/// </summary>
public class AnimanionTaskFly : MonoBehaviour {

	public AnimationState TaskFlu;
	void Start () {
		TaskFlu = GetComponent<Animation> () ["taskComplidet"];
		transform.GetComponent<Animation> ().GetComponent<Animation>().Play ("taskComplidet");
	}

	// Update is called once per frame
	void Update () {
	
	}
}
