/*
 * Moves the object along its forward axis by a signed distance at zoomSpeed. Each DoZoom call
 * restarts the move from the current position.
 */
using UnityEngine;
using System.Collections;

public class CameraZoom : MonoBehaviour {

	public float zoomSpeed = 1.0f;
	public float zoomThreshold = 0.05f;
	Vector3 initialPosition;
	float finalZoom;
	float currentZoom;

	public void DoZoom(float amount) {
		StopCoroutine("Zoom");
		// A zoom started from an IEnumerator is not matched by the name-based stop;
		// StopAllCoroutines is what ends it.
		StopAllCoroutines();
		initialPosition = transform.position;
		currentZoom = 0.0f;
		finalZoom = amount;
		StartCoroutine(Zoom());
	}

	IEnumerator Zoom() {
		Vector3 newPosition;
		// An amount within zoomThreshold of zero skips the loop, so the sign division never sees
		// zero. The object then snaps exactly to the final distance.
		while(Mathf.Abs(finalZoom)-Mathf.Abs(currentZoom) > zoomThreshold) {
			currentZoom += zoomSpeed * Time.deltaTime * (finalZoom/Mathf.Abs(finalZoom));
			newPosition = initialPosition + transform.forward * currentZoom;
			transform.position = newPosition;
			yield return new WaitForEndOfFrame();
		}
		newPosition = initialPosition + transform.forward * finalZoom;
		transform.position = newPosition;

	}
}
