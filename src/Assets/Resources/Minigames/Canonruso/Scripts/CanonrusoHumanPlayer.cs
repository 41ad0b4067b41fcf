/*
 * Turns a player's A button press into a fuse selection attempt at that player's current cursor
 * position, using the remote control taken from CanonrusoGame.current.
 */
using UnityEngine;

public class CanonrusoHumanPlayer : MonoBehaviour
{
	public int 						playerIndex 	= 0;
	
	CanonrusoPlayer					player;
	CommonRemoteControl				remoteControl;
	
	public bool	canMove = false;

	// Use this for initialization
	void Start ()
	{
		player 			= GetComponent("CanonrusoPlayer") as CanonrusoPlayer;
		remoteControl 	= CanonrusoGame.current.remoteControl;
	}


	void Update()
	{
		if (remoteControl == null)
			return;
			
		// Input is ignored on paused frames and when canMove is false.
		if (Time.deltaTime <= 0 || !canMove)
			return;
		
		if (remoteControl.GetButtonDown(playerIndex, WiiButton.A))
		{
			Vector2 currentPosition = remoteControl.GetCurrentPosition(playerIndex);
			player.AttemptSelectFuse(currentPosition);
		}
	}
	

}
