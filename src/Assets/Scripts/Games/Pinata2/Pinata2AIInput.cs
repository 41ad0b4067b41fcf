using UnityEngine;

public class Pinata2AIInput : MonoBehaviour
{
	/// <summary>
	/// idle lasts until OnActionComplete. done is final once OnGameOver arrives.
	/// </summary>
	enum AIState {idle, hitting, done}
	
	Pinata2PlayerActions playerActions;
	AIState currentState;
	float[] hitSpeedRange = new float[2]{0.5f, 0.6f}; // Range from min value to max value for hit speed
	float[] jumpCheckRange = new float[2]{0.2f, 0.5f}; // Range from min value to max value between jump checks
	float JumpChance = 0.6f;
	float lastHit;
	float nextHit;
	float lastJumpCheck;
	float nextJumpCheck;
	
	bool gameOver = false;
	
	void Start ()
	{
		playerActions = gameObject.GetComponent(typeof(Pinata2PlayerActions)) as Pinata2PlayerActions;
		currentState = AIState.idle;
	}
	
	void Update ()
	{
		if(gameOver)
			return;
		
		switch(currentState)
		{
		case AIState.idle:
		break;
		
		case AIState.hitting:
			// Get new speed for hit
			if((Time.time - lastHit) > nextHit)
			{
				playerActions.DoHit();
				HitCheck();
			}
			
			// Aerial pinata, check chance to jump...
			if(playerActions.pinata.IsAerial() && (Time.time - lastJumpCheck) > nextJumpCheck)
			{
				if(Random.value < JumpChance)
					playerActions.DoJump();
				JumpCheck();
			}
		break;
		
		case AIState.done:
		break;
		}
	}
	
	void OnActionComplete()
	{
		currentState = AIState.hitting;
	}
	
	void OnActionStart()
	{
		currentState = AIState.idle;
	}
	
	void OnGameOver()
	{
		gameOver = true;
		currentState = AIState.done;
	}
	
	void HitCheck()
	{
		lastHit = Time.time;
		nextHit = Random.Range(hitSpeedRange[0], hitSpeedRange[1]);
	}
	
	void JumpCheck()
	{
		lastJumpCheck = Time.time;
		nextJumpCheck = Random.Range(jumpCheckRange[0], jumpCheckRange[1]);
	}
}	// Pinata2AIInput
