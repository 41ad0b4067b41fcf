using UnityEngine;

[RequireComponent(typeof(PorquizaPlayerActions))]
[RequireComponent(typeof(MoveController))]
public class PorquizaHumanInput : MonoBehaviour
{
	public bool hasPig = false;
	
	public float movementTreshold;
	public float hitTreshold;
	public float spankTreshold;
	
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
	FixedUpdate () 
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
		commonRemote.DoWiimoteRumble(playerNumber-1, 0.1f);
	}
}
