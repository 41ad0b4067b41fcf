using UnityEngine;
using System.Collections;

/// <summary>
/// AI loop: pick a free chicken, run to it and catch it, carry it to this player's egg, then start
/// again until Stop is called.
/// </summary>
public class GallinasCPUPlayer : MonoBehaviour {

	private MoveController controller;
	private GallinasPlayer thisPlayer;	
	private GallinasGameState gameStateScript;
	private Vector3 movementDirection;
	
	private bool gameStop;
	
	// Tuning for the AI players
	public float forceUnitary;
	private Vector3 lastPosition;
	private float lastUpdate;
	
	// Variables from the tuning for the heuristic function
	private float smartDelayTime = 0.5f;
	private float wallsForce = 0.55f;
	private float strawForce = 0.55f;
	private float playersForce = 0.65f;
	private float woodForce = 0.65f;
	private float goingToCenterTime = 0.2f;
	private float timeBetweenUpdates = 1f;
	private short curDir = 1;
	private int limitOfIterations = 11;
	
	// Use this for initialization
	void Start () {
		controller = GetComponent(typeof(MoveController)) as MoveController;
		gameStateScript = FindObjectOfType(typeof(GallinasGameState)) as GallinasGameState;
		thisPlayer = GetComponent(typeof(GallinasPlayer)) as GallinasPlayer;
		
		// Random per instance, so several AI players do not all choose at the same moment.
		smartDelayTime = Random.Range(0.5f, 1.0f);
		
		StartCoroutine(DoWaitForActivation());
	}
	
	IEnumerator DoWaitForActivation() {
		
		yield return new WaitForSeconds(goingToCenterTime);
		
		// Search for the nearest chicken
		StartCoroutine(GetNearestFreeChicken());		
	}
	
	IEnumerator GetNearestFreeChicken() {
		
		// Wait for smart time of the AI
		yield return new WaitForSeconds(smartDelayTime);
		
		GallinasChicken target = null;
		
		// This searching loop can only be executed up to 11 times
		// the infinite loop bug was accidentally found here :(
		int itCurrent = 0;
		// Random picks are capped at limitOfIterations. If none is free, the coroutine starts
		// itself again after another smartDelayTime wait instead of looping within one frame.
		while(target == null && itCurrent < limitOfIterations) {
			itCurrent += 1;
			
			// choose a random chicken
			int chickenIndex = Random.Range(0, gameStateScript.chickens.Length);
			
			// if it doesnt have any target and being used - and if its NOT this player's egg
			if(gameStateScript.chickens[chickenIndex].target != thisPlayer.myEgg &&
				gameStateScript.chickens[chickenIndex].getCaught == false &&
				gameStateScript.chickens[chickenIndex].isFlying != true) {
				target = (GallinasChicken)gameStateScript.chickens[chickenIndex];
			}
		}
		
		// none chicken found
		if(target == null)
		{
			if(!gameStop)
				StartCoroutine(GetNearestFreeChicken());	
		}
		// Or a chicken found
		else 
		{
			// Now with that eggy choosen start to move
			if(!gameStop)
				StartCoroutine(DoMoveToChicken(target));
		}
		
	}
	
	IEnumerator DoMoveToChicken(GallinasChicken target){
		
		// A chicken was choosen - lets move!
		while(target.target != thisPlayer.myEgg && 
			!target.getCaught &&
			!target.isFlying &&
			!thisPlayer.myEgg.GetComponent<GallinasEgg>().holdingChicken) {
				
			// Find the bestWay to move
			Vector3 direction = (target.transform.position - transform.position);
			
			// Normalize for uniform speed, not related with distance
			direction.Normalize();
			
			// Invert for negative force
			direction *= 0.25f;
			
			// Active toward the chicken
			gameObject.GetComponent<MoveController>().targetDirection = direction;
			gameObject.GetComponent<MoveController>().currentMovementType = MovementType.Running;
			
			// Catch it as the human does, once it is within reach
			thisPlayer.Catch();
			// Leaves as soon as Catch succeeds, so the carrying step below runs.
			if(thisPlayer.carringChicken) break;
			
			yield return new WaitForSeconds(0.01f);
		}
		
		// Stop when reached? Avoid keep pushing??
		if(gameObject.GetComponent<MoveController>() != null)
			gameObject.GetComponent<MoveController>().rigidbody.velocity = Vector3.zero;
		
		// Carry the chicken caught to our egg
		if(thisPlayer.carringChicken) {
			// DoMoveToEgg steers toward the egg's target, so setting it to myEgg sends the AI
			// home.
			thisPlayer.myEgg.GetComponent<GallinasEgg>().target = thisPlayer.myEgg;
			StartCoroutine(DoMoveToEgg());
			yield break;
		}
		
		if(!gameStop)
			StartCoroutine(GetNearestFreeChicken());
	}
	
