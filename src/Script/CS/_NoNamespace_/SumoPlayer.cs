/*
 * Moves one sumo player through jumping, waiting and dying. Touching anything not tagged Player
 * lifts the body, plays a random start-jump clip and enters Jumping. Update waits for that clip to
 * end, then either pushes the body up and returns to Waiting, or, once isDead has been set, enters
 * Death, rises for timeToDead seconds and self-destructs. Each frame Update also turns the body
 * toward the direction given by SetDirection. Lose hands out a finishing place through SumoManager
 * and updates the HUD.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Sumo/SumoPlayer")]
public class SumoPlayer : MonoBehaviour {
	
	[HideInInspector]
	public bool					isDead;
	[HideInInspector]
	public float				moveSpeed;
	[HideInInspector]
	public Vector3				lastPosition;
	[HideInInspector]
	public GameObject[]			players;
	[HideInInspector]
	public bool					canIRumble;
	
	public int					playerScore;
	public int					playerNumber;
	
	
	
	//timeToDead
	private float				timeToDead = 2.5f;
	
	/// <summary>
	/// The values start at 100, so Waiting is 101 and Death is 102.
	/// </summary>
	public enum State {
		Jumping 	= 100,
		Waiting,
		Death
	}
	
	private State				state;
	private bool				isJumping;
	
	private	SumoAudioContainer	audioContainer;
	
	public Animation 				myAnimation;
	
	public Transform				propulsionEffect;
	
	
	/// <summary>
	/// This array and animationIdleJump are paired by randomAnim, so they must be the same length.
	/// </summary>
	private string[] 				animationStartJumping	= new string[2] {"StartJumping1", "StartJumping2"};
	private string[] 				animationIdleJump		= new string[2] {"IdleJump1", "IdleJump2"};
	
	private int						randomAnim;
	private Vector3 				directionMovement;
	
	[HideInInspector]
	public SumoManager				manager;
	
	/// <summary>
	/// UpdateDangerZone lowers this by 2 on each ring shrink. Starting from 11, five shrinks bring
	/// it to 1.
	/// </summary>
	[HideInInspector]
	public byte						minDistanceToDead = 11;
	
	private float 					forceOfJump = 3;
	/// <summary>
	/// This is the turning speed in degrees per second. Update converts it to radians per frame, so
	/// at 60 frames per second the body turns about 3.3 degrees a frame.
	/// </summary>
	private byte					magnitudeDeltaFactor = 200;
	
	private Vector3					upForce;
	
	[HideInInspector]
	public float 					timeDelay = 0.3f;
	
	
	[HideInInspector]
	public float					timeSleep;
	
	private bool					selfdestruct;
	
	void Awake()
	{	
		// The result includes this object itself whenever it is tagged Player.
		players					= GameObject.FindGameObjectsWithTag("Player");

		manager					= FindObjectOfType(typeof(SumoManager)) as SumoManager;
		// The last player standing never calls Lose, so it keeps this value and takes first place.
		playerScore 			= 1;
		isDead 					= false;
		state 					= State.Waiting;
		directionMovement		= Vector3.zero;
		// Freezing rotation stops collisions from tipping the body over. Its facing is set
		// directly in Update instead.
		rigidbody.freezeRotation= true;
		upForce					= Vector3.zero;
		timeSleep				= Time.time;
	}
	
	void Start ()
	{
		audioContainer			= FindObjectOfType(typeof(SumoAudioContainer)) as SumoAudioContainer;
		
		myAnimation				= GetComponentInChildren(typeof(Animation)) as Animation;
		
	}
	
	void Update() 
	{
		// The character model is added as a child by SumoManager.Start, which may run after this
		// Start, so the Animation lookup is retried here until it succeeds.
		if(!myAnimation) {
			myAnimation = GetComponentInChildren(typeof(Animation)) as Animation;
		}
		
		switch (state) {

		case State.Jumping:
			
			// A jump ends when the start-jump clip stops playing.
			if(!myAnimation.isPlaying){
				if(isDead){
					state	= State.Death;
					timeSleep = Time.time;
					
					var item	= Instantiate(propulsionEffect, transform.position, Quaternion.identity) as Transform;
					
					item.parent	= transform;
					
				}
				else {
					// ForceMode.Force is applied for this single frame only, so the upward push of
					// forceOfJump (3) acts as a brief nudge.
					rigidbody.AddForce(upForce, ForceMode.Force);
					
					state	=	State.Waiting;
				}
				
				// Plays the idle variant that matches the start clip chosen in OnCollisionEnter.
				myAnimation[animationIdleJump[randomAnim]].speed	= 0.6f;
				
				myAnimation.Play(animationIdleJump[randomAnim]);
				
				// Clearing this flag re-arms OnCollisionEnter so that the next ground contact
				// starts another jump.
				isJumping			= false;
			}	
			
			break;
			
		case State.Waiting:
			break;
			
		case State.Death:
			// The body rises at 25 units per second for 2.5 seconds after timeSleep, which is
			// about 62.5 units, and then self-destructs.
			if(Time.time - timeSleep < timeToDead && isDead){
				transform.Translate(Vector3.up * Time.deltaTime * 25);
			}
			else{
				if(isDead){
					Selfdestruct();
				}
			}
			
			break;
		}
		
		
		transform.forward = Vector3.RotateTowards (transform.forward, directionMovement, magnitudeDeltaFactor*Mathf.Deg2Rad*Time.deltaTime, 0);
		
		//bool's check if player is dead and kill him if game state is Finish
		if(manager.state==SumoManager.State.Finish && isDead == true && selfdestruct == false){
			
			selfdestruct = true;
			
			// The selfdestruct flag keeps this Invoke from being scheduled again on later frames.
			Invoke("Selfdestruct", .8f);
			
		}
	}
	
	public void SetDirection(Vector3 nextDirection)
	{
		directionMovement	= nextDirection;
	}
	
	
	
	/// <summary>
	/// A CPU player loses its AI component, and a human player's remote rumbles for half a second.
	/// Players are numbered from 1, so index playerNumber-1 is used.
	/// </summary>
	public void Lose()
	{
		if(GetComponent(typeof(SumoCPUPlayer))){
			Destroy(GetComponent(typeof(SumoCPUPlayer)));
		}
		else if(GetComponent(typeof(SumoHumanPlayer))){
			
			CommonRemoteControl remote= FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
			
			remote.DoWiimoteRumble(playerNumber-1, .5f);
		}
		
		// Takes the manager's current ranking as this player's place, then counts it down. With
		// four players the first to lose gets 4 and the next gets 3.
		playerScore			= manager.GetPlayerRanking();
		manager.SetPlayerRanking(playerScore-1);
		
		CommonHUD			hud = (CommonHUD) FindObjectOfType(typeof(CommonHUD));
		
		hud.DoShowIndividualGlow(playerNumber-1, false, true);
		hud.DoAnimateGlow(playerNumber-1);
	}
	
	/// <summary>
	/// Removes the model child and the sphere collider, then disables this component, which also
	/// stops Update.
	/// </summary>
	public void Selfdestruct()
	{
		if(myAnimation) {
			Destroy(myAnimation.gameObject);
		}
		
		Destroy(GetComponent(typeof(SphereCollider)));
		enabled = false;
	}
	
	void OnCollisionEnter(Collision collider)
	{
		if(collider.gameObject.tag == "Player"){
			//Hit player. Hello, player!
			
			rigidbody.AddForce(collider.contacts[0].normal * (collider.relativeVelocity.magnitude/5), ForceMode.Force);
			
			
			audioContainer.PlayPlayerChokedSound(transform);
			
			if(canIRumble){
				
				CommonRemoteControl remote= FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
				
				remote.DoWiimoteRumble(playerNumber-1, 0.1f);
				
			}
			
			// Player-on-player hits reset timeSleep, the same timer that the Death state measures
			// its rise from.
			timeSleep = Time.time;
		}
		else if(isJumping == false){
			
			if(manager.state == SumoManager.State.Running){
				audioContainer.PlayPlayerBoingSound(transform);
			}
			
			isJumping		= true;
			
			
			Vector3 temp	= transform.position;
			temp.y			+= .5f;
			transform.position	= temp;
			
			// The integer Range excludes its upper bound, so this yields 0 or 1.
			randomAnim			= Random.Range(0,animationIdleJump.Length);
			
			myAnimation[animationStartJumping[randomAnim]].speed		= 0.6f;
			
			myAnimation.Play(animationStartJumping[randomAnim]);
			
			upForce				= (Vector3.up * forceOfJump);
			
			
			state				= State.Jumping;
		}
		
	}
	
	public void UpdateDangerZone()
	{
		minDistanceToDead-=2;
	}
	
}
