/*
 * Animates and steers a game master character. Update plays one of three idle clips every five
 * seconds in a fixed rotation, adding a voice clip on the laughing one. The coroutines choose a
 * random waypoint other than the last one and steer toward it for a step using a repulsive
 * potential field built from the obstacles array, plus raycast and stuck-detection nudges; the
 * resulting direction is handed to the MoveController. The proximity check and the coroutines
 * share curAnimation so the same clip is not replayed back to back. Start must run first, because
 * every other method uses the cached controller, animation and game state references.
 */
using UnityEngine;
using System.Collections;

public class GGlobosGameMaster : MonoBehaviour {

	public Transform[] gameMasterPos;
	private int curRandomPosition = -1;

	public GameObject[] obstacles = new GameObject[20];

	private MoveController controller;
  	private Animation animationControl;
	private GGlobosGameState gameStateScript;

	public float forceUnitary;


	private bool executeAnimation = false;

	private GameMasterAnimations curAnimation;

	private float smartDelayTime = 0.1f;

	private float wallsForce = 0.55f;
	private float strawForce= 0.55f;
	private float playersForce = 0.65f;

	private float woodForce = 0.55f;
	private float costalForce = 0.55f;

	private float goingToCenterTime = 0.2f;


	//verify obstackles time
	private float timeBetweenUpdates = 1f;
	private Vector3 lastPosition;
	private float lastUpdate;
	private short curDir = 1; 


    public int countAnimation;

	private float timer;

	public bool isanimated = false;

	public GGlobosAudioClips audioClips;
	public AudioManager audioManager;


	void Start () {
		controller = GetComponent (typeof(MoveController)) as MoveController;

		gameStateScript = FindObjectOfType(typeof(GGlobosGameState)) as GGlobosGameState;
		animationControl = GetComponentInChildren (typeof(Animation)) as Animation;

		// The int overload excludes the maximum, so this yields 1 to 5 and the delay becomes 0.1
		// to 0.5 seconds.
		smartDelayTime = Random.Range(1, 6);
		smartDelayTime *= 0.1f;
	}

    /// <summary>
    /// Runs a five-second cycle: it plays a clip once, waits until timer passes, then advances
    /// countAnimation through 0, 1, 2 and back to 0.
    /// </summary>
    void Update()
    {
        if (!isanimated)
        {
            ExecuteAnimation();
            timer = Time.time + 5f;
            isanimated = true;
        }
        else
        {
            if (Time.time >= timer)
            {
                
                countAnimation++;

                if (countAnimation > 2)
                {
                    countAnimation = 0;
                }

                isanimated = false;
            }
        }
        
    }
	
    void ExecuteAnimation()
    {
        string sequence = null;

        // While the game state is Stop, no clip is played, but Update still advances the counter.
        if (gameStateScript.gameState != GGlobosState.Stop)
        {
        
            switch(countAnimation)
            {
                case 0:
                    sequence = "Idle1";
                break;
                case 1:
                    sequence = "Idle2";
                    break;
                case 2:
                    sequence = "IdleRisa";

                    //Sonido
                    audioManager.Play(audioClips.audioClipGameMasterVoices[Random.Range(1, 3)], Camera.main.transform);

                    break;
            }

            animationControl.CrossFade(sequence);
        }
      
       
    }

	IEnumerator DoAnimation()
    {
		string sequence = null;

    	executeAnimation = true;

    	controller.enableMoveController = false;

		// The int Range yields only 0 or 1. The loop re-draws until the value differs from
		// curAnimation, so when curAnimation is one of those two, the other is picked.
		int tempSequence = Random.Range(0,2);
		GameMasterAnimations randomSelectForce = (GameMasterAnimations)tempSequence;

		while (randomSelectForce == curAnimation)
		{
			tempSequence = Random.Range(0,2);
			randomSelectForce = (GameMasterAnimations)tempSequence;
		}

		switch(randomSelectForce)
		{
			case GameMasterAnimations.Idle1:
			sequence = "Idle1";
			break;
			case GameMasterAnimations.Idle2:
			sequence = "Idle2";
			break;
			case GameMasterAnimations.IdleRisa:
			sequence = "IdleRisa";
			break;
		}

		curAnimation = randomSelectForce;

		animationControl.CrossFade (sequence);

		// Movement stays disabled for the one second the crossfade is given.
		yield return new WaitForSeconds (1);

		controller.enableMoveController = true;
		executeAnimation = false;
    }

