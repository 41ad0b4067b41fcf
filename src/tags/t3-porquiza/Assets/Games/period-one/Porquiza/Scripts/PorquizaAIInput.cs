/*
 * Controls a computer player with a small state machine. Update chooses and re-chooses a target
 * Transform, and FixedUpdate steers the MoveController straight at that target, or idles it when
 * the target is null. In seek, the AI picks at random among free pigs and the other players.
 * Approach gives up after a random hold time, and carrying a pig forces the score state, which
 * heads for this player's own pen. Messages from actions and game flow set canMove, hasPig and
 * gameOver, which gate both updates.
 */
using UnityEngine;
using System.Collections;

public class PorquizaAIInput : MonoBehaviour {
	
	/************ editor properties *************************/
	
	public float[] launchWaitRange = { 0.1f, 1.9f };
	/// <summary>
	/// Each two-element range is read as [min, max] by Random.Range, in seconds.
	/// </summary>
	public float[] approachHoldRange = { 0.5f, 1.2f };
	public float[] waitRange = { 1.5f, 2.5f };
	public float minTargetDistance = 1f;
	/// <summary>
	/// Percent chance, out of 100, of pausing instead of chasing players when no free pig is left.
	/// </summary>
	public int waitChance = 30;
	public float penSafeDistance = 2.5f;
	
	
	/************ private properties *************************/
	
	// configuration
	private Transform pigHolder, playerHolder;
	private MoveController moveController;
	private PorquizaPlayerActions playerActions;
	private PorquizaGamestate gameState;
	private Transform playerPen;
	
	// aux state
	private bool canMove = true, gameOver = false, hasPig = false;
	
	// control state
	private enum AIState
	{
		idle, seek, approach, score, wait
	}
	private AIState currentState = AIState.seek;

	// target
	public Transform target;
	
	// special states
	private float approachHoldTime, approachHoldStart;
	private float waitTime, waitStart;
	
	// player number
	private int playerNumber;
	
	
	
	/************ unity events ***************************/

	// Use this for initialization
	void Start ()
	{
		// setting configs
		pigHolder = GameObject.Find ("/Pigs").transform;
		playerHolder = GameObject.Find ("/Players").transform;
		moveController = (MoveController) gameObject.GetComponent(typeof(MoveController));
		gameState = (PorquizaGamestate) GameObject.Find ("/GameState").GetComponent(typeof(PorquizaGamestate));
		
		// player number
		playerActions = (PorquizaPlayerActions) gameObject.GetComponent(typeof(PorquizaPlayerActions));
		// The player number also names this player's pen: player 2 looks up "/Player2Pen" by
		// absolute path.
		playerNumber = playerActions.playerNumber;
			
		// player pen
		playerPen = GameObject.Find ("/Player" + playerNumber + "Pen").transform;
		
		// orientation speed
		moveController.targetMode = TargetMode.TargetDirection;
		// Direction mode is used because FixedUpdate hands over a normalized heading rather than a
		// point.
		moveController.turnTopSpeed = 800;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!canMove || gameOver) return;
		
		// special state
		if (hasPig) {
			// Carrying a pig overrides whatever state was running, so the pen stays the target
			// until OnPigLost clears hasPig.
			target = playerPen;
			currentState = AIState.score;
		}
		
