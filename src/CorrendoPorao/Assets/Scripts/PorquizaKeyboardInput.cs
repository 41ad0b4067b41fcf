/*
 * Drives one player from the keyboard for testing without a Wii controller. Update sets the
 * direction from WASD, jumps on H, and on J spanks when a pig is held or hits otherwise.
 * FixedUpdate passes the direction to the MoveController as Running or Idle. Pig and game-over
 * messages work as in the Wii input.
 */
using UnityEngine;

[RequireComponent(typeof(PorquizaPlayerActions))]
[RequireComponent(typeof(MoveController))]
public class PorquizaKeyboardInput : MonoBehaviour
{
	public bool hasPig = false;
	
	/// <summary>
	/// No default is set here, so it is 0 unless set in the Inspector, and then any pressed key
	/// counts as running.
	/// </summary>
	public float movementTreshold;
	public float hitTreshold;
	public float spankTreshold;
	
	private MoveController controller;
	private PorquizaPlayerActions playerActions;
	private Vector3 movementDirection;
	
	private bool gameOver = false;
	
	private WiiRemote remote;
	
	void
	Start () 
	{
		controller = (MoveController)gameObject.GetComponent(typeof(MoveController));
		playerActions = (PorquizaPlayerActions)gameObject.GetComponent(typeof(PorquizaPlayerActions));
		
		controller.targetMode = TargetMode.TargetDirection;
	}
	
	void 
	Update () 
	{
		if(gameOver)
		{
			return;
		}
		
		movementDirection = Vector3.zero;
		
		if (Input.GetKey(KeyCode.A)) 
		{
			movementDirection.x = -1.0f;
		}
		// D is checked after A, so D wins when both are held; likewise W wins over S.
		if (Input.GetKey(KeyCode.D)) 
		{
			movementDirection.x = 1.0f;
		}
		if (Input.GetKey(KeyCode.S)) 
		{
			movementDirection.z = -1.0f;
		}
		if (Input.GetKey(KeyCode.W))
		{
			movementDirection.z = 1.0f;
		}
		if(Input.GetKeyDown(KeyCode.H))
		{
			playerActions.DoJump();
		}
		if(Input.GetKeyDown(KeyCode.J))
		{
			if(hasPig)
			{
				playerActions.DoSpank();
			}
			else
			{
				playerActions.DoHit();
			}
		}
	}
	
	void FixedUpdate () 
	{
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

	void OnGameOver ()
	{
		gameOver = true;
	}
}
