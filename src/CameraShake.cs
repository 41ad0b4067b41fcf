/*
 * Jitters the object along its local x while shake is set, flipping intensity's sign every frame;
 * ShakeForSeconds sets the flag, waits in a coroutine, then clears it.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {
	
	public bool shake;
	public int intensity = -1;
	private WiiRemote playerWiimote;
	
	// Update is called once per frame
	void Update () {
		if(shake){
			transform.Translate(Vector3.right*intensity*Time.deltaTime);
			intensity *= (-1);
		}
	}
	
	public void StartShake(){
		shake = true;
	}
	
	public void StopShake(){
		shake = false;
	}
	
	public void ShakeForSeconds(float shakeTime){
		StartCoroutine (ShakeAndStop (shakeTime));
	}
	
	IEnumerator ShakeAndStop(float shakeTime){
		StartShake ();
		yield return new WaitForSeconds (shakeTime);
		StopShake ();
	}
	
}
