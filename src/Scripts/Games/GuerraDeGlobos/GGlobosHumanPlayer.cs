/*
 * Reads one player's Wii controller each frame, turns the D-pad into a movement direction and the
 * A/B buttons into balloon throws and reloads, and hands the result to the MoveController. Start
 * caches the MoveController and GGlobosPlayer on this object and looks up the remote by the
 * player's number. Update polls the remote again, keeps the last real device type, and sends
 * Remote input to CoreInput and ClassicNunchuck input to NunckInput. After that it sets running or
 * idle from the direction they built.
 */
using UnityEngine;

public partial class GGlobosHumanPlayer : MonoBehaviour {

	private MoveController controller;
	private GGlobosPlayer thisPlayer;
	private uint playerNumber;
	
	private Vector3 movementDirection ;		// The direction based on the joystick input
	
	private WiiDevType controllerType;
	private WiiRemote thisRemote;
	
	public bool canTakeAmmunition = true;
	
	void Start(){
		
		//Get the character controller
		controller = GetComponent(typeof(MoveController)) as MoveController;
		// The player number must be read before the remote lookup below, since WiiInput indexes
		// controllers by it as a uint.
		playerNumber = (uint) GetComponent<GGlobosPlayer>().playerNumber;


		thisRemote = WiiInput.GetControllerState(playerNumber);
		
		thisPlayer =  GetComponent(typeof(GGlobosPlayer)) as GGlobosPlayer;
		controllerType = thisRemote.deviceType;
		
	}
	
	void Update() {
		
		// Get the input vector from joystick
		movementDirection = Vector3.zero;
		
		// While paused (deltaTime zero) it returns before touching the controller, so the
		// MoveController keeps its last movement type.
		if(Time.deltaTime <= 0) return;
			
		thisRemote = WiiInput.GetControllerState(playerNumber);
		// A NoControllers reading does not overwrite the stored type, so a momentary dropout keeps
		// the previous input routing.
		if(thisRemote.deviceType != WiiDevType.NoControllers) controllerType = thisRemote.deviceType;
		
		
		// Move and update animation for core/remote
		if(controllerType == WiiDevType.Remote)	CoreInput();
		
		// Move and update animation for core/nunchuck
		else if(controllerType == WiiDevType.ClassicNunchuck)	NunckInput();
		
		
	
		
		// Any non-zero direction makes the player run toward it; the vector is passed on without
		// being normalized.
		if (movementDirection.magnitude > 0) {
			
			controller.currentMovementType = MovementType.Running;
			controller.targetDirection = movementDirection;
		}
		else{
			
			controller.currentMovementType = MovementType.Idle;
		}
		
	}
	
	void CoreInput () {
		
		// A press throws only when no throw is in progress and balloons remain;
		// GGlobosPlayer.DoShotBalloon repeats these checks.
		if(thisRemote.GetButtonDown(WiiButton.A) || thisRemote.GetButtonDown(WiiButton.B)){
			if(!thisPlayer.throwBalloon && thisPlayer.GetBallonCount() > 0)thisPlayer.DoShotBalloon();
		}
		
		// Releasing A or B with an empty count asks for a reload, and ChargeBallons adds its own
		// base-proximity and cover checks.
		if(thisRemote.GetButtonUp(WiiButton.A) || thisRemote.GetButtonUp(WiiButton.B)){
			if(thisPlayer.GetBallonCount() == 0 && canTakeAmmunition)thisPlayer.ChargeBallons();
		}

		// Later assignments win, so Right beats Left and Up beats Down when both are held; a
		// diagonal gives magnitude about 1.41.
		if(thisRemote.GetButton(WiiButton.Left))	movementDirection.x = -1f;
		if(thisRemote.GetButton(WiiButton.Right))	movementDirection.x = 1f;
		if(thisRemote.GetButton(WiiButton.Down))	movementDirection.z = -1f;
		if(thisRemote.GetButton(WiiButton.Up))		movementDirection.z = 1f;

        // Pins the player to ground height every frame the remote scheme is used.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		
	}
	

	
}
