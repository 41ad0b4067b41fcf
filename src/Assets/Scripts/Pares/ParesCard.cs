using UnityEngine;

[AddComponentMenu("Scripts/Pares/ParesCard")]
public class ParesCard : MonoBehaviour {
	
	public byte cardValue;
	
	public CardState thisState = CardState.Turned;
	//	New state after rotation
	public CardState newState;
	
	public float turningTime;
	
	private ParesPlayer currentPlayer;
	
	private float timeLapse;
		
	// Use this for initialization
	void Start () {
		thisState = CardState.Turned;
		turningTime = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
		switch (thisState){
		//	Cards animation logic
		case CardState.Turning:
			
			//	Update rotation
			if (timeLapse < turningTime) {
				// Rotates 180 degrees over turningTime, so 1 s gives 180 degrees per second. The
				// check comes before the step, so the last frame can overshoot.
				transform.Rotate(new Vector3(0.0f, 0.0f, (180 * Time.deltaTime) / turningTime));
				timeLapse += Time.deltaTime;
				
			} else {
				//	Update card state when done
				thisState = newState;
				
				//	Enable the player again
				if(newState == CardState.Turned) {
					// Only a player-started turn re-enables the player. InitialTurn ends FaceDown
					// and sets no player.
					currentPlayer.isActive = true;
				}
				
				timeLapse = 0;
			}
			
			break;
		}
	}
	
	public bool TurnCard(ParesPlayer thisPlayer) {
		// Only face-down cards turn; any other state returns false.
		if (thisState == CardState.FaceDown) {
			//	Temporarily disable player's ability to turn more cards
			currentPlayer = thisPlayer;
			currentPlayer.isActive = false;
			
			turningTime = currentPlayer.turnTime;
			
			//	Set states
			thisState = CardState.Turning;
			newState = CardState.Turned;
			
			return true;
		}
		return false;
	}
	
	//	Animate when the round starts
	private void InitialTurn() {
		//	Set states
		thisState = CardState.Turning;
		// Reached by BroadcastMessage, so it keeps this exact name.
		newState = CardState.FaceDown;
	}
	
}
