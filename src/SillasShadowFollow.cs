/*
 * Keeps this object under tarPos at height 0.1, following only x and z.
 */
using UnityEngine;

public class SillasShadowFollow : MonoBehaviour {
	public Transform tarPos;

	void Update() {
		transform.position = new Vector3(tarPos.position.x, 0.1f, tarPos.position.z);
	}
}
