using UnityEngine;

[RequireComponent(typeof(FruitsPlayer))]
[AddComponentMenu ("Scripts/Fruits/FruitsHumanPlayer")]
public class FruitsHumanPlayer : MonoBehaviour
{
	// Main variables
	private FruitsPlayer	player;
	/// <summary>
	/// The controller index is playerNumber - 1, so player 1 reads controller 0.
	/// </summary>
	private int				playerNumber;
	private	WiiRemote		remote;
	
	// variable for the limit of the game
	private	float		edgeRight;
	private	float		edgeLeft;
	
	// direction
	private int			direction;
	
	// this is the direction got by the Wii remote
	private int			directionRight;
	private int			directionLeft;
	private int			directionNothing;
	
	// this is the moving speed
	private	float 		acceleration;
	/// <summary>
	/// The velocity keeps its last value whenever acceleration lands exactly on a threshold, since
	/// no branch in SetVelocity matches that case.
	/// </summary>
	private	float		velocity = 1;
	private	float		minVelocity = 0.7f;
	private	float		maxVelocity = 2.3f;
	private	float		normalVelocity = 1;
	
	// treshold
	private	float		minMovementDetection = 0.3f;
	private	float		midMovementDetection = 0.5f;
	private	float		maxMovementDetection = 0.7f;
	
	void	Start ()
	{
		// function to initialize and control the human player
		
		player = GetComponent(typeof(FruitsPlayer)) as FruitsPlayer;
		
		// get the directions
		directionNothing = player.directionNothing;
		directionRight = player.directionRight;
		directionLeft = player.directionLeft;
		
		// store the player number
		playerNumber = player.playerNumber;
		
		// control both sides
		edgeRight = 6.2f;
		// These are world x limits. A player at or beyond an edge can still turn back, but cannot
		// keep moving outward.
		edgeLeft = -1.5f;
	}

	void	Update ()
	{
		// start reading the remote if the game is running
		if (player.manager.state == FruitsManager.State.Running)
		{
			// get the control at this instant
			remote = WiiInput.GetControllerState((uint)(playerNumber-1));
			
			// get the force of movement from x
			acceleration = remote.acceleration.z;
			
			// compare the direction
			// if the control of the player bigger than the threshold
			// than start to move, otherwise stop him
			if (acceleration < minMovementDetection && acceleration > -minMovementDetection)
				direction = directionNothing;
			else
			{
				// the direction is right or left, the velocity is associated with this
				// the force inprinted on wii remote
				// a new direction is taken only while it's not in the limit
				if (acceleration > minMovementDetection && transform.position.x > edgeLeft)
					direction = directionLeft;
				else if (acceleration < -minMovementDetection && transform.position.x < edgeRight)
					direction = directionRight;
			}
			
			// set the velocity treshold for each find of movement 
			SetVelocity(direction);
			
			// if it is in the limit than put the direction to nothing
			if (transform.position.x >= edgeRight && direction == directionRight)
				direction = directionNothing;
			// The edge check runs after SetVelocity, so the velocity is still set for a direction
			// that then becomes nothing.
			if (transform.position.x <= edgeLeft && direction == directionLeft)
				direction = directionNothing;
			
			// send the information to the player for movement him
			player.MoveTo(direction, velocity);
		}
	} // FruitsHumanPlayer.Update ()
	
	void	SetVelocity ( int direction )
	{
		// This function set the velocity
		
		if (direction == directionRight)
		{			
			// For right, z sits between -0.3 and -0.5 for 0.7, between -0.5 and -0.7 for 1, and
			// below -0.7 for 2.3.
			if (acceleration > -midMovementDetection)
				velocity = minVelocity;
			else if (acceleration < -midMovementDetection && acceleration > -maxMovementDetection)
				velocity = normalVelocity;
			else if (acceleration < -maxMovementDetection)
				velocity = maxVelocity;
		}
		else
		{
			// This branch also covers the nothing direction, where the velocity has no effect
			// because MoveTo multiplies by 0.
			if (acceleration < midMovementDetection)
				velocity = minVelocity;
			else if (acceleration > midMovementDetection && acceleration < maxMovementDetection)
				velocity = normalVelocity;
			else if (acceleration > maxMovementDetection)
				velocity = maxVelocity;
		}
	}
}
