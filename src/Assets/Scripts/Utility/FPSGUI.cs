/*
 * Shows a frames-per-second figure taken from a single frame's delta time every half second; a
 * delta of 0.02 s shows 50.00 FPS.
 */
using UnityEngine;

public class FPSGUI : MonoBehaviour {
	private float fps;
	private float lastCheck = 0;
	private float updateInterval = 0.5f;
	
	void Update () {
		if(Time.time-lastCheck>updateInterval) {
			fps = 1.0f/Time.deltaTime;
			lastCheck = Time.time;
		}
	}
	
	void OnGUI () {
		Rect myRect = new Rect(20,20,100,100);
		GUI.Label(myRect,string.Format("{0:0.00}", fps)+" FPS");
	}
}
