/*
 * Turns one remote's state into aim and shots for its DianasPlayer, after Start marks the slot as
 * human in CommonRemoteControl. Aim comes from the shared cursor with y flipped. Button A or B
 * fires once hitDelay has passed and timeScale is not zero.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasHumanPlayer")]
public class DianasHumanPlayer : MonoBehaviour {

	private DianasPlayer thisPlayer;
	private Vector2 cursorPosition;
	private byte playerNumber;
	
	private Vector2 lastPosition;
	
	private float moveThreshold = 0.001f;

	private WiiRemote playerRemote;
	
    private CommonRemoteControl playerCursor;
    
    private bool allowShoot;

	void Start () {

    	thisPlayer = GetComponent(typeof(DianasPlayer)) as DianasPlayer;
    	
    	playerNumber = (byte)thisPlayer.playerNumber;
    	
    	playerCursor = GameObject.Find("CommonRemoteControl").GetComponent(typeof(CommonRemoteControl)) as CommonRemoteControl;
    	
    	playerCursor.humanPlayer[playerNumber] = true;
    	
    	allowShoot = true;
   	}
	
	void Update() {		
		playerRemote = WiiInput.GetControllerState((uint)playerNumber);
		
		// Permitimos un movimiento mínimo del wiimote antes de mover el cursor
		if(playerRemote.positionDiff.magnitude > moveThreshold){
			thisPlayer.currentPos = playerCursor.GetCurrentPosition(playerNumber);
			thisPlayer.currentPos.y = Screen.height - thisPlayer.currentPos.y;
			lastPosition = thisPlayer.currentPos;
		}else{
			// Below the threshold the last aim is reused, so the aim holds still.
			thisPlayer.currentPos = lastPosition;
		}
		
		if (playerRemote.GetButton(WiiButton.A) || playerRemote.GetButton(WiiButton.B)){
	
			if(thisPlayer.hitTime > thisPlayer.hitDelay && Time.timeScale != 0){
				thisPlayer.hitTime = 0.0f;
				thisPlayer.ShotSounds();
				// Type 0 keeps firing while a button is held, limited only by hitDelay, and sets
				// vibration to 0.2.
				if(thisPlayer.powerType == 0){
					thisPlayer.machineGunVibration = 0.2f;
					thisPlayer.MakeSingleShot(thisPlayer.currentPos);
				}else if(allowShoot){
					allowShoot = false;
					if( thisPlayer.powerType == -1 ){
						thisPlayer.MakeSingleShot(thisPlayer.currentPos);
					}else{
						thisPlayer.shootGunReload = true;
						thisPlayer.shotGunShot(thisPlayer.currentPos);
						thisPlayer.powerTime = thisPlayer.powerTime + 2.0f;
					}
				}	
			}
		}
		
		// Letting go stops the audio and vibration of type 0 and re-arms the other types.
		if(!playerRemote.GetButton(WiiButton.A) && !playerRemote.GetButton(WiiButton.B)){
			if(thisPlayer.powerType == 0){
			   	audio.Stop();
			   	thisPlayer.machineGunVibration = 0.0f;
			}else{
				allowShoot = true;
			}
		}
	}
}
