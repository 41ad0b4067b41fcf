/*
 * Holds one player's number, score and whether it may be pushed; it turns the model toward the
 * last push direction and plays a sound on each collision.
 */
using UnityEngine;

[AddComponentMenu("Scripts/WakaMole/WakamolePlayer")]
public class WakamolePlayer : MonoBehaviour{
	
	public int playerNumber;	// 1 to 4
	public float timeToMove = 0.5f;	// time without pushes after leaving an edge
	
	[HideInInspector]
	public int playerScore;
	[HideInInspector]
	public WakamoleManager manager;
	[HideInInspector]
	public bool isMoving = true;
	
	private Vector3 directionMovement;
	private float magnitudeDeltaFactor = 200;
	private WakamoleAudioContainer audioContainer;
	
	void Awake(){
		manager = (GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(WakamoleManager))) as WakamoleManager;
		// Physics may not spin the body; Update sets its facing instead.
		rigidbody.freezeRotation = true;
	}
	
	void Start(){
		audioContainer = FindObjectOfType(typeof(WakamoleAudioContainer)) as WakamoleAudioContainer;
	}
	
	void Update(){
		// A zero direction keeps the last facing; otherwise forward turns toward it at up to 200
		// degrees a second.
		if(directionMovement.magnitude > 0)
			transform.forward = Vector3.RotateTowards(transform.forward, directionMovement, magnitudeDeltaFactor * Mathf.Deg2Rad * Time.deltaTime, 0);
	}
	
	public void SetDirection(Vector3 nextDirection){
		directionMovement = nextDirection;
	}
	
	// the pushes start again a moment after the ball leaves an edge
	public void InvokeMovement(){
		// Sets isMoving back to true after timeToMove seconds, 0.5 s by default.
		Invoke("Movement", timeToMove);
	}
	
	void Movement(){
		isMoving = true;
	}
	
	void OnCollisionEnter(Collision collision){
		// Hitting another Player-tagged object plays the choked sound; anything else plays the
		// boing.
		if(collision.gameObject.tag == "Player")
			audioContainer.PlayPlayerChokedSound(transform);
		else
			audioContainer.PlayPlayerBoingSound(transform);
	}
}
