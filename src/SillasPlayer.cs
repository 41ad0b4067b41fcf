using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Per-player controller for the chair game. Update runs a state machine: AI players chase the
/// nearest chair no one owns, human players steer from Wii input, and both jump onto a chair
/// through SitDown.
/// </summary>
public class SillasPlayer : MonoBehaviour {
	public SillasAISelect State = SillasAISelect.SelectingInput;
	public AudioManager audioManager;		// audio manager reference
	public int playerNumber;		// player number
	public SillasControllerType ControllerType;
	public Transform goodChairParticles;	// reference to the good chair particles
	public GameObject targetChair; 			// save the actual target chair
	SillasChair[] chairs; 					// array with all the chairs
	SillasGameState GameState; 				// reference to GameState
	MoveController MC; 						// reference to MoveController
	Vector3 movementDirection; 				// control direction

	//just for the simulation
	[HideInInspector]
	public int direction = 1;				// 1 or -1 to control the AI direction
	[HideInInspector]
	public float seekTime = 4f; 			// Change DIRECTION time
	[HideInInspector]
	public float timeHypno = 2f; 			// Return DIRECTION Normal time

	SillasHypnoRotate[] hypnos; 			// Find all the variables of hypno
	/// <summary>
	/// Starts above seekTime so the first ReturnDirectionToRun call aims at a chair at once instead
	/// of waiting 4 s.
	/// </summary>
	float delta = 1000f; 					// Time counter
	float minDist = 13f; 					// minimum distance from player to sit
	float chairMinDist; 					// minimum distance from player to sit to the target chair
	CommonRemoteControl commonRemoteControl; // reference to the common remote comtrol
	/// <summary>
	/// One entry per chair, rebuilt every scan; 666 marks a chair that already has an owner.
	/// </summary>
	public float[] distances; 				// array of the distances from player to the chair

	// wii
	public WiiRemote remote;				// remote
	bool EnabledWiiControl;					// flag of the wii controller

	void Start () {
		commonRemoteControl = GameObject.Find("/CommonRemoteControl").GetComponent
							  (typeof(CommonRemoteControl)) as CommonRemoteControl;

		MC = gameObject.GetComponent(typeof(MoveController)) as MoveController;
		GameState = GameObject.Find("GameState").GetComponent(typeof(SillasGameState)) as SillasGameState;
		(gameObject.GetComponentInChildren(typeof(Animation)) as Animation)["idleSit"].wrapMode = WrapMode.Loop;
		// gets the flag of the wii controller
		EnabledWiiControl = GameState.EnableWiiControl;
		// Chairs are gathered only once here, and the scans read distances[0], so the scene needs
		// at least one chair at Start.
		chairs = FindObjectsOfType(typeof(SillasChair)) as SillasChair[];		// Fill chairs
		hypnos = FindObjectsOfType(typeof(SillasHypnoRotate)) as SillasHypnoRotate[];	// Fill Hypnos
		distances = new float[chairs.Length];
	}

