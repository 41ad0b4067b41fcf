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
	
	void SearchForCapsule() {
		serchngcapsl = true;
		movngcursor = false;
		didRay = false;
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
