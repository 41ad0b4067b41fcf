/*
 * Moves, tilts and crashes one plane. Controllers call Move, which bounds the height to 22.5–24.5.
 * Update eases the tilt back level when the plane is not moving, and until a crash it reports the
 * current time to AvionGameState as the score every frame. After a crash it blinks the plane for
 * 1.5 seconds, then hides it and removes its controller. A trigger hit starts the crash along with
 * its sound and HUD updates.
 */
using UnityEngine;



[AddComponentMenu("Scripts/Avion/AvionPlayer")]
public class AvionPlayer : MonoBehaviour {
	
	public int playerNumber = 0;
	public int playerPosition = 0;
	
	public AvionGameState gameState;
	
	public float speed = 15;
	
	public Transform planeObject;
	
	public Vector3 fallingSpeed;
	
	public bool die = true;
	
	AvionAudioContainer audioContainer;
	
	public CommonHUD gameHUD;
	
	public bool moving;
	
	Quaternion lastRotation;
	Quaternion originalRotation;
	
	float lastAngle = 0f;
	float timeLapse = 0f; 
	float crashLapse = 0f; 
	
	
	[HideInInspector]
	public bool crashed = false;
	
	bool finish = false;
	
	public float score = 0;
	
	float timeCrashed;

	SkinnedMeshRenderer plane;
	float sleepTime;
	float waitTime = 0.1f;
	
	void Start () {
		
		plane = GetComponentInChildren(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		
		audioContainer = FindObjectOfType(typeof(AvionAudioContainer)) as AvionAudioContainer;
		
		if(planeObject != null) {
			originalRotation = planeObject.localRotation;
		}
		

		var node = GetComponentInChildren(typeof(Animation)) as Animation;
		node["Fly"].speed = 3f;
		
		
	}
	
	void Update () {

		
		if(!finish) {

			// With the time scale at zero no frame time passes, so nothing updates.
			if(Time.deltaTime <= 0) {
				return;
			}

			if(!moving) {
				
				// Over 0.5 seconds, timeLapse × 2 runs from 0 to 1, turning the last tilt back to
				// the resting rotation.
				if(lastAngle != 0 && timeLapse < 0.5) {
				Quaternion rot = Quaternion.Slerp(lastRotation , originalRotation, timeLapse * 2);
				planeObject.localRotation = rot;
				timeLapse = timeLapse + Time.deltaTime;
				}
				else {
					lastAngle = 0;
					timeLapse = 0;
				}
			
			}
			else {
				lastAngle = planeObject.rotation.eulerAngles.x;
				lastRotation = planeObject.localRotation;
				timeLapse = 0;
			}
			
			
			if(crashed) {


				// Toggles the renderer every 0.1 seconds to make the plane blink.
				if(Time.time - sleepTime > waitTime) {
					sleepTime = Time.time;
					if(plane.enabled == true) {
						plane.enabled = false;
					}
					else{
						plane.enabled = true;
					}
				}


				crashLapse += Time.deltaTime;
				//plane offscreen
				if(crashLapse >= 1.5) {
					plane.enabled = false;
					if(GetComponent(typeof(AvionHumanPlayer))) {
						Destroy(	GetComponent(typeof(AvionHumanPlayer)));
					}
					else if(GetComponent(typeof(AvionCPUPlayer))) {
						Destroy(	GetComponent(typeof(AvionCPUPlayer)));
					}
					
					
					finish = true;
					
					if(gameState.gameState == AvionState.Finish) {
						enabled = false;
					}
				}
			}
			else if(!crashed) {
				// Rounds to tenths, so 12.34 s becomes 12.3.
				timeCrashed = (Mathf.Round(Time.time * 10)) / 10;
				gameState.PlayerDown((byte) playerNumber, timeCrashed);
			}

		}
	
	}
	
	public void Move(float direction) {

		if(crashed || Time.timeScale == 0){
			return;
		}
		float currentSpeed = speed;
		moving = true;

		//começo
		if(transform.position.y > 23.4f && direction < 0 ) {
			currentSpeed = speed * ((24.5f - transform.position.y) / 2);
		}
		//fim
		if(transform.position.y < 22.6 && direction > 0 ) {
			currentSpeed = speed * ((transform.position.y - 22.5f) / 2);
		}
		
		// A slowed move clears moving so that Update eases the tilt back.
		if(currentSpeed != speed) 
			moving = false;
		
		transform.Translate(0, 0, direction * currentSpeed * Time.deltaTime);
		
		float y = Mathf.Clamp(transform.position.y, 22.5f, 24.5f);
		if(y != transform.position.y) {
			transform.position = new Vector3(transform.position.x, y, transform.position.z);
			moving = false;
		}
		else {
			planeObject.Rotate(currentSpeed * direction * Time.deltaTime * 20, 0, 0);
		}
	}
	
	void OnTriggerEnter (Collider collInfo) {
		
		if(die && ! crashed) {
			gameHUD.DoShowIndividualGlow(playerNumber, false, true);
			gameHUD.DoAnimateGlow(playerNumber);
			// The falling sound is delayed by the collision clip's length, which
			// PlayCollisionSound returns.
			Invoke("PlayFallingEffect", audioContainer.PlayCollisionSound(transform)); 
			
			playerPosition = gameState.rankingOfPlayers;
			gameState.rankingOfPlayers += 1;
			
			// Must run before crashed is set, because TimeDown does nothing once crashed is true.
			TimeDown();
			crashed = true;
			gameHUD.DoSleepPlayer(playerNumber, true);
			
			planeObject.gameObject.animation.wrapMode = WrapMode.Once;
			planeObject.gameObject.animation.CrossFade("Crash");
			

			
		}
	}
	
	void PlayFallingEffect() {
		
		audioContainer.PlayFallingSound(transform);
		
	}
	
	/// <summary>
	/// Records the crash time and removes one from leftPlayers, at most once per plane.
	/// </summary>
	void TimeDown() {
		
		
		if(!crashed) {
			timeCrashed = (Mathf.Round(Time.time * 10)) / 10;
			gameState.PlayerDown((byte) playerNumber, timeCrashed);
			gameState.leftPlayers -= 1;
		}
		
	}	
	
}
