/*
 * Moves a tournament board character between squares and ties its animations to footstep and stair
 * sounds. Update eases only the height toward finishPosition over movingLapse, with an optional
 * first part aimed at jumpPosition, and resets to a looping idle when a jump ends.
 * SetCurrentAnimation starts or destroys the looping footstep source, and Update mutes it while
 * time is paused.
 */
using UnityEngine;

/// <summary>
/// Script to handle the Tournament Character Controller
/// </summary>
[AddComponentMenu("Scripts/Tournament/Tournament Character Controller")]
public class TournamentCharacterController : MonoBehaviour {

	public Transform nextSquare;
	public bool teleporting = false;
	public Renderer charRender;
	public TournamentCamera gameCamera;
	
	public float movingLapse = 0.1f;
	
	private bool moving = false;
	private bool jump  = false;
	
	public Renderer currentSquare;

	public Vector3 startingPosition;
	public Vector3 finishPosition;
	public Vector3 jumpPosition;
	
	public float lapse;
	
	public Vector3 _newPosition;
	
	public TournamentPlayer thisPlayer;
	
	private TournamentGameManager tournamentGameManager;
	
	private AudioSource steps;
	private float stepsVolume;
	
	void Start () {
		tournamentGameManager = FindObjectOfType(typeof(TournamentGameManager)) as TournamentGameManager;
	}
	
	void Update (){	
		// A zero frame time silences the steps and skips movement. The saved volume is restored on
		// the next running frame.
		if(Time.deltaTime <= 0.0f){
			if(steps != null){steps.volume = 0.0f;}
			return;
		}else if(steps != null && Time.timeScale != 0.0f){
			steps.volume = stepsVolume;
		}
		
		//movimiento lineal a las casillas
		if(moving && lapse < movingLapse){
			lapse += Time.deltaTime;
			if(jump){
				// For the first 30% of movingLapse the character heads toward jumpPosition. The
				// fraction lapse/movingLapse is continuous, so at the switch the height moves from
				// 30% toward the jump point to 30% toward the finish.
				if(lapse < movingLapse * 0.3f){
					_newPosition = Vector3.Lerp(startingPosition, jumpPosition, (lapse / movingLapse));
				}else{
					_newPosition = Vector3.Lerp(startingPosition, finishPosition, (lapse / movingLapse));
				}
			}else{
				_newPosition = Vector3.Lerp(startingPosition, finishPosition, (lapse / movingLapse));
			}
			// Only y comes from the interpolation. x and z keep their current values.
			Vector3 newPosition = new Vector3(transform.position.x, _newPosition.y, transform.position.z);
			setPosition(newPosition);
		}else{
			moving = false;
			if(jump){
				jump = false;

				animation.wrapMode = WrapMode.Loop;
				animation.CrossFade("IdleWait");
				movingLapse = 0.1f;
			}
		}

	}
	
	public void SetCurrentAnimation (string currentAnimation){
		animation.CrossFade(currentAnimation);
		// "Run" starts looping footsteps and stores their volume for Update. Any other animation
		// pauses the held source and destroys its object.
		if(currentAnimation == "Run"){
			steps = tournamentGameManager.audioManager.PlayAndLoopMusic(tournamentGameManager.audioContainer.playerFootsteps, transform);
			stepsVolume = steps.volume;
		}else if(steps != null){
			steps.Pause();
			Destroy(steps.gameObject);
		}
		
		if(currentAnimation == "IdleSit"){
			tournamentGameManager.audioManager.Play(tournamentGameManager.audioContainer.stairs,transform);
		}
	}
	
	public void setPosition(Vector3 newPosition){
		// Every position is raised 0.05 units.
		transform.position = newPosition + new Vector3 (0f,0.05f,0f);
	}
	
	void OnTriggerEnter(Collider collisionInfo){
		// The goal square's trigger does nothing. Other triggers end a jump early with a looping
		// Run when squaresGet is positive.
		if(collisionInfo.name == "GoalSquare"){
			return;
		}
		
		if (jump && thisPlayer.squaresGet > 0){
			animation.wrapMode = WrapMode.Loop;
			animation.CrossFade("Run");
			movingLapse = 0.1f;
			jump = false;
		}
	}
	
	/// <summary>
	/// Passing true turns the renderer on, and false turns it off.
	/// </summary>
	public void HideCharacter(bool doHide){
		charRender.enabled = doHide;
	}
}