	void Update () {
		switch (State) {
		case SillasAISelect.Idle:
			break;
			
		case SillasAISelect.SelectingInput:
			switch (ControllerType) {
			case SillasControllerType.AI:
				MC.TargetMode = TargetMode.TargetDirection;
				State = SillasAISelect.AIsearching;
				MC.currentMovementType = MovementType.Running;
				break;
				
			case SillasControllerType.Human:
				MC.TargetMode = TargetMode.TargetDirection;
				State = SillasAISelect.Moving;
				break;
			}
			break;
			
			
		case SillasAISelect.Moving:
			VerifyHypno();
			// This also requests "Run", but the animation call further down wins in the same
			// frame, so it has to stay before the input handling.
			ReturnClosestChair();
			
			// Input is read only while Wii control is on and the game is not paused; otherwise
			// movementDirection keeps its last value.
			if (EnabledWiiControl && Time.timeScale != 0) {
				remote = WiiInput.GetControllerState((uint)playerNumber);
				// Dead zone: each stick axis becomes -direction, 0 or direction, so a diagonal
				// gives a magnitude of about 1.41.
				float num = 0.5f;
				
				if (remote.deviceType == WiiDevType.WiiNunchuk) {
					movementDirection.x = remote.nunchuk.stick.x > num ? direction : (remote.nunchuk.stick.x < -num ? -direction : 0);          
					movementDirection.z = remote.nunchuk.stick.y > num ? direction : (remote.nunchuk.stick.y < -num ? -direction : 0);          
				} else {
					// Up and Down drive x, Left and Right drive z; when both buttons of a pair are
					// held, Up or Left wins.
					movementDirection.x = remote.GetButton(WiiButton.Up) ? -direction : (remote.GetButton(WiiButton.Down) ? direction : 0);          
					movementDirection.z = remote.GetButton(WiiButton.Left) ? -direction : (remote.GetButton(WiiButton.Right) ? direction : 0);          
				}
			}
			
			if (movementDirection.magnitude > 0) {
				MC.targetDirection = movementDirection;
				PlayAnimation("Run");
				MC.currentMovementType = MovementType.Running;
				
			} else {
				MC.currentMovementType = MovementType.Idle;
				PlayAnimation("IdleWait");
			}
			
			// go to the target chair
			var showGlow = (targetChair.GetComponent(typeof(SillasChair)) as SillasChair).real;
			// Sitting happens whether or not the chair is real; real only changes the effect
			// played at the end of SitDown.
			if (GameState.state == SillasStates.Waiting && 
			    Vector3.Distance(transform.position,
			                 targetChair.transform.position) < minDist && showGlow == true) {
				(targetChair.GetComponent(typeof(SillasChair)) as SillasChair).owner = name;
				// The owner is set before the state changes, so other players' scans count this
				// chair as 666 on their next frame.
				State = SillasAISelect.Sitting;
				// The controller is disabled so it does not fight the positions SitDown writes.
				MC.EnableMoveController = false;
				StartCoroutine(SitDown(targetChair.transform));
				MC.currentMovementType = MovementType.Idle;
			} else if (GameState.state == SillasStates.Waiting && 
			           Vector3.Distance(transform.position,
			                            targetChair.transform.position) < minDist && showGlow == false) {
				(targetChair.GetComponent(typeof(SillasChair)) as SillasChair).owner = name;
				State = SillasAISelect.Sitting;
				MC.EnableMoveController = false;
				StartCoroutine(SitDown(targetChair.transform));
				MC.currentMovementType = MovementType.Idle;
			}
			
			break;
			
			
		case SillasAISelect.starting:
			State = SillasAISelect.SelectingInput;
			break;
			
			
			// search which is the closest chair and goes to that chair
		case SillasAISelect.AIsearching:
			ReturnDirectionToRun();
			VerifyHypno();
			break;
			
			
			// check if close to the target chair and sits if so
		case SillasAISelect.AIreaching:
			ReturnDirectionToRun();
			VerifyHypno();
			var checkGlow2 = (targetChair.GetComponent(typeof(SillasChair)) as SillasChair).real;
			// chairMinDist comes from ReturnDirectionToRun earlier in this frame. Unlike the human
			// branch, this does not check GameState.state.
			if (chairMinDist < minDist && checkGlow2 == true) {
				(targetChair.GetComponent(typeof(SillasChair)) as SillasChair).owner = name;
				State = SillasAISelect.Sitting;
				MC.EnableMoveController = false;
				StartCoroutine(SitDown(targetChair.transform));
				MC.currentMovementType = MovementType.Idle;
			} else if (chairMinDist < minDist && checkGlow2 == false) {
				(targetChair.GetComponent(typeof(SillasChair)) as SillasChair).owner = name;
				State = SillasAISelect.Sitting;
				MC.EnableMoveController = false;
				StartCoroutine(SitDown(targetChair.transform));
				MC.currentMovementType = MovementType.Idle;
			}
			break;
			
			
		case SillasAISelect.Waiting:
			// stop animation and stop
			PlayAnimation("IdleWait");
			MC.currentMovementType = MovementType.Idle;
			// Zeroed every frame so the controller cannot resume its last heading.
			MC.targetDirection = Vector3.zero;
			break;
			
			
		case SillasAISelect.Sitting:
			// stop to move and stop the animation to restart
			MC.currentMovementType = MovementType.Idle;
			MC.targetDirection = Vector3.zero;
			break;
		}
	}
	
