/*
 * Recycles an object that has gone off-screen by jumping it ahead along x and restarting a random
 * idle animation.
 */
using UnityEngine;

public class VacasCloneBehaviour : MonoBehaviour 
{
	private float separation = 1.1f; //Separation factor
	private int maxPool = 17;

	void OnBecameInvisible() 
	{
		Vector3 pos = transform.position;
		// The jump is 1.1 × (17 − 1) = 17.6 units.
		pos.x += separation * (maxPool - 1);
		transform.position = pos;
		transform.rotation = Quaternion.Euler(0, 0, 359);
		((Animation) gameObject.GetComponentInChildren(typeof(Animation))).CrossFade("Idle"+ (1+Mathf.RoundToInt(Random.value)));
	}
}
