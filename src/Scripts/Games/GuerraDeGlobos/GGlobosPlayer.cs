/*
 * Holds the state of one balloon-fight player, whether a human or AI script drives it: ammunition,
 * throw and immunity flags, and the animation sequences on its MoveController. Start finds the
 * game state and components, then polls until the balloon material is assigned before it spawns
 * the first balloon. A throw detaches that balloon, launches it and destroys it later. Reloading
 * only works near the player's own base. Damage locks movement until the push animation ends.
 * Throws and damage update per-player arrays in GGlobosGameState indexed by playerNumber.
 */
using UnityEngine;
using System.Collections;


[RequireComponent(typeof (MoveController))]
public class GGlobosPlayer : MonoBehaviour {

	
	public int playerNumber ;
	
	public bool isActive = false;
	
	/// <summary>
	/// Capacity; ballonCounter is reset to it at Start and on each recharge.
	/// </summary>
	public int ballonNumber ;
	
	public bool chickenInHen = false;
	public bool carringChicken = false;
	
	public bool wasPushed = false;
	
	public GameObject ballonObject;
	
	[HideInInspector]
	public MoveController controller;			// Declare a Character for this game object
	
	public int ballonCounter = 0 ;
	public bool throwBalloon = false;
	
	private Animation animationControl;
	private Transform currentChicken ;
	private GameObject currentBalloon;
	
	private GallinasColliderManager collisionControl;
	
	private GGlobosGameState globoGameState;
	private GGlobosCarrier globosCarrier;
	
	/// <summary>
	/// How far ahead of the player a thrown balloon is placed; it is also the base distance for the
	/// launch speed.
	/// </summary>
	private float distanciaBallon = 10.0f;
	
	private float incrementVelocity = 0.05f;
	
	public bool canChargeBallons = false;
	
	public bool isImmune = false;
	
	/// <summary>
	/// Extra wait after the push animation before isImmune is cleared.
	/// </summary>
	private float immunityTime = 0.05f;
	
	public GameObject MyBase;
	
	public bool isHuman = false;
	
	private CommonRemoteControl commonRemote;
	
	/// <summary>
	/// Cleared by PlayCoolDown so a human's sound-length feedback windows do not overlap.
	/// </summary>
	private bool canPlay = true;
	
	public AudioManager audioManager;
	public GGlobosAudioClips audioClips;
	
	public Material ballonMaterial ;
	public bool materialAssigned = false ;
	
	// Use this for initialization
	void Start () {
		
		globoGameState = FindObjectOfType(typeof(GGlobosGameState)) as GGlobosGameState;
		commonRemote = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		
		animationControl = gameObject.GetComponentInChildren(typeof(Animation)) as Animation;
		
		controller = gameObject.GetComponent(typeof(MoveController)) as MoveController;
		globosCarrier = gameObject.GetComponent(typeof(GGlobosCarrier)) as GGlobosCarrier;
		ballonCounter = ballonNumber;
		
		StartCoroutine( DoInitAttachBallon()) ;
		
	}
	
	
	/// <summary>
	/// Each attempt waits 0.1 s and starts a fresh coroutine until materialAssigned becomes true,
	/// then attaches the balloon and shows the carrier's balloons with that material.
	/// </summary>
	IEnumerator DoInitAttachBallon(){
		
		yield return new WaitForSeconds(0.1f);
		
		
		if(materialAssigned){
			AttachBalloon();
			globosCarrier.setAllRenderEnabled(ballonMaterial);
		}
		else{
			StartCoroutine(DoInitAttachBallon()) ;
		}
	}
	
