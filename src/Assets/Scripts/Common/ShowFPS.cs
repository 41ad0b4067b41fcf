/*
 * Averages the per-frame rate over half-second windows and draws the latest average as a screen
 * label.
 */
using UnityEngine;

public class ShowFPS : MonoBehaviour {
	private int frames = 0;
    private float accum = 0;
    private float timeLeft = 0.0f;
	private float updateInterval = 0.50F;//How often should the number update
	private float fps = 0;
	
	void Start () {
		timeLeft = updateInterval;
	}
	
	void Update(){
		timeLeft -= Time.deltaTime;
    	// Since deltaTime is scaled by timeScale, this ratio is the real frames per second. For
    	// example, deltaTime 0.02 at timeScale 1 adds 50.
    	accum += Time.timeScale/Time.deltaTime;
        frames++;
		
		if( timeLeft <= 0.0 ){
			fps = accum/frames;
            timeLeft = updateInterval;
            accum = 0.0f;
            frames = 0;
		}
	}
	
	void OnGUI(){
		GUI.Label(new Rect(100, 100, 100, 20), fps.ToString());
    }
	
}
