/*
 * Moves the camera from origin to distance over two seconds by linear lerp, then snaps it to
 * distance and disables this component so Update stops; at lapse 1 it sits at (7, 7.5, 8.5).
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasCamera")]
public class DianasCamera : MonoBehaviour {
	
	public float lapse = 0;
	private Vector3 distance = new Vector3(0, 10, 3);
	private Vector3 origin = new Vector3(14, 5, 14);
	
	void Update () {
	
		if(lapse <= 2){
			Vector3 value = Vector3.Lerp(origin, distance, lapse/2.0f);
			transform.position = value;
			lapse += Time.deltaTime;
		}else{
			DianasCamera thisScript = GetComponent(typeof(DianasCamera)) as DianasCamera;
			thisScript.enabled = false;
			transform.position = distance;
		}

	}
}
