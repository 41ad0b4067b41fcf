/*
 * Runs a computer-controlled pinata player as a state machine. Update decides what to chase,
 * either a random pinata under "/Pinatas" or a candy under "/Candy". FixedUpdate walks toward that
 * target through PinataPlayerActions and switches to attack or collect once it is within the snap
 * distance. The Hit coroutine pauses movement between strikes. Nothing starts until LaunchWait
 * sees a pinata and a random delay has passed, and OnGameOver stops all decisions and walking.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(PinataPlayerActions))]
public class PinataAIInput : MonoBehaviour
{
	/// <summary>
	/// Each range is {min, max} in seconds, passed to Random.Range to get a random delay.
	/// </summary>
	public float[] launchWaitRange = new float[2]{0.5f, 1.5f};
	public float[] hitWaitRange = new float[2]{0.5f, 0.6f};
	/// <summary>
	/// Seek picks a pinata only when a roll from 0 to 99 exceeds this value, so a value of 30 sends
	/// the player to pinatas on 69 rolls out of 100.
	/// </summary>
	public int chanceToSteal;
	public float minCandyDistance;

	private Transform pinataHolder;
	private Transform candyHolder;
	private PinataPlayerActions playerActions;

	private Vector3 movementDirection;
	private bool canMove;
	private bool gameOver;
	private float snapDistance;

	private enum AIState
	{
		idle,
		seek,
		approach,
		attack,		
		collect
	}	
	private AIState currentState;

	private enum AITargetType
	{
		nothing,
		pinata,
		candy
	}	
	private Transform target;
	private AITargetType targetType;

	void Start()
	{
		pinataHolder = GameObject.Find("/Pinatas").transform;
		candyHolder = GameObject.Find("/Candy").transform;
		playerActions = gameObject.GetComponent(typeof(PinataPlayerActions)) as PinataPlayerActions;

		StartCoroutine(LaunchWait());
	}

	void Update()
	{
		// Copied every frame so the distance checks in FixedUpdate follow any change made on
		// PinataPlayerActions.
		snapDistance = playerActions.snapDistance;
	
		if(!canMove || gameOver)
			return;

		switch(currentState)
		{
			default:
				break;

			case AIState.idle:

				target = null;
				targetType = AITargetType.nothing;
				break;

			case AIState.seek:

				if(pinataHolder.GetChildCount() > 0 && Random.Range(0, 100) > chanceToSteal)
				{
					int index = Random.Range(0, pinataHolder.GetChildCount());
					target = pinataHolder.GetChild(index);
					targetType = AITargetType.pinata;
					currentState = AIState.approach;
				}
				else
				{
					// If no pinata is picked and there is no candy either, the state stays seek
					// and rolls again next frame.
					if(candyHolder.GetChildCount() > 0)
						currentState = AIState.collect;
				}
				break;

			case AIState.approach:

				// Se l'obbiettivo viene rubato dal player, ricomincia la ricerca
				if(!target || target.parent == null)
					currentState = AIState.seek;

				break;

			case AIState.collect:

				if(candyHolder.GetChildCount() > 0)
				{
					// The current candy is kept while it is still parented under a holder, so the
					// player stays in collect until that candy is unparented and a new one is
					// picked.
					if(target && targetType == AITargetType.candy && target.parent != null)
						break;

					int index = Random.Range(0, candyHolder.GetChildCount() - 1);
					target = candyHolder.GetChild(index);
					targetType = AITargetType.candy;
					currentState = AIState.approach;
				}
				else
					currentState = AIState.seek;

			break;

			case AIState.attack:

				if(!target)
					currentState = AIState.seek;
				else if(!target.parent)
					currentState = AIState.collect;

				// Hit clears canMove, so Update returns early and no second Hit starts until the
				// random hit wait ends.
				StartCoroutine(Hit());

			break;
		}
	}
	
	void FixedUpdate()
	{
		if(target && !gameOver && canMove)
		{
			if(targetType == AITargetType.pinata && Vector3.Distance(target.position, transform.position) < snapDistance)
				currentState = AIState.attack;

			if(targetType == AITargetType.candy && Vector3.Distance(target.position, transform.position) < snapDistance)
				currentState = AIState.collect;
		
			movementDirection = target.position - transform.position;
			movementDirection.Normalize();
			// Zeroing y after normalizing keeps the walk on the ground plane, which leaves the
			// vector shorter than one when the target sits higher or lower.
			movementDirection.y = 0f;

			playerActions.DoWalk(movementDirection);
		}
		else
			playerActions.DoWait();
	}

	void OnGameOver()
	{
		gameOver = true;
	}

	IEnumerator Hit()
	{
		canMove = false;
		playerActions.DoHit();
		
		float randomWait = Random.Range(hitWaitRange[0], hitWaitRange[1]);
		yield return new WaitForSeconds(randomWait);

		canMove = true;
	}
	
	IEnumerator LaunchWait()
	{
		// Polls every frame until pinatas have been spawned under the holder.
		while(pinataHolder.GetChildCount() == 0)
			yield return new WaitForEndOfFrame();
		 
		float randomWait = Random.Range(launchWaitRange[0], launchWaitRange[1]);
		yield return new WaitForSeconds(randomWait);

		currentState = AIState.seek;
		canMove = true;
	}
}
