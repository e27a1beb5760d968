using UnityEngine;
 
[AddComponentMenu("Utility/Framerate")]
public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5F;
    private float accum   = 0; // FPS accumulated over the interval
    private int   frames  = 0; // Frames drawn over the interval
    private float timeleft = 0; // Left time for current interval
 
    void Start()
    {
        if( !GetComponent<GUIText>() )
        {
            print ("UtilityFramesPerSecond needs a GUIText component!" );
            enabled = false;
            return;
        }
       
        timeleft = updateInterval;   
    }
 
    void Update()
    {
        timeleft -= Time.deltaTime;
        // Adds the instantaneous rate, scaled by time scale. A 0.02 s frame at scale 1 adds 50,
        // and a paused game (scale 0) adds 0.
        accum += Time.timeScale/Time.deltaTime;
        frames++;
       
        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display one fractional digit (f1 format)
            float fps = accum/frames;
            string format = System.String.Format("{0:F1} FPS",fps);
            GetComponent<GUIText>().text = format;
           
            // Below 10 FPS shows red, 10 to just under 30 shows yellow, and 30 or more shows
            // green.
            if(fps < 10)
                GetComponent<GUIText>().material.color = Color.red;
            else
                if(fps < 30)
                GetComponent<GUIText>().material.color = Color.yellow;
            else
                GetComponent<GUIText>().material.color = Color.green;
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
