/*
 * Caches the starting local pose, sets the rigidbody mass to 5, then restores that pose every
 * frame.
 */
using UnityEngine;

public class FutbolitoShoot : MonoBehaviour {
	
	// Position and rotations reseter when goal made
	private Vector3 selfPosition;
	private Quaternion selfRotation;
	
	void Start () {
		// Local values keep the pose relative to the parent, so it follows when the parent moves.
		selfRotation = transform.localRotation;
		selfPosition = transform.localPosition;
		
		rigidbody.mass = 5;
		
	}
	
	void Update(){
		transform.localPosition = selfPosition;
		transform.localRotation = selfRotation;
	}
	
}
