/*
 * Drives one player from that player's Wii controller, reading channel playerNumber minus one.
 * Update builds a move direction from the nunchuk stick or the remote's pad and turns the A or Two
 * button into jumps. A shake past a threshold becomes a spank while a pig is held, otherwise a
 * hit. FixedUpdate hands the direction to the MoveController and marks it Running above the
 * movement threshold. Messages set whether a pig is held, trigger rumble, or stop input at game
 * over.
 */
using UnityEngine;

[RequireComponent(typeof(PorquizaPlayerActions))]
[RequireComponent(typeof(MoveController))]
public class PorquizaHumanInput : MonoBehaviour
{
	public bool hasPig = false;
	
	public float movementTreshold = 0.5f;
	public float hitTreshold = 2.5f;
	public float spankTreshold = 2.5f;
	
	private MoveController controller;
	private PorquizaPlayerActions playerActions;
	private Vector3 movementDirection;
	
	private bool gameOver = false;
	
	private WiiRemote remote;
	
	private int playerNumber;
	
	void
	Start () 
	{
		controller = (MoveController)gameObject.GetComponent(typeof(MoveController));
		playerActions = (PorquizaPlayerActions)gameObject.GetComponent(typeof(PorquizaPlayerActions));

		playerNumber = playerActions.playerNumber;
		
		controller.targetMode = TargetMode.TargetDirection;
	}
	
	void 
	Update () 
	{
		// Input is ignored after game over and while time is paused.
		if(gameOver || Time.timeScale == 0)
		{
			return;
		}
		
		remote = WiiInput.GetControllerState((uint)(playerNumber-1));
		
		//Move with the nunchuk's stick, or with the pad of the remote held sideways
		movementDirection = Vector3.zero;
		if(remote.deviceType == WiiDevType.Nunchuk)
		{
			movementDirection.x = remote.nunchuk.stick.x;
			movementDirection.z = remote.nunchuk.stick.y;
		}
		else
		{
			// With the remote sideways, Up and Down drive x and Left and Right drive z; Up wins
			// over Down and Left over Right when both are held.
			movementDirection.x = remote.GetButton(WiiButton.Up) ? -1.0f : (remote.GetButton(WiiButton.Down) ? 1.0f : 0.0f);
			movementDirection.z = remote.GetButton(WiiButton.Left) ? -1.0f : (remote.GetButton(WiiButton.Right) ? 1.0f : 0.0f);
		}
		
		if(remote.GetButtonDown(WiiButton.A) || remote.GetButtonDown(WiiButton.Two))
		{
			playerActions.DoJump();
		}
		
		//A shake hits, or spanks the pig in the arms
		if(hasPig && remote.acceleration.magnitude > spankTreshold)
		{
			playerActions.DoSpank();
		}
		else if(!hasPig && remote.acceleration.magnitude > hitTreshold)
		{
			playerActions.DoHit();
		}
	}
	
	void 
	FixedUpdate () 
	{
		// Game over forces Idle even though the last direction is still passed on.
		if(movementDirection.magnitude > movementTreshold && !gameOver)
		{
			controller.currentMovementType = MovementType.Running;
		}
		else
		{
			controller.currentMovementType = MovementType.Idle;
		}
		
		controller.targetDirection = movementDirection;
	}
	
	void OnPigCaught ()
	{
		hasPig = true;
	}
	
	void OnPigLost ()
	{
		hasPig = false;
	}
	
	void OnPigFeedback ()
	{
		DoWiimoteRumble();
	}

	void 
	OnGameOver ()
	{
		gameOver = true;
	}

	void
	DoWiimoteRumble ()
	{
		CommonRemoteControl commonRemote = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		// Rumbles this player's remote for 0.1.
		commonRemote.DoWiimoteRumble(playerNumber-1, 0.1f);
	}
}
