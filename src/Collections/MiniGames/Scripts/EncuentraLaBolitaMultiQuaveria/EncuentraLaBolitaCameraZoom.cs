/*
 * Moves the camera between the start and end points. Zooming in takes 8 seconds and zooming out 1
 * second, measured from time. Lerp clamps, so the camera then holds still.
 */
using UnityEngine;

public class EncuentraLaBolitaCameraZoom : MonoBehaviour {

	#region Instance fields and properties
	
	public Transform start, end;

	public bool zoomIn, zoomOut;

	[HideInInspector] public float time;
	
	#endregion
	
	
	#region Instance methods
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale == 0) { 
			return;
		}
		if(zoomIn) {
			transform.position = Vector3.Lerp(start.position, end.position, (Time.time - time) / 8);
		}
		if (zoomOut) {
			transform.position = Vector3.Lerp(end.position, start.position, (Time.time - time)); 
		}
	}

	#endregion
}
