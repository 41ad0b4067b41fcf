/*
 * Drives one player's reactions in a pass-the-flare game. Each frame it picks a nearby player in
 * front of it as the target, and the public Do methods, called from outside, pass, steal or
 * receive the flare held by the shared LaTraesVengala. A reaction first calls OnActionStart, which
 * switches off the MoveController and sets isActive; a coroutine then plays the hit animation and
 * calls OnActionComplete to hand control back. DoGetHit and DoTradeBengala return at once while
 * isActive is set. Slowdown and the speed boost both change the Run and RunVengala animation
 * speeds and runTopSpeed, and Update or GetImmunity later resets them to 1 and 6.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MoveController))]
public class LaTraesPlayerActions : MonoBehaviour {

	public LaTraesVengala bengala;
	public float targetRange=2;
	public int playerNumber;
	private Transform playerTarget;
	private Animation animationController;
	private float slowLength = 2;
	private float hitLength = 0.5f;
	private float immunityLength = 1;
	private float stuntLength = 1;
	private float getHitSyncTime;
	[HideInInspector] public Characters character;
	private MoveController moveController;
	private FaceChanger faceChanger;
	private Transform playerHolder;
	private bool isActive;
	private bool immune;
	private bool slown;
	private float slowStart;

	void Start () {
		animationController = (Animation)gameObject.GetComponentInChildren(typeof(Animation));
		moveController = (MoveController)gameObject.GetComponent(typeof(MoveController));
		faceChanger = (FaceChanger) GameObject.Find("/Managers/FaceChanger").GetComponent(typeof(FaceChanger));
		playerHolder = GameObject.Find("/Caracters/Players").transform;
		animationController["Push"].wrapMode = WrapMode.Once;
		// Movement starts disabled and isActive starts set, so DoGetHit and DoTradeBengala do
		// nothing until OnActionComplete runs, for example at the end of GetStunt.
		OnActionStart();
	}

	void Update () {
		playerTarget = null;
		// A child becomes the target when it is closer than targetRange and within 45 degrees of
		// forward, giving a 90-degree cone. Later matches overwrite earlier ones, except that a
		// match on the flare holder ends the scan, so the holder wins whenever it qualifies.
		for(short i=0;i<playerHolder.childCount;i++)
		{
			Vector3 enemyTransfrom = playerHolder.GetChild(i).transform.position;
			if(Vector3.Distance(transform.position, enemyTransfrom)<targetRange && Vector3.Angle(transform.forward, enemyTransfrom - transform.position)<45){
				playerTarget =  playerHolder.GetChild(i);
				if(playerTarget == bengala.Player) break;
			}
		}
		// A slowdown from DoGetSlown ends once slowLength (2 s) has passed since slowStart, and
		// the normal speeds come back.
		if(slown && Time.time-slowStart>slowLength){
			animationController["Run"].speed = 1;
			animationController["RunVengala"].speed = 1;
			moveController.runTopSpeed = 6;
			slown = false;
		}
	}

	/// <summary>
	/// Draws in the editor: a blue line shows the reach, and a red line points to the target; with
	/// no target, two red lines mark the 45-degree edges of the cone.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.DrawLine(transform.position, transform.position+transform.forward*targetRange);
		Gizmos.color = Color.red;
		if(playerTarget){
			Gizmos.DrawLine(transform.position, playerTarget.position);
		}else{
			Gizmos.DrawLine(transform.position, transform.position+Vector3.Slerp(transform.forward,transform.right, 0.5f)*targetRange);
			Gizmos.DrawLine(transform.position, transform.position+Vector3.Slerp(transform.forward,-transform.right, 0.5f)*targetRange);
		}
	}
	void OnActionStart(){
		moveController.enableMoveController = false;
		isActive = true;
	}
	
	void OnActionComplete(){
		moveController.enableMoveController = true;
		isActive = false;
	}

	/// <summary>
	/// getHitSyncTime keeps its default of 0 in this class, so Push starts at once. IdleWait is
	/// queued to follow it, and control returns after hitLength.
	/// </summary>
	IEnumerator GetHit(){
		yield return new WaitForSeconds(getHitSyncTime);
		animationController.Play("Push");
		animationController.CrossFadeQueued("IdleWait");
		yield return new WaitForSeconds(hitLength);
		OnActionComplete();
	}

	/// <summary>
	/// With the defaults, Push plays for 0.5 s and the player is then immune for
	/// stuntLength-hitLength = 0.5 s, so control returns after 1 s in total.
	/// </summary>
	IEnumerator GetStunt(){
		yield return new WaitForSeconds(getHitSyncTime);
		animationController.Play("Push");
		yield return new WaitForSeconds(hitLength);
		animationController.CrossFade("IdleVengala");
		immune = true;
		yield return new WaitForSeconds(stuntLength-hitLength);
		immune = false;		
		OnActionComplete();
	}

	/// <summary>
	/// A speed boost for immunityLength (1 s): 1.2x run animations and top speed 8, then back to 1
	/// and 6. It changes neither isActive nor the movement switch.
	/// </summary>
	IEnumerator GetImmunity(){
		immune = true;
		animationController["Run"].speed = 1.2f;
		animationController["RunVengala"].speed = 1.2f;
		moveController.runTopSpeed=8;
		yield return new WaitForSeconds(immunityLength);
		immune = false;
		animationController["Run"].speed = 1;
		animationController["RunVengala"].speed = 1;
		moveController.runTopSpeed=6;
	}

	void OnFlareExplosion(){
		faceChanger.ChangeExpressionTo((ChavoCharacters)character,Expressions.Trizteza);
	}

	public bool IsImmune(){
		return immune;
	}

	/// <summary>
	/// Calling it again restarts the 2 s window, because slowStart is reset.
	/// </summary>
	public void DoGetSlown(){
		if(immune) return;
		animationController["Run"].speed = 0.5f;
		animationController["RunVengala"].speed = 0.5f;
		moveController.runTopSpeed=3;
		slown = true;
		slowStart = Time.time;
	}

	public void DoExplode(){
	
	}

	/// <summary>
	/// Applied to the player who loses the flare, so movement goes back to the animation names
	/// without the flare.
	/// </summary>
	public void DoGetHit(){
		if(isActive) return;
		OnActionStart();
		StartCoroutine(GetHit());
		moveController.idleSequence = "IdleWait";
		moveController.runSequence = "Run";
	}

	/// <summary>
	/// It does not check isActive, so it runs even in the middle of another reaction.
	/// playerNumber-1 is the zero-based player index.
	/// </summary>
	public void DoReceiveBengala(){
		OnActionStart();
		bengala.changeBengala(transform,playerNumber-1);
		StartCoroutine(GetStunt());
		moveController.idleSequence = "IdleVengala";
		moveController.runSequence = "RunVengala";
	}

	/// <summary>
	/// If the Nun holds the flare within targetRange, it is taken first. If a target is also in
	/// front, bengala.Player is now this player, so the same call passes the flare straight on
	/// through GiveBengala.
	/// </summary>
	public void DoTradeBengala(){
		if(isActive) return;
		if(bengala.Player.name=="Nun" && Vector3.Distance(bengala.transform.position, transform.position)<targetRange){
			bengala.changeBengala(transform,playerNumber-1);
		}
		if(playerTarget==null){
			return;
		}else if(bengala.Player==transform){
			GiveBengala();
		}else{
			GetBangala();
		}
	}

	/// <summary>
	/// A steal happens only when the target holds the flare. If the holder is immune, the stealer
	/// is hit instead. Otherwise the holder is hit, its HUD glow is shown and animated, the flare
	/// moves here, and the stealer gets the 1 s speed boost.
	/// </summary>
	void GetBangala(){
		if(bengala.Player != playerTarget) return;
		LaTraesPlayerActions player = (LaTraesPlayerActions)playerTarget.GetComponent(typeof(LaTraesPlayerActions));
		if(!player) return;
		if(player.IsImmune()){
			DoGetHit();
		}else{
			player.DoGetHit();
     	    bengala.gameState.guiHUD.DoShowIndividualGlow(player.playerNumber-1,false,true);
		    bengala.gameState.guiHUD.DoAnimateGlow(player.playerNumber-1);
			bengala.changeBengala(transform,playerNumber-1);
			StartCoroutine(GetImmunity());
			moveController.idleSequence="IdleVengala";
			moveController.runSequence="RunVengala";
		}
	}

	/// <summary>
	/// The receiver's DoReceiveBengala moves the flare. The giver only switches back to the
	/// animations without the flare and keeps its movement.
	/// </summary>
	void GiveBengala(){
		LaTraesPlayerActions player = (LaTraesPlayerActions)playerTarget.GetComponent(typeof(LaTraesPlayerActions));
		if(!player) return;
		player.DoReceiveBengala();
		moveController.idleSequence="IdleWait";
		moveController.runSequence="Run";
	}
}
