/*
 * Turns the object every frame about each local axis whose flag is set, by rotationSpeed times
 * frame time. vectorUp turns about X and vectorRight about Y. With several flags set, the turns
 * apply in X, Y, Z order.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
	public bool vectorUp;
	public bool vectorRight;
	public bool vectorForward;
	public float rotationSpeed = 1.0f;


	void Update () {
		if(vectorUp){
			transform.gameObject.transform.RotateAroundLocal(new Vector3(1, 0, 0), Time.deltaTime * rotationSpeed);
		}
		if(vectorRight){
			transform.gameObject.transform.RotateAroundLocal(new Vector3(0, 1, 0), Time.deltaTime * rotationSpeed);
		}
		if(vectorForward){
			transform.gameObject.transform.RotateAroundLocal(new Vector3(0, 0, 1), Time.deltaTime * rotationSpeed);
		}
	}
}
