using UnityEngine;

//Skydome effect, makes the big ball rotate
public class Sky : MonoBehaviour {
	
	public float velocity = 0.0f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// velocity is in degrees per second about the local Z axis.
		transform.Rotate(Vector3.forward * velocity * Time.deltaTime);
	}
}
