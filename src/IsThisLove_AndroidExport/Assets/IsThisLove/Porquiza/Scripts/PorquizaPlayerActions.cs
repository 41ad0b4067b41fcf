/*
 * Runs one player's actions in a pig-catching minigame. Each frame, Update picks the pig and the
 * player this one is facing, and the public Do* methods use those targets to start one timed
 * coroutine: jump, catch, throw, hit, get-hit or spank. OnActionStart turns off the MoveController
 * and sets isActive, which blocks new actions until that coroutine calls OnActionComplete.
 * Catching stores the pig in currentPig, while throwing or being hit clears it, and the
 * OnPigCaught and OnPigLost messages swap the movement animations and speed.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MoveController))]
public class PorquizaPlayerActions : MonoBehaviour {
		
	//Animation controller as reference
	private Animation animationController;
	private CharacterController controller;
	private MoveController moveController;
	private FaceChanger faceChanger;
	private CommonRemoteControl commonRemoteControl;
	
	//Public variables
	public AudioManager audioManager;
	public GameObject mudPrefab;
	public AudioClip walkingSound;
	public AudioClip[] jumpSounds;
	public AudioClip[] spankSounds;
	public AudioClip[] piglooseSounds;
	
	public float jumpTime = 2.1f;
	public float jumpMoveTime = 0.8f;
	public float jumpDistance = 2.5f;
	public float catchTime = 1.9f;
	public float catchMoveTime = 0.8f;
	public float hitTime = 0.8f;
	public float getHitSyncTime = 0.3f;
	public float getHitTimeFront = 0.5f;
	public float getHitTimeBack = 1.0f;
	public float getHitDistance = 0.5f;
	public float throwTime = 0.8f;
	public float spankTime = 1.5f;
	/// <summary>
	/// Radius of the targeting cone used by Update, in world units.
	/// </summary>
	private float targetRange = 2.0f;
	
	public int playerNumber = 0;
	
	[HideInInspector]
	public Characters character;
	
	//Action states
	private enum actions
	{
		/// <summary>
		/// Only spanking is checked, by DoGetHit, to let a spanking player be interrupted.
		/// </summary>
		noAction, spanking
	};
	
	private bool isActive = false;
	private actions currentAction = actions.noAction;
	/// <summary>
	/// The pig being carried, or null when the player's hands are empty.
	/// </summary>
	private Transform currentPig;
	private Transform pigTarget;
	private Transform playerTarget;
	private Transform pigHolder;
	private Transform playerHolder;
	private PorquizaPigController pigController;
	
	// Use this for initialization
	void Start () {
		
		// These absolute paths must name root objects in the scene, otherwise Start fails on these
		// lookups.
		faceChanger = (FaceChanger) GameObject.Find("/FaceChanger").GetComponent(typeof(FaceChanger));	
		
		//Get references
		moveController = (MoveController) gameObject.GetComponent(typeof(MoveController));	
		controller = (CharacterController) gameObject.GetComponent(typeof(CharacterController));
		animationController = (Animation)gameObject.GetComponentInChildren(typeof(Animation));
		
		commonRemoteControl = (CommonRemoteControl) GameObject.Find("/CommonRemoteControl").GetComponent(typeof(CommonRemoteControl));	
		
		pigHolder = GameObject.Find ("/Pigs").transform;
		playerHolder = GameObject.Find ("/Players").transform;
		
		// Start ends locked, so no action can start until OnActionComplete runs.
		OnActionStart();
	}
	
	// Update is called once per frame
	void Update () {
		
		// Cleared every frame so a target that moved out of the cone is not kept.
		pigTarget = null;
		playerTarget = null;
		
		//Get pig looking at target
		for(short i=0; i<pigHolder.childCount; i++) {
			Vector3 position = pigHolder.GetChild(i).transform.position;
			// A child is a target if it is closer than targetRange and less than 45 degrees off
			// forward; e.g. a pig 1.5 units away and 30 degrees to the side qualifies, but one at
			// 50 degrees does not.
			if(Vector3.Distance(transform.position, position) < targetRange && Vector3.Angle(transform.forward, position-transform.position)<45.0f) {
				pigTarget = pigHolder.GetChild(i);
				
				// Children without a PorquizaPigController, or already caught, are dropped and the
				// scan moves on; the field keeps the last controller checked, which ResetPig
				// relies on.
				pigController = (PorquizaPigController) pigTarget.GetComponent(typeof(PorquizaPigController));
				if(pigController) {
					if(pigController.IsCaught()) {
						pigTarget = null;
					} else {
						break;
					}
				} else {
					pigTarget = null;
				}
			}
		}
		
		//Get player looking at target
		for(short i=0; i<playerHolder.childCount; i++) {
			Vector3 position = playerHolder.GetChild(i).transform.position;
			if(Vector3.Distance(transform.position, position) < targetRange && Vector3.Angle(transform.forward, position-transform.position)<45.0f) {
				// Unlike pigs, the first player in the cone is taken with no further check.
				playerTarget = playerHolder.GetChild(i);
				break;
			}
		}
		
	}	
	
	/// <summary>
	/// Acts on whichever pig controller Update examined last, not necessarily currentPig.
	/// </summary>
	void ResetPig() {
		pigController.isCaught = false;
	}
	
	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.position + transform.forward*2.0f);
		Gizmos.color = Color.magenta;
		if(pigTarget) {
			Gizmos.DrawLine(transform.position, pigTarget.position);
		}
		Gizmos.color = Color.red;
		if(playerTarget) {
			Gizmos.DrawLine(transform.position, playerTarget.position);
		}
	}
	
	void OnActionStart() {
		moveController.enableMoveController = false;
		isActive = true;
	}
	
	void OnActionComplete() {
		moveController.enableMoveController = true;
		isActive = false;
		currentAction = actions.noAction;
	}
	
	void OnPigCaught() {
		
		// Two characters get one expression on catching and the rest get another; character must
		// also be valid as a ChavoCharacters value.
		if(character == Characters.Potro || character == Characters.Nhonho) {
			faceChanger.ChangeExpressionTo((ChavoCharacters) character, Expressions.Comiendo1);
		} else {
			faceChanger.ChangeExpressionTo((ChavoCharacters) character, Expressions.Enchilado);
		}
			
		// Carrying lowers top speed to 3, and OnPigLost restores 4.
		moveController.idleSequence = "IdleCarry";
		moveController.runSequence = "Carry";
		moveController.runTopSpeed = 3f;
	}
	
	void OnPigLost() {
		moveController.idleSequence = "IdleWait";
		moveController.runSequence = "Trot";
		moveController.runTopSpeed = 4f;
	}
	
	public void DoJump() {
		
		if(isActive) return;
		
		OnActionStart();
		
		// A carried pig is always thrown first; otherwise an uncaught target is caught and
		// anything else becomes a plain jump.
		if(currentPig != null) {
			StartCoroutine(Throw());
		} else if(pigTarget != null) {
			PorquizaPigController pigController = pigTarget.GetComponent(typeof(PorquizaPigController)) as PorquizaPigController;

			if(!pigController.isCaught) {
				// Marked caught before the coroutine starts, so other players' Update scans skip
				// this pig at once.
				pigController.isCaught = true;
				StartCoroutine(Catch());
			} else {
				StartCoroutine(Jump());
			}
		} else {
			StartCoroutine(Jump());
		}

	}
	
	public void DoHit() {
		
		if(isActive) return;
		
		// The target is told first and may ignore the hit if it is busy; this player then locks
		// for the swing either way.
		if(playerTarget != null) {
			Vector3 direction = gameObject.transform.forward;
			((PorquizaPlayerActions) playerTarget.gameObject.GetComponent(typeof(PorquizaPlayerActions))).DoGetHit(direction);
		}
		
		OnActionStart();
		
		StartCoroutine(Hit());
	}
	
	public void DoGetHit(Vector3 direction) {
		
		// A busy player ignores hits unless busy spanking.
		if(isActive && currentAction != actions.spanking) return;
		
		OnActionStart();
		
		StartCoroutine("GetHit", direction);
		// The pain face lasts getHitSyncTime + getHitTimeFront, 0.3 + 0.5 = 0.8 s by default,
		// matching how long GetHit locks the player.
		faceChanger.ChangeExpressionTo((ChavoCharacters) character, Expressions.Dolor, getHitSyncTime + getHitTimeFront);
		
	}
	
	public void DoSpank() {
		
		// Spanking needs a carried pig.
		if(!currentPig || isActive) return;
	
		currentAction = actions.spanking;
		
		OnActionStart();
		
		((PorquizaPigController) currentPig.GetComponent(typeof(PorquizaPigController))).GetSpanked();
		
		StartCoroutine(Spank());
		
	}
	
	public void DoGetPigAngerFeedback() {
		gameObject.SendMessage("OnPigFeedback", SendMessageOptions.DontRequireReceiver);
		// playerNumber is 1-based, while the rumble and HUD calls take a 0-based index.
		commonRemoteControl.DoWiimoteRumble(playerNumber-1, 0.1f);
	}
	
	public bool IsCarringPig() {		
		if(currentPig != null) return true; 
		return false;
	}
	
	public PorquizaPigController GetCurrentPig() {
		// currentPig must be non-null; check IsCarringPig first.
		return (PorquizaPigController) currentPig.GetComponent(typeof(PorquizaPigController));
	}
	
	public Transform GetPlayerTarget() {
		return playerTarget;
	}
	
	public Transform GetPigTarget() {
		return pigTarget;
	}
	
	IEnumerator Jump() {
		
		float startTime = Time.time;

		animationController.CrossFade("Jump");

		bool launchedMud = false;
	
		// Moves forward at jumpDistance units per second during the first jumpMoveTime, e.g. 2.5 ×
		// 0.8 = 2 units, then spawns mud and plays a sound once until jumpTime ends.
		while((Time.time-startTime) <= jumpTime) {
			if ((Time.time-startTime) < jumpMoveTime) {
				controller.Move(gameObject.transform.forward * Time.deltaTime * jumpDistance);
			} 
			else{ 
				if(!launchedMud) {
					StartCoroutine(SpawnMud());
					launchedMud = true;
					// Random.Range with ints excludes the upper bound, so any index can be picked;
					// the array must not be empty.
					audioManager.Play(jumpSounds[Random.Range(0, jumpSounds.Length)], transform, 1f, 1f);
				}
			}
				
			yield return new WaitForEndOfFrame();
		}
		
		OnActionComplete();
	}
	
	IEnumerator Catch() {
		
		currentPig = pigTarget;
		
		gameObject.SendMessage("OnPigCaught", SendMessageOptions.DontRequireReceiver);
	
		((PorquizaPigController) currentPig.GetComponent(typeof(PorquizaPigController))).GetCaught(transform);
		transform.LookAt(currentPig.position);
		
		// The starting distance is used as a speed over catchMoveTime, so a pig 1.5 units away
		// gives 1.5 × 0.8 = 1.2 units of lunge.
		float distance = Vector3.Distance(transform.position, currentPig.position);
		
		animationController.Play ("Catch");
		
		float startTime = Time.time;
		
		bool launchedMud = false;
		
		while((Time.time-startTime) <= catchTime) {
			if ((Time.time-startTime) < catchMoveTime) {
				controller.Move(gameObject.transform.forward * Time.deltaTime * distance);
			} 
			else {
				//Time to apply the mud
				if(!launchedMud) {
					StartCoroutine("SpawnMud");
					launchedMud = true;
					audioManager.Play(jumpSounds[Random.Range(0, jumpSounds.Length)], transform, 1f, 1f);
				}
			}
			yield return new WaitForEndOfFrame();
		}
		
		OnActionComplete();
	}
	
	IEnumerator Hit () {
		animationController.CrossFade ("Hit");
		yield return new WaitForSeconds(hitTime);
		OnActionComplete();
	}
	
	IEnumerator GetHit (Vector3 direction) {
		gameObject.SendMessage("OnPigLost", SendMessageOptions.DontRequireReceiver);
	
		//Calculate rotation
		float angle = Vector3.Angle(direction, transform.forward);		
		// The angle is measured before the delay, against the facing the player had when hit.
		yield return new WaitForSeconds(getHitSyncTime);
		
		// Heading of the hit direction in degrees about Y; e.g. a direction of +X gives 90, and
		// the branch below depends on whether the player had faced more than 90 degrees away from
		// that direction.
		float angleY = Mathf.Atan2 (direction.x, direction.z) * 180/Mathf.PI;
		transform.rotation = Quaternion.Euler(0,angle > 90 ? -angleY : 180-angleY, 0);
		
		animationController.Play("Push");
		
		//Send rumble for wiimote
		commonRemoteControl.DoWiimoteRumble(playerNumber-1, 1.0f);
		
		//Release pig 
		if(currentPig != null) {
			// Dims and animates this player's HUD glow to show the pig was lost.
			CommonHUD hud = (CommonHUD) FindObjectOfType(typeof(CommonHUD));
			hud.DoShowIndividualGlow(playerNumber-1, false, true);
			hud.DoAnimateGlow(playerNumber-1);
			
			audioManager.Play(piglooseSounds[Random.Range(0, piglooseSounds.Length)], transform, 1f, 1f);
			((PorquizaPigController) currentPig.GetComponent(typeof(PorquizaPigController))).GetReleased();
			currentPig = null;
		}
		
		// The player stays locked for getHitSyncTime + getHitTimeFront in total.
		yield return new WaitForSeconds(getHitTimeFront);
		
		OnActionComplete();
		
	}
	
	IEnumerator Throw () {
	
		animationController.CrossFade ("Throw");
		faceChanger.ChangeExpressionTo((ChavoCharacters) character, Expressions.Sonrisa);
	
		// Restores the empty-handed movement right away, while currentPig is cleared only after
		// throwTime.
		gameObject.SendMessage("OnPigLost", SendMessageOptions.DontRequireReceiver);
		
		((PorquizaPigController) currentPig.GetComponent(typeof(PorquizaPigController))).DoThrown();
		
		yield return new WaitForSeconds(throwTime);
		
		currentPig = null;
		OnActionComplete();
	}

	IEnumerator SpawnMud () {

		GameObject clone;
		clone = Instantiate(mudPrefab) as GameObject;
		clone.transform.parent = transform;
		clone.transform.localPosition = Vector3.zero;
		clone.transform.rotation = transform.rotation;
		// RotateAroundLocal takes radians, so 3 × π/2 turns the mud 270 degrees about its local X
		// axis.
		clone.transform.RotateAroundLocal(new Vector3(1, 0, 0), 3*(Mathf.PI/2));
		// Detached right after placement so the mud stays where it landed while the player moves
		// on.
		clone.transform.parent = null;

		yield return new WaitForSeconds(catchTime);
		clone.transform.parent = null;
	}
	
	IEnumerator Spank () {

		// Locks the player for spankTime, during which DoGetHit can still interrupt.
		audioManager.Play(spankSounds[Random.Range(0, spankSounds.Length)], transform, 1f, 1f);
		animationController.CrossFade ("Spank");
		yield return new WaitForSeconds(spankTime);
		OnActionComplete();
	}
	
}