	IEnumerator DoMoveToEgg() {
		
		// No chicken was choosen - just move egg
		while(!thisPlayer.myEgg.GetComponent<GallinasEgg>().holdingChicken) {
			
			// Active toward the chicken
			GameObject go = thisPlayer.myEgg.GetComponent<GallinasEgg>().target;
			Vector3 direction = go.transform.position - transform.position;
			
			// Normalize for uniform speed, not related with distance
			direction.Normalize();
			
			// Invert for negative force
			direction *= 10f;
			
			// Apply forces
			controller.targetDirection = direction;
			controller.currentMovementType = MovementType.Running;
			// This overwrites the targetDirection set just above with the avoidance result.
			DoAvoidAndMoveToTarget(new Vector2(direction.x, direction.z), transform.position, go.transform.position);
			
			// Throw it as the human does, once close enough to the goal; stop if it was lost
			if(Vector3.Distance(transform.position, go.transform.position) < thisPlayer.minDistanceToGoal)
				thisPlayer.Catch();
			if(!thisPlayer.carringChicken) break;
			
			yield return new WaitForSeconds(0.01f);
		}
		
		// Stop when reached? Avoid keep pushing??
		if(controller.rigidbody != null)
			controller.rigidbody.velocity = Vector3.zero;
		controller.currentMovementType = MovementType.Idle;
		
		// Every path ends by restarting the search unless Stop was called.
		if(!gameStop)
			StartCoroutine(GetNearestFreeChicken());
		
	}	
	
	// Stop any actions when the game stop
	public void Stop(){
		// Only blocks new coroutines. A chase or carry already running continues to its own end.
		gameStop = true;
	}
	
	bool DoAvoidAndMoveToTarget(Vector2 tempDirection, Vector3 myPos, Vector3 targetPos)
	{
		// Obstacles 0–3 push along one axis only: even indices along z, odd indices along x.
		for(short i = 0; i < 4; i ++)
		{
			if(gameStateScript.obstacles[i] != gameObject)
			{
				Vector2 cur = Vector2.zero;
				
				float dis = 0;
				switch(i%2)
				{
				case 0:
					cur = new Vector2(0,myPos.z - gameStateScript.obstacles[i].transform.position.z);
					dis = Mathf.Abs(cur.y);
					break;
				case 1:
					cur = new Vector2(myPos.x - gameStateScript.obstacles[i].transform.position.x,0);
					dis = Mathf.Abs(cur.x);
					break;
				}				
				
				// Force falls with the square of distance. Example: dis 2 and wallsForce 0.55 give
				// 2 / 1.1³ ≈ 1.5.
				cur /= Mathf.Pow(dis * wallsForce,3);
				
				// Add them to the gobal directions
				tempDirection += cur;
			}
		}
		
		// Avoid other players AND straw
		for(int i = 4; i < gameStateScript.obstacles.Length; i ++)
		{
			if(gameStateScript.obstacles[i] != gameObject)
			{
				// Force factor
				float forceFactorCur = 0;
				
				// Index ranges: 4–7 straw, 8–10 wood, 11 and up players. The factor sits in the
				// denominator, so a larger factor means a weaker push.
				forceFactorCur = (i >= 4 && i < 8) ? strawForce : (i >= 8 && i < 11) ? woodForce : playersForce;
				
				// Get the other players positions
				Vector3 curPos = gameStateScript.obstacles[i].transform.position;
				Vector2 curPosA = new Vector2(curPos.x, gameStateScript.obstacles[i].transform.position.z);
				
				// Calculate the distances
				float dis = Vector2.Distance(curPosA, new Vector2(myPos.x, myPos.z));
				
				// This AI player to the other impose a power effect
				Vector2 cur = new Vector2(myPos.x - curPosA.x, myPos.z - curPosA.y);
				cur /= Mathf.Pow(dis * forceFactorCur,3);
				
				// Add them to the gobal directions
				tempDirection += cur;
			}
		}
		
		bool collColDetec = false;
		
		// Raycast for sticks!!
		RaycastHit hit;
		float Dis = 2.0f;
		// If something lies within 2 units ahead, look to the right: 3 units for "Collider", 2 for
		// "Player", other tags skipped. Then steer away from that side if it is blocked, or toward
		// it if it is open.
		if(Physics.Raycast (transform.position, transform.forward, out hit, Dis)) {
			
			Dis = 0;
			
			if(hit.collider.CompareTag("Collider"))
			{
				Dis = 3.0f;
			}
			
			if(hit.collider.CompareTag("Player"))
			{
				Dis = 2.0f;
			}
						
			if(Dis > 0)
			{
			
				if(Physics.Raycast (transform.position, transform.right, out hit, Dis)) 
				{
					tempDirection += new Vector2(transform.right.x,transform.right.z) * -10.0f;
				}
				else
				{
					tempDirection += new Vector2(transform.right.x,transform.right.z) * 10.0f;
				}
				collColDetec = true;
			}
		}
		
		// by pass
		if(Vector3.Distance(transform.position,lastPosition) < 0.001f)
		{
			curDir *= -1;
			tempDirection += (new Vector2(transform.forward.x,transform.forward.z) * -10.0f + new Vector2(transform.right.x,transform.right.z) * curDir * 10.0f);			
			collColDetec = true;
		}

		// check for bounce out
		if(Time.time - lastUpdate > timeBetweenUpdates)
		{
			lastPosition = transform.position;		
			lastUpdate = Time.time;
		}
		
		// Convert the space
		Vector3 resultF = new Vector3(tempDirection.x, 0, tempDirection.y);
		// Normalized, so only the direction is passed on to the controller.
		resultF.Normalize();
		controller.currentMovementType = MovementType.Running;
		controller.targetDirection = resultF;
		
		return collColDetec;
	}
}
