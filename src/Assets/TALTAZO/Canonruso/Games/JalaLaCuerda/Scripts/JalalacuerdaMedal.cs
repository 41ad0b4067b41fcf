using UnityEngine;

// A medal point flying from the alone player to the one who took it
public class JalalacuerdaMedal : MonoBehaviour {
	
	public Transform target;
	public float speed = 4f;
	
	void  Update (){
		transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
		if (transform.position == target.position) {
			Destroy(gameObject);
		}
	}
}
