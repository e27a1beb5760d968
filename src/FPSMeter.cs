/*
 * Caps the frame rate at 60 and shows an average FPS on a TextMesh, refreshed every updateInterval
 * seconds.
 */
using UnityEngine;

public class FPSMeter : MonoBehaviour {
	public TextMesh textMesh;
	
	public float updateInterval = 0.5f;
	private float accum = 0;
	private int frames = 0;
	private float timeleft;
 
	void Start() {
		Application.targetFrameRate = 60;
		timeleft = updateInterval;
	}
 
	void Update() {
	    timeleft -= Time.deltaTime;
	    // Sums per-frame rates: with timeScale 1, thirty frames at deltaTime 0.0167 each add about
	    // 60, so the average printed below is 60.
	    accum += Time.timeScale/Time.deltaTime;
	    ++frames;

	    // Interval ended - update GUI text and start new interval
	    if( timeleft <= 0.0 )
	    {
	        float fps = accum/frames;
	        timeleft = updateInterval;
	        accum = 0.0f;
	        frames = 0;
	        textMesh.text = "FPS: "+(int)fps;
	    }
	}
}