	/// <summary>
	/// Replaces any held balloon. The new one gets the player's material, is broadcast as
	/// AttachedBallon to this object and its children, is tagged with its owner, and ignores
	/// collisions with the player's first child BoxCollider so it cannot hit its thrower. With no
	/// ammunition it switches to the no-balloon animations instead.
	/// </summary>
	void AttachBalloon(){
		
		if(ballonCounter > 0){
			if(currentBalloon != null)Destroy(currentBalloon);
			currentBalloon = Instantiate(ballonObject, Vector3.zero, Quaternion.identity) as GameObject;
			
			currentBalloon.transform.renderer.material = ballonMaterial ;
						
			gameObject.BroadcastMessage("AttachedBallon", currentBalloon);
			
			(currentBalloon.GetComponent(typeof(GGlobosFireBallon)) as GGlobosFireBallon).ownerPlayer = gameObject;
			
			BoxCollider boxCol = gameObject.GetComponentInChildren(typeof(BoxCollider)) as BoxCollider;
			
			Physics.IgnoreCollision(currentBalloon.collider, boxCol);
			
			throwBalloon = false;
			
		}
		else{
			ChangeNotBallonAnimations();
		}
		
	}
	
	
	void ChangeNotBallonAnimations(){
		
		controller.idleSequence = "IdleNotBallon";
		controller.runSequence = "TrotNotBallon";
		
	}
	
	/// <summary>
	/// StartAction and ActionFinish are a pair that disable and re-enable movement; isActive
	/// mirrors that lock.
	/// </summary>
	void StartAction() {
		isActive = true;
		controller.enableMoveController = false;
	}
	void ActionFinish() {
		isActive = false;
		controller.enableMoveController = true;
	}
	
