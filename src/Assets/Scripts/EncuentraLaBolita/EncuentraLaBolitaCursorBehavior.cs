using UnityEngine;

/// <summary>
/// Per-player cursor: on A or B during pick time, it raycasts from the cursor and claims the
/// capsule hit, giving back the one picked before.
/// </summary>
public class EncuentraLaBolitaCursorBehavior : MonoBehaviour {
	// The players number of this script associated to a cursor
	public int playerNumber = 1;
	
	//The color that will be use if player select this candy
	public Material myColor;
	
	// If the player already pick an capsule
	public bool alreadyPick;
	
	// Reference to the capsules prefabs to store their orginal colors
	EncuentraLaBolitaCapsuleBehavior[] capsules = new EncuentraLaBolitaCapsuleBehavior[5];
	
	// Position of the cursor
	Vector2 cursorPos;
	
	// Store the hit spot when casting a ray
	RaycastHit hitInfo;
	
	// Reference to the gamestate to access some variables faster
	EncuentraLaBolitaGameState ELBGameState;
	
	// Store the wiimote primarly to check if the player has push the a button
	WiiRemote playerWiimote;
	
	// We use this variables to store the score of the actual selection
	// This individual script will send that score to the gamestate
	int points;
	
	// Reference to the object where a raycast hit :)
	GameObject hittedObject;
	
	// Store the last object hit by a raycast for one player
	public GameObject lastHittedObject;
	
	// Variable to store momentary score of the player to send it when a selection is valid
	int playerTempScore;
	
	public bool doingRaycast, selectingCapsule;
	
	void Awake()
	{
		// Search the capsules in order to have a reference
		capsules = FindObjectsOfType(typeof(EncuentraLaBolitaCapsuleBehavior)) as EncuentraLaBolitaCapsuleBehavior[];
		ELBGameState = (EncuentraLaBolitaGameState)GameObject.Find("EncuentraLaBolitaGameState").GetComponent(typeof(EncuentraLaBolitaGameState));
	}
	
	void Update()
	{
		if(Time.timeScale == 0)
			return;
			
		// Set the correct wiimote and cursor position
		playerWiimote = WiiInput.GetControllerState((uint)playerNumber-1);
		// playerNumber is 1-based while controllers and cursors are 0-based, so player 1 reads
		// controller 0.
		cursorPos = ELBGameState.commonRC.GetCursorPosition(playerNumber-1);
		
		if(playerWiimote.GetButtonDown(WiiButton.kButtonA) || playerWiimote.GetButtonDown(WiiButton.kButtonB))
		{
			if(ELBGameState.timeToPick)
			{
				DoRayCast();
			}
		}
		
		UpdateScore();
	}
	
	public void DoRayCast()
	{
		doingRaycast = true;
		// Create a Ray from camera to cursor
		Ray ray = Camera.main.ScreenPointToRay(new Vector3(cursorPos.x, Screen.height-cursorPos.y, 0));
		
		// If something is hitted then try to select it as a capsule
		if(Physics.Raycast(ray,out hitInfo, 100))
		{
			hittedObject = hitInfo.collider.gameObject;
			doingRaycast = false;
			
			// Call to select a capsule
			SelectCapsule();
		}
		doingRaycast = false;
	}
	
	public void SelectCapsule()
	{
		EncuentraLaBolitaCapsuleBehavior capsule = (EncuentraLaBolitaCapsuleBehavior)hittedObject.GetComponent(typeof(EncuentraLaBolitaCapsuleBehavior));
		
		// Only objects tagged Target are claimed, and only while the roulette is not opening
		// capsules and the capsule is not already used.
		if(hittedObject.transform.tag == "Target" && !ELBGameState.ELBRoulette.openCapsules && !capsule.alreadyUsed)
		{
			selectingCapsule = true;
			
			// We get the points of the current capsule and store it to
			// send it to the gamestate to add to the total score of the player
			points = capsule.myCandies;
			
			// Some special dirty changes to avoid errors and make possible to change selection
			capsule.alreadyUsed = true;
			
			if(capsule.ownerPlayer == 0)
			{
				
				capsule.ownerPlayer = playerNumber;
				alreadyPick = true;
				
				// Change the last candy color into the original and update the owner
				if(lastHittedObject != null)
				{
					lastHittedObject.renderer.material = capsules[0].originalColor;
					
					EncuentraLaBolitaCapsuleBehavior lastCapsu = (EncuentraLaBolitaCapsuleBehavior)lastHittedObject.GetComponent(typeof(EncuentraLaBolitaCapsuleBehavior));
					lastCapsu.myCap.transform.renderer.material = capsules[0].originalColor;
					lastCapsu.ownerPlayer = 0;
					lastCapsu.alreadyUsed = false;
					
					ELBGameState.numOfCapsulesSelected--;
				}
				
				// Change color of the actual candy
				playerTempScore = points;
				// SetScore replaces the pending points, so after a changed selection only the
				// newest capsule's candies count.
				ELBGameState.SetScore(playerNumber,playerTempScore);
				hittedObject.renderer.material = myColor;
				capsule.myCap.transform.renderer.material = myColor;
				lastHittedObject = hittedObject;
				
				ELBGameState.numOfCapsulesSelected++;
			}
			selectingCapsule = false;
		}
	}
	
	/// <summary>
	/// Pushes the running total to HUD slot playerNumber-1 every frame; player numbers outside 1..4
	/// update nothing.
	/// </summary>
	public void UpdateScore()
	{
		switch(playerNumber)
		{
		case 1:
			ELBGameState.commonHUD.DoUpdateScore(playerNumber-1, ELBGameState.player1CurrentScore);
			break;
		case 2:
			ELBGameState.commonHUD.DoUpdateScore(playerNumber-1, ELBGameState.player2CurrentScore);
			break;
		case 3:
			ELBGameState.commonHUD.DoUpdateScore(playerNumber-1, ELBGameState.player3CurrentScore);
			break;
		case 4:
			ELBGameState.commonHUD.DoUpdateScore(playerNumber-1, ELBGameState.player4CurrentScore);
			break;
		}
	}
	
	/// <summary>
	/// Forgetting lastHittedObject keeps the next pick from reverting the capsule picked before.
	/// </summary>
	public void ClearPick()
	{
		alreadyPick = false;
		lastHittedObject = null;
	}
}
