/*
 * A Fire button drawn on screen sets this object's pitch to -50 degrees and launches its rigidbody
 * forward at 10 units per second.
 */
using UnityEngine;

public class TendederoBullet : MonoBehaviour {

	private float force = 10;
	private float angle = 50;

		void OnGUI ()
	{
		Rect r = new Rect (10, 10, 150, 75);
		if (GUI.Button(r, "Fire"))
		{
			Fire();
		}
	}


	void Fire ()
	{
	
	Vector3 n = transform.eulerAngles ;
	n[0]= -angle;
	transform.eulerAngles = n;
	rigidbody.velocity = transform.forward * force;
	
	}
}
