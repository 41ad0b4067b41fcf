/*
 * Removes its own GameObject 6.6 seconds after Start through a coroutine.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Porquiza/PorquizaMudController")]
public class PorquizaMudController : MonoBehaviour {

	private float liveTime = 6.6f;

	void
	Start () 
	{
		StartCoroutine("Kill");
	}

	IEnumerator
	Kill ()
	{
		yield return new WaitForSeconds(liveTime);
		Destroy(gameObject);
	}
}
