/*
 * Reads the Wii remote of the player whose playerNumber is above zero. The D-pad becomes a walk
 * direction on the X/Z plane, and any acceleration above hitTreshold becomes a hit. Update stores
 * the direction and FixedUpdate passes it to PinataPlayerActions as a walk or a wait. OnGameOver
 * stops input reading and walking.
 */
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
			remote = WiiInput.GetControllerState((uint)playerNumber-1);
	}
	
	void Update ()
	{
		if(gameOver || Time.timeScale == 0 || playerNumber <= 0)
			return;
		
		// Remote held sideways: the D-pad walks, a swing hits
		remote = WiiInput.GetControllerState((uint)playerNumber-1);
		movementDirection = Vector3.zero;
		// Later checks overwrite earlier ones: holding Left and Right together gives x = 1, and Up
		// maps to -z.
		if(remote.GetButton(WiiButton.Left))
			movementDirection.x = -1;
		if(remote.GetButton(WiiButton.Right))
			movementDirection.x = 1;
		if(remote.GetButton(WiiButton.Up))
			movementDirection.z = -1;
		if(remote.GetButton(WiiButton.Down))
			movementDirection.z = 1;
		
		if(remote.acceleration.magnitude > hitTreshold)
			playerActions.DoHit();
	}
	
	void FixedUpdate ()
	{
		// A zero direction (magnitude 0, below 0.05) or game over falls through to DoWait.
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
