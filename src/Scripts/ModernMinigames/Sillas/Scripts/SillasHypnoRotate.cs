/*
 * Spins the object about the vertical axis, 360 degrees per elapsed second with nTurnsPerSec at 1,
 * while pinning it to y 0 under myReference's x and z.
 */
using UnityEngine;

public class SillasHypnoRotate : MonoBehaviour {

	private float delta = 0;
	
	private int nTurnsPerSec = 1;
	
	private float rotationAngle;
	
	public Transform myReference;
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		delta += Time.deltaTime;
		rotationAngle = (delta / nTurnsPerSec) * 360;
		transform.eulerAngles = new Vector3(0, rotationAngle, 0);
		transform.position = new Vector3(myReference.position.x, 0, myReference.position.z);
	}
}
