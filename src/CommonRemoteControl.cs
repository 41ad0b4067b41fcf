using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Common/CommonRemoteControl")]
public class CommonRemoteControl : MonoBehaviour {

	[HideInInspector]
	public bool isCursorVisible;		//Show and hide cursors
	[HideInInspector]
	public bool alwaysTurnOn = false;
	private GameStateMaster gameStateMaster;
	private float initialCursorSize;
	public float minMovementDetected = 1f;

	public bool isReady = false;


	public Texture2D[] curTextures;
	public float cursorSize;			// Cursor size as a percentage of the screen (0% to 100%) - Set in the inspector.
	[HideInInspector]
	public bool[] humanPlayer = {true,true,true,true};
	
	private Vector2[] currentPos = new Vector2[4];		// Hold the current position for each cursor.
	private Vector2[] internalPos = new Vector2[4];
	
	private Rect[] cursorPos = new Rect[4];				// Hold the new cursor's position.
	[HideInInspector]
	public bool[] cursorHold= new bool[4];

	private bool[] cursorAble = new bool[4];
	
	private bool[] coolDownForYou = {true,true,true,true};

	void Start () {
		isCursorVisible = false;
		// Limits the inspector value to 0..1 before it is kept as a fraction of screen width.
		cursorSize = (cursorSize < 0) ? 0 : (cursorSize > 1) ? 1 : cursorSize;
		gameStateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;

		initialCursorSize = cursorSize;
		cursorSize = initialCursorSize * Screen.width;


		for(byte i=0;i<4;i++) {
			WiiInput.SetPosParam((uint)i, 0.1f, 0.8f);
		}
		
		// The object survives scene loads; isReady is set last so others can wait for setup to
		// finish.
		DontDestroyOnLoad(this);
		isReady = true;
	}

	void FixedUpdate () {
		MoveCursors();
	}
	
	/// <summary>
	/// Re-arms every player's audio cooldown and clears alwaysTurnOn on each new scene.
	/// </summary>
	void OnLevelWasLoaded() {
		alwaysTurnOn = false;
		for(byte j=0;j<4;j++) { coolDownForYou[j] = true; }
	}

	// Update the cursors positions. (This goes on update because we need to have a real time refresh on the cursors)
	public void MoveCursors (){
		// Recomputed each tick so a resolution change resizes the cursors.
		cursorSize = initialCursorSize * Screen.width;
		for(int i=0;i<4;i++) {
			WiiRemote wiiRemote = WiiInput.GetControllerState((uint)i);

			internalPos[i] = wiiRemote.position;
			// A zero reading gets no offset, so the cursor goes to the left edge and row 1.
			float posOffset = (internalPos[i].magnitude>0) ? 0.5f : 0.0f;
			// Cursors of absent, AI or held players keep their last position.
			if( (WiiDeviceType)wiiRemote.deviceType != WiiDeviceType.None && humanPlayer[i] && !cursorHold[i]) {

				// x maps -1..1 to 12.5%..87.5% of the width; x=1 gives 0.875*width.
				currentPos[i].x = ClampValue((0.5f*internalPos[i].x*0.75f + posOffset) * Screen.width, Screen.width);
				currentPos[i].x = (currentPos[i].x<0) ? 0 : (currentPos[i].x>Screen.width) ? Screen.width : currentPos[i].x;

				// y is inverted for GUI coordinates: y=1 gives 0, y=-1 gives the full height.
				currentPos[i].y = ClampValue((-0.5f*internalPos[i].y + posOffset) * Screen.height, Screen.height);
				// A y of zero is pushed to 1.
				currentPos[i].y = (currentPos[i].y<=0) ? 1 : (currentPos[i].y>Screen.height) ? Screen.height : currentPos[i].y;
			}
		}
	}
	
	public Vector2 GetCurrentPosition(int playerNumber) {				// Return the current position for the requested player.
		return currentPos[playerNumber];
	}
	
	public void DoHoldCursor (int playerNumber, bool flag) {			// Hold the cursor in the current position.
		cursorHold[playerNumber] = flag;
	}
	
	public bool[] GetPlayerAvailable () {								// Get the players that didn't joined the match
		return gameStateMaster.nonInvitedPlayer;
	}
	
	private void GetPlayersAvailable () {								// Get the players that joined the match
		cursorAble = gameStateMaster.isPlayer;
	}
	