	/// <summary>
	/// StartCoroutine runs DoThrowBallon up to its first yield right away, so its counter check
	/// sees the value before the decrement below.
	/// </summary>
	public void DoShotBalloon() {
		
		if(throwBalloon == false && ballonCounter > 0) {
			
			throwBalloon = true;
			
			StartCoroutine("DoThrowBallon");
			ballonCounter --;
			
			// Hides one carried balloon per throw: with ballonNumber 3, the first throw leaves the
			// counter at 2 and hides index 0, and the next throw hides index 1.
			globosCarrier.disableBallonRender(ballonNumber - ballonCounter - 1);
		}
		
	}
	
	
	/// <summary>
	/// Compares distance on the XZ plane and matches a base only if its collider's playerNumber
	/// equals this playerNumber + 1, so player 0 owns base 1.
	/// </summary>
	private bool DoCheckBaseProximity(){
		
		Vector2 myPosition = new Vector2(transform.position.x, transform.position.z);
		
		for(short i=0; i < globoGameState.playerBases.Length; i++){
			
			Vector2 basePosition = new Vector2(globoGameState.playerBases[i].position.x, globoGameState.playerBases[i].position.z);
			
			GGlobosBaseCollider baseCollider = globoGameState.playerBases[i].GetComponent(typeof(GGlobosBaseCollider)) as GGlobosBaseCollider;
			
			if ( Vector2.Distance(myPosition, basePosition) < baseCollider.minProximityToBases && playerNumber + 1 == baseCollider.playerNumber ) return true;
			
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Refills only when empty, near the own base, allowed, and while the covers are open. For a
	/// human it starts a cooldown as long as audio clip 2.
	/// </summary>
	public void ChargeBallons(){
		
		if(ballonCounter == 0 && DoCheckBaseProximity() && canChargeBallons && globoGameState.isCoversOpen()){
			
			ballonCounter = ballonNumber;
			
			StartCoroutine("DoChargeBallonAnimation");
			
			AttachBalloon();
			globosCarrier.setAllRenderEnabled(ballonMaterial);
			
			
			if(isHuman && canPlay) {
				StartCoroutine(PlayCoolDown(audioClips.audioClipArray[2].length));
			}
			
		}
	}
	
	
	
	public void ApplyDamage(Transform shooter){
		
		isImmune = true;
		bool side = true;
		
		// The magnitude of the summed facing vectors is √(2 + 2cos θ), which exceeds √2 only when
		// the two facings are less than 90° apart (same facing gives 2). The result is passed to
		// DoGetDamaged.
		if( Vector3.Magnitude(transform.forward + shooter.forward) > Mathf.Sqrt(2)) {
			
			side = true;
			
		}
		else{
			
			side = false;
		}
		
		StartAction ();
		
		StartCoroutine ("DoGetDamaged",  side);
		
		// Marks this player as hit in the shared array; nothing here clears the flag.
		globoGameState.damagedPlayers[playerNumber] = true;
		
		if(isHuman && canPlay) {
			StartCoroutine(PlayCoolDown(.5f));
			commonRemote.DoWiimoteRumble(playerNumber, .5f);
			
			globoGameState.commonHUD.DoShowIndividualGlow(playerNumber, false, true);
			globoGameState.commonHUD.DoAnimateGlow(playerNumber);
		}
		
	}
	
	
	/// <summary>
	/// Waits 0.5 s so the crossfade starts, then checks every frame until no animation plays before
	/// unlocking movement.
	/// </summary>
	IEnumerator DoChargeBallonAnimation() {
		
		StartAction();
		
		animationControl.CrossFade("PickBallons");
		yield return new WaitForSeconds(0.5f);
		
		while(animationControl.isPlaying){
			yield return new WaitForSeconds(0);
		}
		
		ActionFinish();
		
	}
	
	IEnumerator DoThrowBallon() {
		
		// This check runs before DoShotBalloon decrements the counter, so with ballonNumber 2 it
		// matches on the second throw (counter 1).
		if(ballonCounter ==  ballonNumber - 1){
			globoGameState.activeBallonCountPlayers[playerNumber] = 2;
		}
		
		yield return new WaitForSeconds(0);
		
		globoGameState.activeBallonCountPlayers[playerNumber]--;
		
		Transform ball = currentBalloon.transform;
		
		ball.parent = null;
		
		ball.position = new Vector3(transform.position.x , 0, transform.position.z + distanciaBallon);
		ball.rotation = Quaternion.identity;
		
		ball.position = transform.position + transform.forward * distanciaBallon;
		
		
		Vector3 direction = ball.position - transform.position;
		
		//----- Ball Trajectory variables------------
		float height;
		float gravity;
		float time;
		
		float angle;
		float sinAngle;
		
		// distancia a recorrer
		float distance;
		float velocity;
		
		float aim;
		
		// h = altura
		height = ball.position.y + ( + 1.5f);
		// Worked case: ball y 0 gives height 1.5 and time 2·√(3/11.9) ≈ 1.0 s. With direction
		// length 10, angle is asin(1.5/10)/2 ≈ 0.075 rad, which the random aim scales by 1.2 or
		// 0.8 or leaves unchanged.
		gravity = 11.9f ;
		
		time = 2 * Mathf.Sqrt( 2f * height / gravity) ;
		
		sinAngle = Mathf.Asin((height * gravity) / (direction.magnitude * gravity));
		
		angle = sinAngle / 2;
		
		aim = Random.value;
		
		if (aim > 0.66f){ angle *= 1.2f; }
				else if (aim > 0.33f){ angle *= 0.8f; }
		
		// distancia a recorrer
		distance = distanciaBallon + controller.speed * Time.deltaTime;
		
		// Because height − height is 0, this reduces to distance·√g·√(1+tan²)/√h; with distance ≈
		// 10 and the angle above it is about 28.2.
		velocity = (distance * Mathf.Sqrt(gravity) * Mathf.Sqrt(  1 + Mathf.Pow(Mathf.Tan(angle), 2) ) ) / ( Mathf.Sqrt(height) + Mathf.Sqrt( 1 + Mathf.Pow(Mathf.Tan(angle), 2) ) * Mathf.Sqrt(height - height) );
 
		ball.rigidbody.velocity =new Vector3(Mathf.Cos(angle) * velocity, 0f, Mathf.Sin(angle) * velocity) ;
		// A Vector3 multiplied by the matrix is widened with w = 0, so rotation and scale apply
		// but translation does not; the launch is mostly along the player's local X.
		ball.rigidbody.velocity = transform.localToWorldMatrix * ball.rigidbody.velocity;

		ball.rigidbody.rotation = Quaternion.Euler(0, controller.transform.rotation.eulerAngles.y + 90, 0);
		ball.rigidbody.angularVelocity = Vector3.up * 0.5f;
		ball.GetComponent<GGlobosFireBallon>().enabled = true;
		ball.GetComponent<GGlobosFireBallon>().ricochete = true;
		
		float velYActual ;
		
		// Adds height/time of upward speed four times, once every time/4 seconds: about 1.49 per
		// step in the case above.
		for(int i = 0; i < 4 ; i++){
			
			velYActual = ball.rigidbody.velocity.y;
			
			ball.rigidbody.velocity = new Vector3(ball.rigidbody.velocity.x , velYActual + height / time, ball.rigidbody.velocity.z);

			yield return new WaitForSeconds(time / 4);

			
			
		}
		
		// Disable the balloon after fall interval
		ball.GetComponent<GGlobosFireBallon>().enabled = true;
		// Then flattens the balloon to ground height, starts its slowdown, and destroys it 4 s
		// later.
		ball.GetComponent<GGlobosFireBallon>().enableTime = false;
		ball.position = new Vector3(ball.position.x , 0, ball.position.z);
		
		
		StartCoroutine(ball.GetComponent<GGlobosFireBallon>().DoDecreseVelocity());
		
		// The counter has been decremented by now, so this matches after the second throw of a
		// full load.
		if(ballonNumber - ballonCounter == 2){
			globoGameState.activeBallonCountPlayers[playerNumber] = 0;
		}
		
		yield return new WaitForSeconds(4f);
		Destroy(ball.gameObject);
		
		
	}
	
	/// <summary>
	/// The push animation is chosen by matching idleSequence; if it matches neither pair, no push
	/// animation is queued. It waits 0.5 s, then checks each frame until nothing plays or "Empty"
	/// is playing.
	/// </summary>
	IEnumerator DoGetDamaged (bool side ) {
		
		
		if(controller.idleSequence == "IdleBallon" || controller.idleSequence == "TrotBallon") animationControl.PlayQueued("PushBallon", QueueMode.PlayNow);	
		else if(controller.idleSequence == "IdleNotBallon" || controller.idleSequence == "TrotNotBallon") animationControl.PlayQueued("PushNotBallon", QueueMode.PlayNow);	
		
		
		yield return new WaitForSeconds(0.5f) ;
		
		while(animationControl.isPlaying && !animationControl.IsPlaying("Empty")){
			yield return new WaitForSeconds(0) ;
		}
		
		
		yield return new WaitForSeconds(immunityTime) ;
		
		ActionFinish();
		
		isImmune  = false;
		
		
	}
	
	/// <summary>
	/// A human also gets a cooldown as long as the reward clip, plus a positive HUD glow.
	/// </summary>
	public void AddPoint(){
		
		globoGameState.AddPoint((short) playerNumber);
		
		if(isHuman && canPlay) {
			StartCoroutine(PlayCoolDown(audioClips.audioClipSPKRewards.length));
			
			globoGameState.commonHUD.DoShowIndividualGlow(playerNumber, true, false);
			globoGameState.commonHUD.DoAnimateGlow(playerNumber);
		}
		
	}
	
	public int GetBallonCount(){
		
		return ballonCounter;
		
	}
	
	/// <summary>
	/// Blocks feedback for duration + 0.1 s: a 0.5 s call clears after 0.6 s.
	/// </summary>
	IEnumerator PlayCoolDown(float duration) {
		canPlay = false;
		yield return new WaitForSeconds(duration + .1f);
		canPlay = true;
	}
}