	IEnumerator DoWaitForActivation()
	{		
        
		yield return 0;
	}

	/// <summary>
	/// Waits the per-instance delay, then draws one of the first eight waypoints, never the
	/// previous one, so gameMasterPos needs at least eight entries. An empty slot restarts the
	/// whole coroutine, delay included.
	/// </summary>
	IEnumerator GetNearestPosition()
	{
	
		yield return new WaitForSeconds (smartDelayTime);

		Transform tempPos = null;

		int tempRandom = Random.Range(0, 8);

		while (tempRandom == curRandomPosition)
		{
			tempRandom = Random.Range(0, 8);
		}

		tempPos = gameMasterPos[tempRandom];

		curRandomPosition = tempRandom;
		
		if (tempPos == null)
		{
			StartCoroutine (GetNearestPosition());
		}
		else
		{
			StartCoroutine(DoMoveToPosTarget(tempPos));
		}
	}

	IEnumerator DoMoveToPosTarget(Transform target)
    {
	Vector3 myPos = transform.position;

		// Takes one steering step. After an avoidance nudge it keeps running for a second before
		// stopping.
		if(DoAvoidAndMoveToTarget( new Vector2(0.0f, 0.0f), myPos, target.position) == true)
		{
			yield return new WaitForSeconds (1);
		}
		
		controller.currentMovementType = MovementType.Stop;

		yield return 0;
    }

