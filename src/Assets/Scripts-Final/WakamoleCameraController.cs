/*
 * Flies the camera along pathCamera while the look-at target travels pathTarget, then starts the
 * game and keeps easing the camera toward a point between the tracked players. Start swaps in
 * pathExtended on widescreen and enables the flight after 1.5 s. Update advances the shared path
 * fraction until it reaches 1, which calls RunGame. LateUpdate then switches from looking at
 * target to turning toward objectC.
 */
using UnityEngine;
using System.Collections;

public class WakamoleCameraController : MonoBehaviour{
	
	public Transform[] pathCamera;
	public Transform[] pathTarget;
	public Transform[] pathInGameCamera;
	
	public Transform pathExtended;
	
	public Transform target;
	public Transform objectC;
		
	private WakamoleManager manager;
	private bool initialMovement = true;
	
	[HideInInspector]
	public float distance;
	public Transform[] players = new Transform[4];
	public float protectedLimitUp = 2.5f;
	public float protectedLimitDown = -2.5f;
	public float realLimitUp = 10;
	public float realLimitDown = -10;
	public float lookingAtDelay = 6;
	
	private bool startCamera;
	
	public float staticXPosition;
	public float staticYPosition;
	
	void Start(){
		manager = GetComponent(typeof(WakamoleManager)) as WakamoleManager;	
		
		if(WiiConsoleSettings.aspectRatio == WiiConsoleSettings.AspectRatio.Widescreen){
			pathCamera[pathCamera.Length-1] = pathExtended;
		}
		
		Invoke("DoMoveCamera",1.5f);	
	}	
	
	void Update(){
		if(initialMovement){
		
			if(startCamera){				
				// Adding 0.01 per frame rarely lands exactly on 1, so an overshoot is clamped to 1
				// on the next frame. That triggers RunGame only once, since RunGame clears
				// initialMovement.
				if(distance < 1){
					distance += 0.01f;
				}else if(distance > 1){
					distance = 1;
				}
				
				if(distance == 1){
					RunGame();	
				}
			}
			
			iTween.PutOnPath(gameObject, pathCamera, distance);
			iTween.PutOnPath(target.gameObject, pathTarget, distance);
		}	
	}
	
	void LateUpdate(){
		if(initialMovement){
			transform.LookAt(target);
		}else{
			iTween.LookTo(gameObject,objectC.position,lookingAtDelay);
		}
	}
		
	void DoMoveCamera(){
		startCamera = true;
	}	
	
	void RunGame(){
		initialMovement = false;
		manager.StartGame();
		StartCoroutine(DoMoveToCenterPosition());
	}

	IEnumerator DoMoveToCenterPosition(){
		float desiredXPosition;
		float desiredYPosition;
		short timeCounter;
		float t;
		
		while(manager.state != WakamoleManager.State.Finish){			
			
			yield return new WaitForSeconds(0.001f);
			
			desiredXPosition = CalculateAxisX();
			desiredYPosition = CalculateAxisY();
			
			// Each step moves 1% of the way toward the desired point, and the CalculateAxisY value
			// is used as z.
			transform.position = Vector3.Lerp(transform.position,new Vector3(desiredXPosition,transform.position.y,desiredYPosition),0.01f);
			
			timeCounter = 0;
			
			// The inner loop waits with t = 0, -1 and 0 before t reaches 0.01, so about three
			// short yields pass between lerp steps.
			t = 0;
			while(t < 0.01f){
				yield return new WaitForSeconds(t);
				
				timeCounter++;	
				t = (float) timeCounter < 2 ? -1 : (timeCounter - 2) / 100f;
			}
		}
	}
	
	private float CalculateAxisX(){
		float movement;
		if(players[0] && players[1]){
			if(players[0].position.x > players[1].position.x){
				// The anchor lies 1/2.3 of the way from the lower-x player to the higher one, and
				// movement is the camera's offset past it.
				movement = transform.position.x - (players[1].position.x + ((players[0].position.x - players[1].position.x) / 2.3f ));
				
			}else{
				movement = transform.position.x - (players[0].position.x + ((players[1].position.x - players[0].position.x) / 2.3f));
			}
			// Outside the protected band the result is the real limit itself. For example, players
			// at x 0 and 4.6 give an anchor of 2: a camera at 3 gives movement 1 and returns 2,
			// while a camera at 10 returns realLimitUp.
			if(movement < protectedLimitDown){
				return transform.position.x - (transform.position.x - realLimitDown);
			}else if(movement > protectedLimitUp){
				return transform.position.x - (transform.position.x - realLimitUp);
			}else{
				return transform.position.x - movement;
			}
		}else{
			return staticXPosition;
		}
	}
	
	private float CalculateAxisY(){
		float movement;
		// Same as CalculateAxisX, on the z axis of players 2 and 3.
		if(players[2] && players[3]){
			if(players[2].position.z > players[3].position.z){
				movement = transform.position.z - (players[3].position.z + ((players[2].position.z - players[3].position.z) / 2.3f ));
				
			}else{
				movement = transform.position.z - (players[2].position.z + ((players[3].position.z - players[2].position.z) / 2.3f));
			}
			if(movement < protectedLimitDown){
				return transform.position.z - (transform.position.z - realLimitDown);
			}else if(movement > protectedLimitUp){
				return transform.position.z - (transform.position.z - realLimitUp);
			}else{
				return transform.position.z - movement;
			}
		}else{
			return staticYPosition;
		}
	}
}