	// Sit player on the target chair
	IEnumerator SitDown(Transform target) {
		Animation theAnimation = (GetComponentInChildren(typeof(Animation)) as Animation);

		// Looks at the chair at the player's own height to avoid tilting, then turns the chair to
		// face back toward the player.
		transform.LookAt(new Vector3(target.position.x, transform.position.y, target.position.z));
		target.forward = transform.forward * -1.0f;

		Vector3 startPoint = transform.position;
		Vector3 direction = transform.forward;
		Vector3 up = transform.up;

		// jump effect
		float speed = 0.1f;
		float height = 1.2f;
		float distance = Vector3.Distance(transform.position, target.position);
		// Both scale with distance, e.g. 10 units gives a 1 s jump peaking 12 units up. A distance
		// of 0 skips the loop.
		float duration = speed * distance;
		float jumpPower = height * distance;
		float originTime = Time.time;
		float lastTime = originTime;
		theAnimation.Play("jump");
		bool airJumped = false;

		// lerpTime runs from 0 to 1: linear across the ground, sin(pi*t) upward, so the peak of
		// jumpPower is at t = 0.5.
		while (lastTime - originTime < duration) {
			float lerpTime = (lastTime - originTime) / duration;
			Vector3 movePoint = startPoint + direction.normalized * distance * lerpTime;
			Vector3 jumpPoint = up.normalized * jumpPower * Mathf.Sin(180.0f / 180.0f * Mathf.PI * lerpTime);

			Vector3 point = movePoint + jumpPoint;

			// Switches clip once, at the top of the arc.
			if (!airJumped && lerpTime > 0.5f) {
				airJumped = true;
				theAnimation.Play("airJump");
			}

			transform.position = point;
			yield return new WaitForEndOfFrame();
			lastTime = Time.time;
		}

		SillasChair tempChair = target.GetComponentInChildren(typeof(SillasChair)) as SillasChair;
		if (tempChair.real) {
			Transform instance = Instantiate(goodChairParticles, transform.position, transform.rotation) as Transform;
			instance.gameObject.particleEmitter.minSize = 1;
			instance.gameObject.particleEmitter.maxSize = 5;
			instance.gameObject.particleEmitter.worldVelocity = new Vector3(0, 15, 0);
			instance.gameObject.particleEmitter.emitterVelocityScale = 10;

			GameState.myGUI.DoShowIndividualGlow(playerNumber, true, false);
			GameState.myGUI.DoAnimateGlow(playerNumber);
		} else {
			GameState.myGUI.DoShowIndividualGlow(playerNumber, false, true);
			GameState.myGUI.DoAnimateGlow(playerNumber);
			commonRemoteControl.DoWiimoteRumble(playerNumber, 0.5f);

		}

		theAnimation.Play("fall");

		// The last loop step can stop short of the chair, so the position snaps onto it.
		transform.position = target.position;

		// Waits for the fall clip before idleSit, which Start set to loop.
		yield return new WaitForSeconds(theAnimation["fall"].length);
		theAnimation.Play("idleSit");

		// The integer Random.Range excludes the upper bound; sittingSounds must not be empty.
		audioManager.Play(GameState.sittingSounds[UnityEngine.Random.Range(0, GameState.sittingSounds.Length)],
						  transform, 1.0f, 1.0f, false, false);
		
		yield break;
	}
	
	void ReturnDirectionToRun() {
		// play animation
		PlayAnimation("Run");
		int temp = 0;
		// calculates all the distances and verify who is the closest
		
		for (int i = 0; i < chairs.Length; i++) {
			string who = ((chairs[i].GetComponent(typeof(SillasChair)) as SillasChair).owner);
			// Only chairs whose owner is still empty get a real distance.
			distances[i] = (who == "" && who != null ? 
							Vector3.Distance(transform.position, chairs[i].transform.position) : 
							666);
		}
		// the minimum distance of the closest chair
		chairMinDist = distances[0];
		
		// Strict less-than keeps the earlier chair on ties. If every chair is 666, chair 0 stays
		// targeted and 666 never passes the minDist check.
		for (int i = 0; i < chairs.Length; i++) {
			if (distances[i] < chairMinDist && distances[i] != 666) {
				temp = i;
				chairMinDist = distances[i];
			}
		}
		
		targetChair = chairs[temp].gameObject;
		
		// goes to the closest chair
		delta += Time.deltaTime;
		// Re-aims only every seekTime seconds. With direction -1 the AI runs away from the chair.
		if (delta > seekTime) {
			delta = 0.0f;
			movementDirection =
				-Vector3.Normalize(transform.position - targetChair.transform.position) * direction;
			MC.targetDirection = movementDirection;
		}
	}
	
	// return the vector of the closest chair
	void ReturnClosestChair() {
		// play animation
		PlayAnimation("Run");
		int temp;
		// calculates all the distances and verify who is the closest
		for (int i = 0; i < chairs.Length; i++) {
			string who = ((chairs[i].GetComponent(typeof(SillasChair)) as SillasChair).owner);
			distances[i] = (who == "" ? 
							Vector3.Distance(transform.position, chairs[i].transform.position) : 
				            666);
		}
		// the minimum distance of the closest chair
		chairMinDist = distances[0];
		temp = 0;
		for (int i = 0; i < chairs.Length; i++) {
			temp = (distances[i] < chairMinDist ? i : temp);
			chairMinDist = (distances[i] < chairMinDist ? distances[i] : chairMinDist);
		}
		// When every chair is taken, the target becomes the object found by this player's name.
		targetChair = (chairMinDist == 666 ? GameObject.Find(name) : chairs[temp].gameObject);
	}
	
	public void PlayAnimation(string animation) {
		MC.runSequence = animation;
	}
	
	void VerifyHypno() {
		// check if some player is near to modificate the hypo direction
		foreach (SillasHypnoRotate tempHypno in hypnos) {
			// Each frame within 10 units queues another RestoreDirection; queued calls are never
			// cancelled.
			if (Vector3.Distance(transform.position, tempHypno.transform.position) < 10) {
				direction = -1;
				Invoke("RestoreDirection", timeHypno);
			}
		}
	}
	
	void RestoreDirection() {
		direction = 1;
	}
}