	/// <summary>
	/// Ignores cursorHold; MoveCursors overwrites it next tick unless the cursor is held or the
	/// controller is missing.
	/// </summary>
	public void SetCurrentPosition(int playerNumber, Vector2 newPos) {	// Set a new position for the cursor
		currentPos[playerNumber] = newPos;
	}

	public void SoftSetCurrentPosition(int playerNumber, Vector2 newPos) {	// Set a new position for a cursor that is not held
		if(!cursorHold[playerNumber]) { currentPos[playerNumber] = newPos; }
	}

	public void ResetCursors() {										// Put every cursor back in the middle and release it.
		for(int i=0;i<4;i++) {
			currentPos[i] = new Vector2(Screen.width*0.5f, Screen.height*0.5f);
			cursorHold[i] = false;
		}
	}

	void OnGUI() {														// Draw the cursors and keep where they are.
		if(!isCursorVisible) { return; }
		for(int i=0;i<4;i++) {
			// AI cursors are drawn even with no controller connected.
			if(!humanPlayer[i] || (WiiDeviceType)WiiInput.GetControllerState((uint)i).deviceType != WiiDeviceType.None) {
				cursorPos[i] = new Rect(currentPos[i].x - cursorSize*0.5f, currentPos[i].y - cursorSize*0.5f, cursorSize, cursorSize);
				if(curTextures[i] != null) { GUI.DrawTexture(cursorPos[i], curTextures[i]); }
			}
		}
	}


	public void DoWiimoteRumble(int pNumber, float time) {				// Starts a rumble for either a wiimote or wii U pro controller. 
		// Does nothing if this controller is already rumbling.
		if(WiiInput.IsRumbleMotorPlaybackPlaying(pNumber)) { return; }
		if(humanPlayer[pNumber]) {
			if((WiiDeviceType) WiiInput.GetControllerState((uint)pNumber).deviceType != WiiDeviceType.None) {
				// Every bit is set, so each byte is 0xFF; time 0.5 gives 6 bytes and a length of
				// 50. Time 0.05 gives an empty pattern.
				int quantity = Mathf.FloorToInt(time*12.5f);
				int fullLoop = quantity*8;
				int[] intCol = new int[quantity];
				byte[] byteCol = new byte[quantity];
				for (int i = 0; i < fullLoop; i++) {
					intCol [i / 8] |= (0x80 >> (i % 8));
				}
				for (int i = 0; i<quantity; i++) {
					byteCol [i] = System.Convert.ToByte (intCol [i]);
				}
				WiiInput.PlayRumbleMotor (pNumber, byteCol, Mathf.FloorToInt (time * 100f));
			}
		}
	}

	public void DoMinWiimoteRumble(int pNumber) {				// Starts a rumble for either a wiimote or wii U pro controller (for .1s).
		if(WiiInput.IsRumbleMotorPlaybackPlaying(pNumber)) { return; }
		if(humanPlayer[pNumber]) {
			if((WiiDeviceType) WiiInput.GetControllerState((uint)pNumber).deviceType != WiiDeviceType.None) {
				byte[] byteCol = {0x01,0x00};
				WiiInput.PlayRumbleMotor (pNumber, byteCol, 16);
			}
		}
	}

	public void DoPlayRemoteAudio(int pNumber, AudioClip clipToPlay, int priority) {	// Plays a wiimote speaker audio
		if(humanPlayer[pNumber] && coolDownForYou[pNumber]) {
			// The cooldown is used even when the controller is missing or already playing, and
			// lasts the clip's length.
			coolDownForYou[pNumber] = false;
			if((WiiDeviceType) WiiInput.GetControllerState((uint)pNumber).deviceType != WiiDeviceType.None
				&& !WiiInput.IsRemoteAudioPlaying(pNumber)) {
				WiiInput.PlayRemoteAudio(pNumber, clipToPlay, priority);
			}
			StartCoroutine(DoCoolDownForMe(pNumber, clipToPlay.length));
		}
	}
	
	IEnumerator DoCoolDownForMe(int pNo, float timeToWait) {			// Do a wait for the next time the audio is played
		yield return new WaitForSeconds(timeToWait);
		coolDownForYou[pNo] = true;
	}
	