		switch (currentState) {
		case AIState.idle:
			target = null;
			break;
		case AIState.seek:
			// make a list of pig candidates
			SortedList l = new SortedList();
			// Keys are the running count, so the list keeps insertion order and indexes run from 0
			// to Count-1. Pigs that are caught or already penned are skipped.
			for (short i = 0; i < pigHolder.childCount; i++) {
				PorquizaPigController pig = (PorquizaPigController) (pigHolder.GetChild(i).GetComponent(typeof(PorquizaPigController)));
				// Example: two free pigs and three players, one of them this one, give keys 0–1
				// for pigs and 2–3 for opponents, and the integer Random.Range(0, 4) later picks
				// one of those four.
				if (!pig.IsCaught() && !pig.IsInPen())
					l.Add(l.Count, pigHolder.GetChild(i));
			}
			
			// randomize wait time
			if (l.Count == 0 && Random.Range(0, 100) < waitChance) {
				// This runs only when no pig is free. With waitChance 30, a roll of 0–29 pauses;
				// any other roll goes on to target other players.
				waitTime = Random.Range(waitRange[0], waitRange[1]);
				waitStart = Time.time;
				currentState = AIState.wait;
				return;
			}
			
			// make a list of player candidates
			for (short i = 0; i < playerHolder.childCount; i++)
				if (playerHolder.GetChild(i).transform != transform)
					l.Add(l.Count, playerHolder.GetChild(i));
			
			// select a random candidate
			target = l.GetByIndex(Random.Range(0, l.Count)) as Transform;
			
			// launch approach timer
			currentState = AIState.approach;
			// The hold timer starts now. Approach falls back to seek once it runs out, even if the
			// target was never reached.
			approachHoldTime = Random.Range(approachHoldRange[0], approachHoldRange[1]);
			approachHoldStart = Time.time;
			break;
		case AIState.approach:

			// pick another target if exists no target
			if (!target) {
				// A destroyed or cleared target sends the AI straight back to picking a new one.
				currentState = AIState.seek;
				return;
			}
			
			// if arrived at destination and target exists, jump
			if (Vector3.Distance(target.position, transform.position) < minTargetDistance) {
				// A jump is tried first when a pig is reported in reach, otherwise a hit when a
				// player is. Either way a new target is chosen on the next frame.
				if (playerActions.GetPigTarget()) playerActions.DoJump();
				else if (playerActions.GetPlayerTarget()) playerActions.DoHit();
				currentState = AIState.seek;
			}
			
			// take too long? recalculate target
			if (Time.time - approachHoldStart > approachHoldTime) {
				// This runs after the arrival check, so both can set seek in the same frame
				// without conflict.
				currentState = AIState.seek;
			}

			break;
		case AIState.wait:
			// Clearing the target makes FixedUpdate stop the player for the length of the pause.
			target = null;
			if (Time.time - waitStart > waitTime) {
				currentState = AIState.seek;
			}
			break;
		case AIState.score:
			
			// seek another target if lost hasPig
			if (!hasPig) {
				// When the pig is lost while heading home, the pen stays the target only until the
				// next seek picks a new one.
				currentState = AIState.seek;
				return;
			}
					
			// if arrived at pen, jump
			if (Vector3.Distance(playerPen.position, transform.position) < penSafeDistance) {
				// Within penSafeDistance of the pen the AI jumps, then pauses for a random time
				// from waitRange before seeking again.
				playerActions.DoJump();
				waitTime = Random.Range(waitRange[0], waitRange[1]);
				waitStart = Time.time;
				currentState = AIState.wait;
			}
			break;
		}
	}
	
	// fixed intervals
	void FixedUpdate ()
	{
		Vector3 direction = Vector3.zero;
		// Any of the three conditions stops the player and passes a zero direction.
		if (gameOver || !canMove || !target) {
			moveController.currentMovementType = MovementType.Idle;
		} 
		else {
			direction = target.position - transform.position;
			// Normalizing keeps only the heading, so speed does not depend on how far the target
			// is.
			direction.Normalize();
			moveController.currentMovementType = MovementType.Running;
		}
		
		moveController.targetDirection = direction;
	}
	
	/****************   events    ****************/
	
	void OnActionComplete()
	{
		// Action start and end messages pause and resume the state machine while an action plays.
		canMove = true;
	}

	void OnActionStart()
	{
		canMove = false;
	}

	void OnPigCaught()
	{
		hasPig = true;
	}
	
	void OnPigLost()
	{
		hasPig = false;
	}

	void OnGameOver()
	{
		gameOver = true;
	}
	
	/// <summary>
	/// Polls at each frame end until the game is playing, then waits a random delay from
	/// launchWaitRange before setting seek. The break makes the loop body run once.
	/// </summary>
	IEnumerator LaunchWait ()
	{
		while (true) {
			while (!gameState.IsPlaying())
				yield return new WaitForEndOfFrame();
			
			float time = Random.Range(launchWaitRange[0], launchWaitRange[1]);
			yield return new WaitForSeconds(time);
			
			currentState = AIState.seek;
			break;
		}
	}
}
