/*
 * Parents a given balloon to this object, centred at its origin.
 */
using UnityEngine;

public class GGlobosAddBallon : MonoBehaviour {
	
	void AttachedBallon(GameObject ballon){
		ballon.transform.parent = gameObject.transform;
		ballon.transform.localPosition = Vector3.zero;
	}
}
