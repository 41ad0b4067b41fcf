using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasSpinner")]
public class DianasSpinner : MonoBehaviour {

	public float speed;
	public Vector3 direction;
	
	// Use this for initialization
	void Start () {
		// speed is seconds per full turn. A value of 0 becomes 1 to avoid dividing by zero.
		if(speed==0f){
		speed=1.0f;	
		}
	}
	
	// Update is called once per frame
	void Update () {
		// With speed 2 the object turns 180 degrees per second about direction.
		transform.Rotate(direction*(Time.deltaTime*(360f/speed)));
	}
}