	public void DoSetRemoteAudioVolume(int pNumber, float newVolume) {
		if((WiiDeviceType) WiiInput.GetControllerState((uint)pNumber).deviceType != WiiDeviceType.None) {
			WiiInput.SetRemoteAudioVolume(pNumber, newVolume);
		}
	}

	
	public void DoAllWiimoteRumble(float time) {						// Starts the rumble for every connected wiimote and wii U pro controller. ***Overrides current rumble being played.
		int quantity = Mathf.FloorToInt(time*12.5f);
		int fullLoop = quantity*8;
		int[] intCol = new int[quantity];
		byte[] byteCol = new byte[quantity];
		for (int i = 0; i < fullLoop; i++) {
			intCol [i / 8] |= (0x80 >> (i % 8));
		}
		
		for (int i = 0; i < quantity; i++) {
			byteCol [i] = System.Convert.ToByte (intCol [i]);
		}
		
		// Play motors for players
		for(int i=0;i<4;i++) {
			if((WiiDeviceType) WiiInput.GetControllerState((uint)i).deviceType != WiiDeviceType.None) {
				if(WiiInput.IsRumbleMotorPlaybackPlaying(i)) {
					WiiInput.StopRumbleMotorPlayback(i);
				}
				WiiInput.PlayRumbleMotor (i, byteCol, Mathf.FloorToInt (time * 100f));
			}
		}
	}
	
	public void DoPlayAllRemoteAudio(AudioClip clipToPlay, int priority) { 			// Play an audio clip on all connected wiimotes and wii U pro controllers
		for(int i=0;i<4;i++) {
			// Controllers already playing audio are skipped, not interrupted.
			if((WiiDeviceType) WiiInput.GetControllerState((uint)i).deviceType != WiiDeviceType.None 
				&& !WiiInput.IsRemoteAudioPlaying(i)) {
				WiiInput.PlayRemoteAudio(i, clipToPlay, priority);
			}
		}
	}

	public void DoStopAllRemoteAudio() {							// Stops all wiimote audio playbacks.
		for(int i=0;i<4;i++) {
			if((WiiDeviceType) WiiInput.GetControllerState((uint)i).deviceType != WiiDeviceType.None
				&& WiiInput.IsRemoteAudioPlaying(i)) {
				WiiInput.StopRemoteAudio(i);
			}
		}
	}

	public void DoSetAllRemoteAudioVolume(float newVolume) {
		for(int i=0;i<4;i++) {
			if((WiiDeviceType) WiiInput.GetControllerState((uint)i).deviceType != WiiDeviceType.None) {
				WiiInput.SetRemoteAudioVolume(i, newVolume);
			}
		}
	}

	/// <summary>
	/// Reads the rectangle saved by the last OnGUI, so it goes stale while cursors are hidden.
	/// </summary>
	public Vector2 GetCursorPosition(int playerNumber) {				// Get the center of the cursor box
		Vector2 tempVec = new Vector2(cursorPos[playerNumber].x + cursorPos[playerNumber].width*0.5f,
		                              cursorPos[playerNumber].y + cursorPos[playerNumber].height*0.5f);
		return tempVec;
	}

	public void EnableCursors() {										// Turn on the DPD.
		isCursorVisible = true;
		// DPD is switched only outside the editor and only for human players.
		if(!Application.isEditor) {
			for(uint i=0;i<4;i++) {
				if(humanPlayer[i]) {
					WiiInput.EnableDPD(i);
				}
			}
		}
	}
	
	public void DisableCursors() {										// Hide the cursors.
		isCursorVisible = false;
	}

	public void TurnOffDPDs() {											// Turn off the DPD.
		isCursorVisible = false;
		if(!Application.isEditor) {
			for(uint i=0;i<4;i++) {
				if(humanPlayer[i]) {
					WiiInput.DisableDPD(i);
				}
			}
		}
	}

	public bool GetButton(int playerNumber, WiiButton button) {			// Get if a requested button from the requested player is down now.
		WiiRemote state = WiiInput.GetControllerState((uint)playerNumber);
		if(state.GetButton(button)) {
			return true;
		}
		return false;
	}
	
	public bool GetButtonUp(int playerNumber, WiiButton button) {		// Get if the button released.
		WiiRemote state = WiiInput.GetControllerState((uint)playerNumber);
		if(state.GetButtonUp(button)) {
			return true;
		}
		return false;
	}
	
	public bool GetButtonDown(int playerNumber, WiiButton button) {		// Get if the button has been pressed.
		WiiRemote state = WiiInput.GetControllerState((uint)playerNumber);
		if(state.GetButtonDown(button)) {
			return true;
		}
		return false;
	}



	private float ClampValue(float value, float upperLimit) {
		if(value<0) {
			return 0;
		} else if(value>upperLimit) {
			return upperLimit;
		}
		return value;
	}

}
