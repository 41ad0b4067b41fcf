using UnityEngine;

[RequireComponent (typeof (PinataPlayerActions))]
public class PinataHumanInput : MonoBehaviour
{
	public float movementTreshold = 0.05f;
	public float hitTreshold = 1.5f;

	int playerNumber;	// 0 to 3
	PinataPlayerActions playerActions;
	
	// Only for volante line control
	Vector3 movementDirection = new Vector3();
	
	bool gameOver = false;
	
	WiiRemote remote;
	
	void Start ()
	{
		playerActions = gameObject.GetComponent(typeof(PinataPlayerActions)) as PinataPlayerActions;
		playerNumber = playerActions.playerNumber;
		
		if(playerNumber > 0)
			WiiInput.GetControllerState((uint)playerNumber-1);
	}
	
	void FixedUpdate ()
	{
		if(movementDirection.magnitude > movementTreshold && !gameOver)
			playerActions.DoWalk(movementDirection);
		else
			playerActions.DoWait();
	}
	
	void OnGameOver()
	{
		gameOver = true;
	}
}	// PinataHumanInput
