/*
 * Destroys any object whose collider enters this trigger.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasGarbage")]
public class DianasGarbage : MonoBehaviour {

	void OnTriggerEnter(Collider collInfo) {
		Destroy(collInfo.gameObject);
	}
}
