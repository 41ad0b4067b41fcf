/*
 * Drives a computer-controlled cursor in the capsule game. While it is time to pick and this
 * cursor has not picked, it moves the cursor position in CommonRemoteControl toward a random
 * capsule's screen point, then selects it with the cursor's DoRayCast. If the capsule is already
 * used or the select does not pick, another capsule is drawn. The public bools show the current
 * phase.
 */
using UnityEngine;

public class EncuentraLaBolitaAI : MonoBehaviour {
	
	#region Instance fields and properties
	
	EncuentraLaBolitaCursorBehavior ELBCursorBehavior;
	
	EncuentraLaBolitaCapsuleBehavior ELBCapsuleBehavior;
	
	EncuentraLaBolitaGameState ELBGameState;
	
	CommonRemoteControl commonRC;
	
	Vector2 currentPos;
	
	Vector2 moveDirection;
	
	float newXPos;
	
	float newYPos;
	
	string capsuleName;
	
	public bool didRay, timetpick, alrusd, alrpickd, movngcursor, serchngcapsl, flagSelected;
	
	public float detectionDistance=20f;
	
	float moveSpeed=3f;
	
	#endregion
	
	
	#region Instance methods
	
	// Use this for initialization
	void Awake() {
		commonRC = (CommonRemoteControl)GameObject.Find("CommonRemoteControl").GetComponent(typeof(CommonRemoteControl));
		ELBCursorBehavior = (EncuentraLaBolitaCursorBehavior)this.gameObject.GetComponent(typeof(EncuentraLaBolitaCursorBehavior));
		ELBGameState = (EncuentraLaBolitaGameState)GameObject.Find("EncuentraLaBolitaGameState").GetComponent(typeof(EncuentraLaBolitaGameState));
		SearchForCapsule();
	}
	
	// While it is time to pick, move the cursor to the capsule and select it; look for another one if it is taken
	void Update() {
		if(Time.timeScale == 0) { return; }
		// playerNumber starts at 1, the remote control's index at 0.
		int player = ELBCursorBehavior.playerNumber - 1;
		// A new capsule is drawn each time timeToPick turns on.
		if(ELBGameState.timeToPick && !timetpick) {
			SearchForCapsule();
		}
		timetpick = ELBGameState.timeToPick;
		alrpickd = ELBCursorBehavior.alreadyPick;
		if(!timetpick || alrpickd) {
			flagSelected = false;
			return;
		}
		alrusd = ELBCapsuleBehavior.alreadyUsed;
		if(alrusd) {
			SearchForCapsule();
			return;
		}
		// The cursor rests on the capsule since the last frame: select it
		if(flagSelected) {
			flagSelected = false;
			ELBCursorBehavior.DoRayCast();
			didRay = true;
			if(!ELBCursorBehavior.alreadyPick) {
				SearchForCapsule();
			}
			return;
		}
		serchngcapsl = false;
		movngcursor = true;
		// The capsule's screen point, in the cursor's coordinates (y from the top)
		newXPos = ELBCapsuleBehavior.current2DPos.x;
		newYPos = Screen.height - ELBCapsuleBehavior.current2DPos.y;
		currentPos = commonRC.GetCurrentPosition(player);
		moveDirection = new Vector2(newXPos, newYPos) - currentPos;
		// Moves moveSpeed pixels per frame, not scaled by frame time. From 300 pixels away it
		// takes about 94 frames before snapping within 20.
		if(moveDirection.magnitude > detectionDistance) {
			currentPos += moveDirection.normalized * moveSpeed;
		}
		else {
			currentPos = new Vector2(newXPos, newYPos);
			movngcursor = false;
			flagSelected = true;
		}
		commonRC.SetCurrentPosition(player, currentPos);
	}
	
	void SearchForCapsule() {
		serchngcapsl = true;
		movngcursor = false;
		didRay = false;
		// Range with int bounds excludes the top, giving 1 to 5, one per capsule object. The same
		// capsule may be drawn again.
		int  whichCapsule = UnityEngine.Random.Range(1, 6);
		switch(whichCapsule) {
		case(1):
			capsuleName ="Object02";
			break;
		case(2):
			capsuleName ="Object03";
			break;
		case(3):
			capsuleName = "Object04";
			break;
		case(4):
			capsuleName = "Object05";
			break;
		case(5):
			capsuleName = "Object01";
			break;
		}
		ELBCapsuleBehavior = (EncuentraLaBolitaCapsuleBehavior)GameObject.Find(capsuleName).GetComponent(typeof(EncuentraLaBolitaCapsuleBehavior));
	}
	
	void ClearPick() {
		ELBCursorBehavior.ClearPick();
	}


	#endregion
}
