/*
 * Drives a CPU player toward points through PorquizaIAState states. Update moves it between
 * chasing a free pig, returning to its pen, and stealing from an opponent carrying a pig.
 * FindTarget picks the next goal when idle. OnPigCaught and OnPigLost force the Return and Idle
 * states, and action messages gate Update through canMove.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Porquiza/PorquizaCPUInput")]
public class PorquizaCPUInput: MonoBehaviour
{
	/****************    internal:   ****************/
	
	public float penSafeDistance = 2.5f;
	/// <summary>
	/// These distances are checked against Vector3.Distance to decide when to jump at a pig, jump
	/// into the pen, or hit a carrier.
	/// </summary>
	public float catchSafeDistance = 1.1f;
	public float pushSafeDistance = 1.1f;
	/// <summary>
	/// Spanking starts once the pig's anger is within this margin of its maximum.
	/// </summary>
	public float angerFactor = 1.5f;
	
	public int playerNumber;
 	private GameObject[] pigsObjects, playerObjects;
	private Vector3 playerPen;
 	private Transform targetPosition;
	private PorquizaPlayerActions thisPlayer;
	private PorquizaPigController thisPig;
	private PorquizaPlayerActions thatPlayer;
	private MoveController moveController;
	/// <summary>
	/// Starts false, so Update does nothing until the first OnActionComplete message arrives.
	/// </summary>
	private bool canMove = false;
	private bool hasPig = false;
	private bool gameOver = false;
	
	
	

	
	PorquizaIAState stateIA = PorquizaIAState.Idle;
	
 
	void Start()
	{
		playerNumber = ((PorquizaPlayerActions)GetComponent(typeof(PorquizaPlayerActions))).playerNumber;
		thisPlayer = (PorquizaPlayerActions)GetComponent(typeof(PorquizaPlayerActions));
		playerPen = ((Transform)GameObject.Find("Player"+playerNumber+"Pen").GetComponent(typeof(Transform))).position;
		
		moveController = GetComponent(typeof(MoveController)) as MoveController;
		moveController.targetMode = TargetMode.TargetPoint;
		
		playerObjects = GameObject.FindGameObjectsWithTag("Player");
		// Both lists are captured once here, so objects created later are never considered as
		// targets.
		pigsObjects = GameObject.FindGameObjectsWithTag("Target");
	}
	
	void Update()
	{
		if (!canMove || gameOver) return;
		
		switch (stateIA) {
		// Catching follows a jump at a pig. The next frame heads for the pen if the catch worked,
		// otherwise the chase resumes.
		case PorquizaIAState.Catching:
			
			if (hasPig) 
			{
				stateIA = PorquizaIAState.Return;
				moveController.targetPoint = playerPen;
			}
			else
			{
				stateIA = PorquizaIAState.Chassing;
			}
			
			break;
		case PorquizaIAState.Chassing:
			
			// The target point is refreshed every frame so a moving pig is followed.
			moveController.targetPoint = targetPosition.position;

			if ( thisPig.IsCaught() ) 
			{
				stateIA = PorquizaIAState.Idle;
			}
			else if ( Vector3.Distance(targetPosition.position,transform.position)<catchSafeDistance )
			{
				thisPlayer.DoJump();
				stateIA = PorquizaIAState.Catching;
			}
			
			break;
			
		// Hitting follows a hit on a carrier. If this player now carries a pig it goes to
		// Stealling, if no pig is known it goes idle, otherwise it chases the pig that was knocked
		// loose.
		case PorquizaIAState.Hitting:

			if ( thisPlayer.IsCarringPig() ) 
			{
				stateIA = PorquizaIAState.Stealling;
			}
			else if (thisPig == null)
			{
				stateIA = PorquizaIAState.Idle;
			}
			else 
			{
				targetPosition = thisPig.transform;
				stateIA = PorquizaIAState.Chassing;
			}
			
			break;
			
		case PorquizaIAState.Idle:
			FindTarget();
			break;
			
		// Jumping and Spanking have no logic here; Return reaches Spanking only through the
		// message handlers.
		case PorquizaIAState.Jumping:
			break;
			
		case PorquizaIAState.Return:
			// Example: maxAnger 10 and angerFactor 1.5 spank once anger reaches 8.5. This check
			// comes before the pen check, so an angry pig is calmed before scoring.
			if (thisPig.anger >= thisPig.maxAnger - angerFactor ) 
			{
				thisPlayer.DoSpank();
			}
			else if ( Vector3.Distance(playerPen,transform.position)<penSafeDistance )
			{
				thisPlayer.DoJump();
				stateIA = PorquizaIAState.Idle;
			}
			
			break;
			
		case PorquizaIAState.Spanking:
			break;
			
		case PorquizaIAState.Stealling:

			moveController.targetPoint = targetPosition.position;
			
			// Stealing gives up when the opponent no longer carries a pig, otherwise it hits
			// within pushSafeDistance.
			if ( !thatPlayer.IsCarringPig() ) 
			{
				stateIA = PorquizaIAState.Idle;
			}
			else if ( Vector3.Distance(targetPosition.position,transform.position)<pushSafeDistance )
			{
				thisPlayer.DoHit();
				stateIA = PorquizaIAState.Hitting;
			}			
			break;
		}
	}
	
	void OnActionComplete()
	{
		canMove = true;
	}
	
	void OnActionStart()
	{
		canMove = false;
	}
	
	void OnPigCaught()
	{
		hasPig = true;
		// A catch from any state switches straight to heading for the pen.
		stateIA = PorquizaIAState.Return;
	}
	
	void OnPigLost()
	{
		hasPig = false;		
		stateIA = PorquizaIAState.Idle;
	}
	
	void OnGameOver()
	{
		gameOver = true;
	}
			
	/// <summary>
	/// Running is set first and undone at the end if nothing is found. The first free pig in list
	/// order wins. Failing that, the first other player carrying a pig is chosen, and its pig is
	/// kept in thisPig.
	/// </summary>
	void FindTarget()
	{
		moveController.currentMovementType = MovementType.Running;
		
		foreach( GameObject o in pigsObjects )
		{
			thisPig = o.GetComponent(typeof(PorquizaPigController)) as PorquizaPigController;
			
			if (!thisPig.IsCaught() && !thisPig.IsInPen()) 
			{
				targetPosition = o.transform;
				stateIA = PorquizaIAState.Chassing;
				
				return;
			}
		}
		
		thisPig = null;
		
		foreach( GameObject o in playerObjects )
		{
			// Players are told apart from this one by GameObject name, not by reference.
			if (o.name != name)
			{
				thatPlayer = o.GetComponent(typeof(PorquizaPlayerActions)) as PorquizaPlayerActions;
				
				if ( thatPlayer.IsCarringPig() )
				{
					targetPosition = o.transform;
					thisPig = thatPlayer.GetCurrentPig();
					stateIA = PorquizaIAState.Stealling;
					
					return;
				}
			}
		}
		
		thatPlayer = null;
		
		moveController.currentMovementType = MovementType.Idle;
	}
}
