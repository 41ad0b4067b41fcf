using UnityEngine;
using System.Collections;

public class PanesCameraManager : MonoBehaviour {

	public bool zoomOutFinished = false;

	// Camera Variables
	private float timeIntro = 3f;

	//camera target
	public Transform targetObj;

	// Use this for initialization
	void Start () {
		StartCoroutine(DoPlayIntro());
	}



	IEnumerator DoPlayIntro(){

		yield return new WaitForSeconds(1f);
		
		iTween.MoveTo(gameObject, targetObj.position, timeIntro);
		
		yield return new WaitForSeconds(1f);


		// Set one second into a three-second move, so winner checks start before the camera
		// arrives.
		zoomOutFinished = true; //activate the script to start checking for winners

		yield return new WaitForSeconds(3f);


	}
}
