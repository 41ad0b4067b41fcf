using UnityEngine;

/// <summary>
/// Reads the Wii controller matching the playerNumber of the GallinasPlayer on the same object. It
/// turns that input into catch, push and movement on the MoveController, and does nothing while the
/// player is active or time is frozen.
/// </summary>
public class GallinasHumanPlayer : MonoBehaviour 
{
	// *** PRIVATE ***
	
	// Controller manager
	private MoveController controller;
	
	// Current player number
	private GallinasPlayer thisPlayer;
	
	// Our player number
	private uint playerNumber;
	
	// Player's movement direction
	Vector3 movementDirection;
	
	// Hold the current controller type
	private WiiDevType controllerType;
	// Current remote state
	WiiRemote thisRemote;
	// Hit treshold
	private float hitTreshold = 1.5f;
	
	// *** CODE START ***

	// initial setup
	void Start () 
	{
		// A MoveController is required
		this.controller = GetComponent(typeof(MoveController)) as MoveController;
		// Get the player number
		playerNumber = (uint)(GetComponent(typeof(GallinasPlayer)) as GallinasPlayer).playerNumber;
		// Get the remote state
		thisRemote = WiiInput.GetControllerState(playerNumber);
		// Get the current player
		thisPlayer = (GetComponent(typeof(GallinasPlayer)) as GallinasPlayer);
		
		// Initialize the type of controller
		controllerType = thisRemote.deviceType;
	}
	
	// run every frame
	void Update () 
	{
		// If we're doing an action, do not get movement direction
		if (thisPlayer.isActive || Time.timeScale == 0) return;
		
		// Get player's movement direction
		movementDirection = Vector3.zero;
		// Refresh remote
		thisRemote = WiiInput.GetControllerState(playerNumber);
		
		// Dettect the type of controller connected
		if(thisRemote.deviceType != WiiDevType.Fake_NoConnection) controllerType = thisRemote.deviceType;
		
		// Control from Wii remote
		if (controllerType == WiiDevType.Wiimote) {
			// The last real device type is kept while the remote reports no connection, so a
			// dropout keeps the same scheme. Other device types give no input, and the player
			// idles.
			CoreInput();
		}
		
		// Control from Wii remote with nunchuk
		if (controllerType == WiiDevType.Nunchuk) {
			// With a nunchuk, a shake of either the nunchuk or the remote above 1.5 pushes.
			FreeStyleInput();
		}
		
		// Movement, if any
		if(movementDirection.magnitude > 0) {
			// Run
			controller.currentMovementType = MovementType.Running;
			// Set target direction
			controller.targetDirection = movementDirection;
		} else {
			// Idle
			controller.currentMovementType = MovementType.Idle;
		}
	}
	
	// Input from the Wii remote alone
	void CoreInput()
	{
		// Check for catch / chicken throw button
		if (thisRemote.GetButtonDown(WiiButton.Button_2) || thisRemote.GetButtonDown(WiiButton.Button_1)) {
			
			// Catch / Get away
			thisPlayer.Catch();
		}
		
		// Check for push
		if (thisRemote.acceleration.magnitude > hitTreshold) {
			// Push
			thisPlayer.Push();
		}
		
		// Up on D-Pad
		if(thisRemote.GetButton(WiiButton.Button_Up)) {
			// Update direction
			movementDirection.x = -1;
		}
		
		// Down on D-Pad
		if(thisRemote.GetButton(WiiButton.Button_Down)) {
			// Update direction
			movementDirection.x = 1;
		}
					
		// Left on D-Pad
		if(thisRemote.GetButton(WiiButton.Button_Left)) {
			// Update direction
			movementDirection.z = -1;
		}
		
		// Right on D-Pad
		if(thisRemote.GetButton(WiiButton.Button_Right)) {
			// Update direction
			movementDirection.z = 1;
		}
	}
	
	// Input from the Wii remote with nunchuk
	void FreeStyleInput()
	{
		// Check for catch / chicken throw button
		if (thisRemote.GetButtonDown(WiiButton.Button_A) || thisRemote.GetButtonDown(WiiButton.Button_B)) {
			
			// Catch / Get away
			thisPlayer.Catch();
		}
		
		// Check for push
		if (thisRemote.nunchuk.acceleration.magnitude > hitTreshold || thisRemote.acceleration.magnitude > hitTreshold) {
			
			// Push
			thisPlayer.Push();
		}
		
		// Stick y drives world z, so the stick moves the player across the ground plane. A centred
		// stick gives zero magnitude, which sets Idle.
		movementDirection.x = thisRemote.nunchuk.stick.x;
		movementDirection.z = thisRemote.nunchuk.stick.y;
	}
}
