/*
 * Keeps the main camera turning toward this object. After lookingAtDelay seconds it moves the
 * object to staticXPosition, so the camera swings toward the new point.
 */
using UnityEngine;
using System.Collections;

public class CameraTilt : MonoBehaviour {

	public float staticXPosition;
	public float staticYPosition;

	private Transform camTransform;
	public Transform[] players = new Transform[4];

	//Values before staring the looking delay
	public float protectedLimitUp = 2.5f;
	public float protectedLimitDown = -2.5f;

	//Values after finishing the looking delay
	public float realLimitUp = 10.0f;
	public float realLimitDown = -10.0f;
	//-----------------------------------------------------

	public float lookingAtDelay = 6.0f;

	void Start () {
		camTransform = Camera.main.transform;
		StartCoroutine(DoMoveToCenterPosition());
	}

	void Update () {
		// A Slerp factor of Time.deltaTime covers about 1.7% of the remaining turn per frame at 60
		// fps, so the turn eases out.
		camTransform.forward = Vector3.Slerp(camTransform.forward, transform.position - camTransform.position, Time.deltaTime);
	}

	IEnumerator DoMoveToCenterPosition() {
		Vector3 tempVec;

		yield return new WaitForSeconds(lookingAtDelay);
		tempVec = transform.localPosition;
		tempVec.x = staticXPosition;
		transform.localPosition = tempVec;
	}

}
