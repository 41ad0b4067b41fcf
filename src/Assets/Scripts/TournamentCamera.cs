/*
 * Moves the tournament camera through a small state machine driven from Update. SetTarget starts a
 * 1-second zoom toward the current player. SetFollowMode then tracks the target, with the height
 * taken from the helper's progress between the current and next board squares. FinishMovement
 * eases the camera back onto the character over 0.3 seconds. IdleCamera reports when a timed move
 * has finished, and ResetCamera returns to the pose captured in Start.
 */
using UnityEngine;

/// <summary>
/// Script to handle the Tournament Camera
/// </summary>
[AddComponentMenu("Scripts/Tournament/Tournament Camera")]
public class TournamentCamera : MonoBehaviour {
	
	/// <summary>
	/// Captured once in Start and used only by ResetCamera, because SetTarget and ZoomToCharacter
	/// overwrite originalPosition.
	/// </summary>
	private Vector3 startingPosition;
	
	private Vector3 originalPosition; // Original position of the camera
	private Quaternion originalRotation; // Original rotation of the camera
	private TournamentCameraState currentState;
	private float lapse;
	private Transform currentTarget;
	private float originalDistance;
	private float adjustHigh;
	private Vector3 startSquare;
	private Vector3 finalSquare;
	private Vector3 characterPosition;
	
	public MoveController moveControl;
	public Vector3 cameraOffset; // Camera offset from the target
	public RalnevexMaterialAlphaAnimation[] fadeOut;
	
	public Transform helper;

	void Start () { 
		originalPosition = transform.position; 
		originalRotation = transform.rotation; 
		
		startingPosition = originalPosition;
	} 
	
	void Update () { 
		switch(currentState) { 
		case TournamentCameraState.ZoomIn:	
			lapse += Time.deltaTime;
			// Lerp clamps t to 1, so the frame that sets Idle still lands exactly on
			// characterPosition.
			if(lapse >= 1.0f){
				currentState = TournamentCameraState.Idle;
			}
			transform.position = Vector3.Lerp(originalPosition, characterPosition, lapse);
						
			break; 
		case TournamentCameraState.Moving:
			 
				Vector3 tMovingPos = currentTarget.position - cameraOffset;
				// Only the height comes from the square path. x and z follow the target minus
				// cameraOffset, as in Paning.
				tMovingPos.y = SetAdjustedHeight(); 
				transform.position = tMovingPos;
			
			break;
		case TournamentCameraState.Paning:
			
				Vector3 tPanPos = currentTarget.position - cameraOffset;
				transform.position = tPanPos;
				
			break;
		case TournamentCameraState.CenterOnCharacter:
			lapse += Time.deltaTime;
			if(lapse >= 0.3f){
				currentState = TournamentCameraState.Idle;
			}
			// The move is scaled to 0.3 seconds; for example, lapse 0.15 gives t 0.5, halfway to
			// the character.
			transform.position = Vector3.Lerp(originalPosition, characterPosition, lapse/0.3f);
			break;
		} 
	} 
	
	public void SetTarget (Transform newTarget,byte currentSquare, Vector3 playerCharacter) {
		// Wraps the index, so square 10 leads to 11 and square 53 leads back to 1.
		int nextSquare = ((currentSquare+1) <= 53 ? currentSquare+1 : 1);
		helper.position = GameObject.Find("AttachPointsTablero/Tablero_Point"+currentSquare).transform.position;
		
		startSquare = helper.position;
		finalSquare = GameObject.Find("AttachPointsTablero/Tablero_Point" + nextSquare).transform.position;
		
		moveControl.targetPoint = finalSquare;
		
		currentTarget = newTarget;
		characterPosition = playerCharacter - cameraOffset;
		originalPosition = transform.position;
		
		currentState = TournamentCameraState.ZoomIn;
		lapse = 0.0f;
	}
		
	public void NewSquares(byte currentSquare){
		int nextSquare = ((currentSquare+1) <= 53 ? currentSquare+1 : 1);
		// Starts from the helper's current position instead of looking up the current square's
		// attach point.
		startSquare = helper.position;
		finalSquare = GameObject.Find("AttachPointsTablero/Tablero_Point" + nextSquare).transform.position;
	
		moveControl.targetPoint = finalSquare;	
	}
	
	/// <summary>
	/// Disables the move controller before restoring the pose, so the camera is not moved again.
	/// </summary>
	public void ResetCamera(){	
		moveControl.enableMoveController = false;
		currentState = TournamentCameraState.Idle;
		transform.position = startingPosition;
		transform.rotation = originalRotation; 
	}
	
	public void SetFollowMode(){
		currentState = TournamentCameraState.Moving;
		moveControl.enableMoveController = true;
		lapse = 0.0f;
	}
	
	public void SetPanMode(){
		moveControl.enableMoveController = false;
		currentState = TournamentCameraState.Paning;
	}
	
	public bool IdleCamera(){
		return currentState == TournamentCameraState.Idle ? true : false;
	}
	
	public void ZoomOut(){
		transform.position = new Vector3(0.1109537f,9.349837f,-14.39368f );
		transform.rotation = Quaternion.Euler(35f,0f,0f);
	}
	
	public void FadeOut(){
		// Uses the first four entries, so fadeOut must hold at least four elements.
		for(byte i=0;i<4;i++){
			fadeOut[i].transform.localPosition = new Vector3(0f,-0.15f,1.5f);
			fadeOut[i].AnimationAlphaPlay();
		}
	}
	
	public void FinishMovement(Vector3 lastPosition){
		characterPosition = lastPosition - cameraOffset;
		moveControl.enableMoveController = false;
		
		ZoomToCharacter();
	}
	
	public bool FinishFadeOut(){
		// Reports only the first fade element's renderer state.
		return fadeOut[0].renderer.enabled;
	}
	
	private float SetAdjustedHeight () { 
		float totalDistance = Vector3.Distance(startSquare,finalSquare);
		float movingDistance = Vector3.Distance(helper.position,finalSquare);
		// Fraction of the path already covered. For example, a 2-unit segment with the helper 0.5
		// from finalSquare gives 0.75. Values below zero clamp to 0.
		float persentDistance = 1-(movingDistance/totalDistance);
		persentDistance = (persentDistance<= 0.0f) ? 0.0f  : persentDistance;
		Vector3 newPosition = Vector3.Lerp(startSquare,finalSquare,persentDistance);
		// Moves the helper onto the start–final segment at that fraction, so the next call
		// measures from there.
		helper.position = newPosition;
		return newPosition.y;
    } 
	
	private void ZoomToCharacter(){
		originalPosition = transform.position;
		lapse = 0;
		currentState = TournamentCameraState.CenterOnCharacter;
	}
}
