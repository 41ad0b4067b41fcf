/*
 * Trigger volume that sets isMoving to false on any collider tagged Player when it enters, and
 * calls that player's InvokeMovement when it leaves.
 */
using UnityEngine;

[AddComponentMenu("Scripts/WakaMole/WakamoleEdges")]
public class WakamoleEdges : MonoBehaviour{
	
	private WakamolePlayer player;
	
	void OnTriggerEnter( Collider collider ){
		if(collider.gameObject.tag == "Player")
			(collider.GetComponent(typeof(WakamolePlayer)) as WakamolePlayer).isMoving = false;
	}
	
	void OnTriggerExit( Collider collider ){
		if(collider.gameObject.tag == "Player")
			(collider.GetComponent(typeof(WakamolePlayer)) as WakamolePlayer).InvokeMovement();
	}
}
