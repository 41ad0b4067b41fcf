/*
 * Turns one Wii controller's input into digging and movement for its player each frame. A classic
 * remote digs with buttons and moves with the D-pad. A remote with a nunchuk digs on a shake and
 * moves with the stick. The resulting direction goes to MoveController.
 */
using UnityEngine;

public class CazaTesorosHumanPlayer : MonoBehaviour {
	private MoveController controller;
	private CazaTesorosPlayer objCazaTesorosPlayer;
	private uint playerNumber;
	private Vector3 movementDirection;
	public float hitTreshold=1.5f;
	private WiiDevType controllerType;
	private WiiRemote thisRemote;
	
	void Start () {
		controller=GetComponent(typeof(MoveController)) as MoveController;
		objCazaTesorosPlayer=GetComponent(typeof(CazaTesorosPlayer)) as CazaTesorosPlayer;
		// The player's enum value is used directly as the remote index.
		playerNumber=(uint)objCazaTesorosPlayer.thisPlayer;
		thisRemote=WiiInput.GetControllerState(playerNumber);
		controllerType=thisRemote.deviceType;
	}
	
	void Update () {
		if(objCazaTesorosPlayer.isActive){
			// Input is read only while isActive is false.
			return;
		}
		// Skips frames with no elapsed time, such as while time is paused.
		if(Time.deltaTime<=0){
			return;
		}
		
		movementDirection=Vector3.zero;
		thisRemote=WiiInput.GetControllerState(playerNumber);
		// Keeps the last known device type while the remote reads INACTIVE, so a brief dropout
		// does not switch control schemes.
		if(thisRemote.deviceType!=WiiDevType.INACTIVE){
			controllerType=thisRemote.deviceType;
		}
		if(controllerType==WiiDevType.NORMAL){
			CoreInput();
		}
		if(controllerType==WiiDevType.FREESTYLE){
			FreeStyleInput();
		}
		// The vector is cleared each frame, so releasing all input gives Idle and any nonzero
		// direction gives Running.
		if(movementDirection.magnitude>0){
			controller.currentMovementType=MovementType.Running;
			controller.targetDirection=movementDirection;
		}
		else{
			controller.currentMovementType=MovementType.Idle;
		}
	}
	
	void CoreInput(){
		if (thisRemote.GetButtonDown(WiiButton.A)) {
			objCazaTesorosPlayer.Dig();
		}
		if (thisRemote.GetButtonDown(WiiButton.B)) {
			objCazaTesorosPlayer.Dig();
		}
		
		if (thisRemote.GetButton(WiiButton.Left)){
			movementDirection.x=-1;
		}
				
		// Checked after Left, so holding both gives x = 1. In the same way, Down wins over Up.
		if (thisRemote.GetButton(WiiButton.Right)){
			movementDirection.x=1;
		}
				
		if (thisRemote.GetButton(WiiButton.Up)){
			movementDirection.z=-1;
		}
				
		if (thisRemote.GetButton(WiiButton.Down)){	
			movementDirection.z=1;
		}
	}
	
	void FreeStyleInput(){
		// Dig is called on every frame the acceleration stays above hitTreshold, so one long shake
		// can dig several times.
		if(thisRemote.acceleration.magnitude>hitTreshold){
			objCazaTesorosPlayer.Dig();
		}
		movementDirection.x=thisRemote.nunchuk.stick.x;
		movementDirection.z=thisRemote.nunchuk.stick.y;
	}
}