    private bool DoAvoidAndMoveToTarget(Vector2 tempDirection, Vector3 myPos, Vector3 targetPos)
    {
	//Temporary potential field estimation

		for (short i = 0; i < 4; i++)
		{
			Vector2 dirForceWalls = Vector2.zero;
			float temporalDistance = 0;

			switch ( i % 2)
			{
				case 0:
				dirForceWalls = new Vector2(0.0f, (myPos.z - obstacles[i].transform.position.z));
				temporalDistance = Mathf.Abs(dirForceWalls.y);

				break;
				case 1:
				dirForceWalls = new Vector2((myPos.x - obstacles[i].transform.position.x), 0.0f);
				temporalDistance = Mathf.Abs(dirForceWalls.x);
				break;
			}

			dirForceWalls /= Mathf.Pow(temporalDistance * wallsForce, 3f);
			tempDirection += dirForceWalls;
		}

		// The remaining obstacles push radially in the XZ plane. Their index range sets the
		// factor: 4–8 straw, 9–12 costal, 13–16 wood, 17 and up players. The push falls off with
		// the square of distance.
		for (int i = 4; i < obstacles.Length; i++)
		{

			//Temporal check with this
			float tempForce = 0f;

			if(i >= 4 && i < 9)
			{
				tempForce = strawForce;
			}

			if(i >= 9 && i < 13)
			{
				tempForce = costalForce;
			}

			if(i >= 13 && i < 17)
			{
				tempForce = woodForce;
			}

			if(i >= 17)
			{
				tempForce = playersForce;
			}

			Vector3 posPlayerSelect = obstacles[i].transform.position;
			Vector2 posPlayerVector = new Vector2(posPlayerSelect.x, obstacles[i].transform.position.z);
			float tempDistance = Vector2.Distance(posPlayerVector, new Vector2(myPos.x, myPos.z));
			Vector2 dirForce = new Vector2(myPos.x - posPlayerVector.x, myPos.z - posPlayerVector.y);
			dirForce /= Mathf.Pow(tempDistance * tempForce, 3f);
			tempDirection += dirForce;
		}



		RaycastHit hit;

		bool hasAvoid = false;

		float distanceRay = 2;

		// A hit within 2 units ahead triggers a sideways probe, 30 units for "Collider" tags and
		// 20 for "Player". Any other tag leaves the length at 0, so no avoidance happens.
		if(Physics.Raycast(transform.position, transform.forward, out hit, distanceRay))
		{

			distanceRay = 0;

			if(hit.collider.CompareTag("Collider"))
			{
				distanceRay = 30;
			}
            

			if(hit.collider.CompareTag("Player"))
			{
				distanceRay = 20;
			}

			if(distanceRay > 0)
			{
			    // If the right side is blocked, it pushes hard to the left; otherwise it pushes
			    // hard to the right.
			    if(Physics.Raycast(transform.position, transform.right, out hit, distanceRay))
			    {
				    tempDirection = tempDirection + (new Vector2(transform.right.x, transform.right.z) * -10);
			    }
			    else
			    {
				    tempDirection = tempDirection + (new Vector2(transform.right.x, transform.right.z) * 10);
			    }

			    hasAvoid = true;
			}
		}

		// lastPosition is refreshed only once per timeBetweenUpdates, so this compares against a
		// sample up to a second old. When stuck, it backs up and alternates the sideways push on
		// each detection.
		if (Vector3.Distance(transform.position, lastPosition) < 0.001f)
		{
			curDir *= -1;
			tempDirection = tempDirection + (new Vector2(transform.forward.x, transform.forward.z) * -10) + (new Vector2(transform.right.x, transform.right.z) * curDir * 10);
			hasAvoid = true;
		}

		if(Time.time - lastUpdate > timeBetweenUpdates)
		{
			lastPosition = transform.position;
			lastUpdate = Time.time;
		}

		// Only the direction of the summed vector is kept; normalizing discards its magnitude.
		Vector3 myDir = new Vector3(tempDirection.x, 0, tempDirection.y);
		myDir.Normalize();

		controller.currentMovementType = MovementType.Running;
		controller.targetDirection = myDir;

		// Pins the character to height 0.
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);

		return hasAvoid;
    }

    //verify
    public void DoCheckForTargetProximity(Transform target)
    {
	Vector3 myPos = transform.position;
	Vector3 targetPos = target.position;

	float minDistance = 3.5f;

	Vector2 myPos2D = new Vector2(myPos.x, transform.position.z);
	Vector2 targetPos2D = new Vector2(targetPos.x, target.position.z);

	string sequence = null;

		// Only horizontal distance counts. Within 3.5 units, a clip different from the current one
		// is played.
		if(Vector2.Distance(myPos2D, targetPos2D) <= minDistance)
		{	
			int tempSequence = Random.Range(0,2);
			GameMasterAnimations randomSelectForce = (GameMasterAnimations)tempSequence;

			while (randomSelectForce == curAnimation)
			{
				tempSequence = Random.Range(0,2);
				randomSelectForce = (GameMasterAnimations)tempSequence;
			}

			switch(randomSelectForce)
			{
				case GameMasterAnimations.Idle1:
				sequence = "Idle1";
				break;
				case GameMasterAnimations.Idle2:
				sequence = "Idle2";
				break;
				case GameMasterAnimations.IdleRisa:
				sequence = "IdleRisa";
				break;
			}

			curAnimation = randomSelectForce;

			StartCoroutine(DoAnimationSequence(sequence));
			
		}
    }

	IEnumerator DoAnimationSequence(string sequence)
	{
		executeAnimation = true;

		controller.enableMoveController =false;

		animationControl.CrossFade(sequence);

		yield return new WaitForSeconds (1);

		controller.enableMoveController = true;
		executeAnimation = false;

        yield return 0;
	}



        
}
