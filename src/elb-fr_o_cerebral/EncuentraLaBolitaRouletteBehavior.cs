/*
 * Runs the round cycle of the capsule roulette. When `makeTurn` is set, `Update` refreshes the
 * rounds display and starts `CreateCandies`, which deals the counts 0, 1, 2, 3 and 5 at random to
 * the five capsules. Control then chains through coroutines: `PlayAnimation` closes the balls and
 * spins the roulette, `WaitForPlayersToPickCandies` waits until four capsules are chosen, and
 * `ShowDestroyCreate` opens them, clears candies, advances the turn and sets `makeTurn` again.
 * Turn number, pick time and selection count live on the shared `ELBGameState`.
 */
using UnityEngine;
using System.Collections;

public class EncuentraLaBolitaRouletteBehavior : MonoBehaviour {
	
	/// <summary>
	/// Index i holds the behaviour of scene object Object0(i+1), so dealing and resetting address
	/// capsules by that same position.
	/// </summary>
	EncuentraLaBolitaCapsuleBehavior[] ELBCapsuleBehavior = new EncuentraLaBolitaCapsuleBehavior[5];
	public Transform destroyParticles;
	
	private EncuentraLaBolitaGameState ELBGameState;
	private bool rotate;
	private GameObject[] capsule = new GameObject[5];
	[HideInInspector]
	public bool makeTurn;
	GameObject[] candies;
	
	/// <summary>
	/// Pool of candy counts to deal: entries are removed as they are handed out, so each count goes
	/// to exactly one capsule per round.
	/// </summary>
	private SortedList noOfCandiesToCreate = new SortedList();
	
	float speed;
	float maxSpeed;
	/// <summary>
	/// Serves both as the starting offset while accelerating and, scaled by 0.3, as the per-frame
	/// slowdown.
	/// </summary>
	private float accelerationRate = 0.05f;
	
	bool accelerate;
	int candyIndex;
	
	float initialTime;
	
	[HideInInspector]
	public bool pickCandiesHUD;
	
	[HideInInspector]
	public bool openCapsules;
	
	public Transform rouletteBalls;
	
	public Transform target;

	void Awake () {
		RenewList();
		
		makeTurn = false;

		for(int i = 0; i < 5; ++i)
		{
			// Needs objects named Object01 to Object05 in the scene, or the GetComponent call on
			// the next line fails.
			capsule[i] = GameObject.Find("Object0"+(i+1));
			ELBCapsuleBehavior[i] = (EncuentraLaBolitaCapsuleBehavior) capsule[i].GetComponent(typeof(EncuentraLaBolitaCapsuleBehavior));
		}
		
		ELBGameState = (EncuentraLaBolitaGameState) GameObject.Find("EncuentraLaBolitaGameState").GetComponent(typeof(EncuentraLaBolitaGameState));  
	}
	
	void RenewList () {
		noOfCandiesToCreate.Clear();
		// Keys run 0 to 4 but values are 0, 1, 2, 3, 5; the values are the candy counts, one entry
		// per capsule.
		noOfCandiesToCreate.Add(0, 0);
		noOfCandiesToCreate.Add(1, 1);
		noOfCandiesToCreate.Add(2, 2);
		noOfCandiesToCreate.Add(3, 3);
		noOfCandiesToCreate.Add(4, 5);
	}
	
	void Start () {
		speed = 0;
	}
	
	void Update () {
		if(Time.timeScale == 0) { return; }
		
		// Turns run only while turnNumber is at most numberOfRounds; once ShowDestroyCreate pushes
		// it past that, a pending makeTurn is ignored and rotation stops.
		if(ELBGameState.turnNumber < (ELBGameState.numberOfRounds + 1)) {
			if(makeTurn)
			{
				ELBGameState.updateScore = true;
				
				// Cleared at once so a single CreateCandies chain starts per turn.
				makeTurn = false;
				
				ELBGameState.roundsGUITexture.active = true;
			
				RoundsManager manager = (RoundsManager) FindObjectOfType(typeof(RoundsManager));
			
				manager.maxNumberOfRounds = ELBGameState.numberOfRounds;
			
				manager.roundNumber = ELBGameState.turnNumber;
			
				manager.ChangeTextures();
			
				StartCoroutine(CreateCandies());
			}
			
			// Recomputed every frame and scaled by deltaTime, e.g. rouletteSpeed 10, turn 2,
			// multiplier 1, deltaTime 0.02 gives 1 + 10*2*0.02 = 1.4.
			maxSpeed = 1f + (ELBGameState.rouletteSpeed * (ELBGameState.turnNumber * ELBGameState.maxSpeedIncreaseMultiplier) * Time.deltaTime);

			if (rotate)
			{
				if(speed <= maxSpeed && accelerate)
				{
					// While accelerating, speed is seconds since initialTime plus 0.05; once it
					// exceeds maxSpeed neither branch runs and speed holds.
					speed = (Time.time-initialTime)+accelerationRate;
				}
				else if(speed >= 0f && !accelerate)
				{
					// Drops 0.015 per frame and stops reducing once speed is below zero.
					speed -= (accelerationRate*0.3f);
				}

				// Speed is degrees per frame about Y, so spin rate follows frame rate.
				transform.Rotate(0f, speed, 0f);
			}
		}
	}
	
	public IEnumerator CreateCandies() {
		// Count is taken before the loop because RemoveAt shrinks the list; RenewList leaves five
		// entries.
		int noOfCapsules = noOfCandiesToCreate.Count;

		yield return new WaitForSeconds(1f);
		
		for(int i = 0; i < noOfCapsules; ++i)
		{
			// Picks among the remaining entries, e.g. remaining {0:0, 2:2, 4:5} and index 2 deals
			// 5 and removes that entry.
			candyIndex = Random.Range(0, noOfCandiesToCreate.Count);
			
			ELBCapsuleBehavior[i].CreateCandies
				(((int) noOfCandiesToCreate[noOfCandiesToCreate.GetKey(candyIndex)]));
			
			noOfCandiesToCreate.RemoveAt(candyIndex);
		}
		
		ELBGameState.audioManager.Play(ELBGameState.ELBAudioContainer.snd_inferfas_presscontinue, transform);
		
		ELBGameState.roundsGUITexture.guiTexture.enabled = true;

		ELBGameState.roundsGUITexture.transform.parent.animation.Play("Intro");
		
		yield return new WaitForSeconds(ELBGameState.timeCandiesWillBeShown);
		
		ELBGameState.roundsGUITexture.transform.parent.animation.Play("Outro");
		
		// Refills the pool for the next deal, since this one emptied it.
		RenewList();
		
		StartCoroutine(PlayAnimation());
	}
	
	IEnumerator PlayAnimation() {
		// Looping sound kept in a variable so it can be destroyed when the spin ends.
		AudioSource mechanismSound = ELBGameState.audioManager.PlayAndLoopMusic(ELBGameState.ELBAudioContainer.mechanism, Camera.main.transform);
		
		EncuentraLaBolitaCameraZoom zoom = 
			(EncuentraLaBolitaCameraZoom) Camera.main.GetComponent(typeof(EncuentraLaBolitaCameraZoom));
		
		zoom.time = Time.time;
		
		zoom.zoomOut = false;
		zoom.zoomIn = true;
		
		ELBGameState.commonRC.DisableCursors();
		
		ELBGameState.roundsGUITexture.guiTexture.enabled = false;
		
		rouletteBalls.animation.Play("close");

		ELBGameState.audioManager.Play(ELBGameState.ELBAudioContainer.capsuleOpening, Camera.main.transform);
		ELBGameState.audioManager.PlayRandomBox(ELBGameState.ELBAudioContainer.surprise, Camera.main.transform, 1f, 1f, false, false);
			
		// Acceleration lasts 60% of turnLength, deceleration the rest; initialTime is set in the
		// same frame so the speed formula starts near 0.05.
		StartCoroutine(AccelerateWaitDecelerate());
		rotate = true;
		
		initialTime = Time.time;

		yield return new WaitForSeconds(ELBGameState.turnLength);

		zoom.time = Time.time;
		
		zoom.zoomIn = false;
		zoom.zoomOut = true;
		
		ELBGameState.commonRC.EnableCursors();
		
		Destroy(mechanismSound);
	
		rotate = false;
				
		StartCoroutine(WaitForPlayersToPickCandies());
	}
	
	IEnumerator AccelerateWaitDecelerate() {
		accelerate = true;
		
		yield return new WaitForSeconds(ELBGameState.turnLength * 0.6f);

		accelerate = false;
	}
	
	IEnumerator WaitForPlayersToPickCandies () {
		yield return new WaitForSeconds(1f);
		
		ELBGameState.timeToPick = true;
		pickCandiesHUD = true;
		
		// Polls once per second; numOfCapsulesSelected is raised outside this class.
		while(ELBGameState.numOfCapsulesSelected < 4) {
			yield return new WaitForSeconds(1f);
		}
						
		ELBGameState.timeToPick = false;
		pickCandiesHUD = false;
		
		StartCoroutine(ShowDestroyCreate());
		
		// Reset for the next round.
		ELBGameState.numOfCapsulesSelected = 0;
	}
	
	IEnumerator ShowDestroyCreate() {
		rouletteBalls.animation.Play("open");
		ELBGameState.audioManager.Play(ELBGameState.ELBAudioContainer.capsuleOpening, Camera.main.transform);
		
		openCapsules = true;

		yield return new WaitForSeconds(1.5f);
		
		if(ELBGameState.turnNumber <= ELBGameState.numberOfRounds)
		{
			// Every object tagged Balloon gets destroy particles and is removed.
			candies = GameObject.FindGameObjectsWithTag("Balloon");
		
			foreach(GameObject candy in candies)
			{
				Instantiate(destroyParticles, candy.transform.position, 
					candy.transform.rotation);
				
				Destroy(candy);
			}
			
			ELBGameState.turnNumber++;
		
			yield return new WaitForSeconds(1f);
		
			makeTurn = true;
		}
		
		ELBGameState.timeToPick = false;
		
		// Frees all five capsules so the next round can reassign them.
		for(int i = 0; i < 5; ++i) {
			ELBCapsuleBehavior[i].alreadyUsed = false;
			ELBCapsuleBehavior[i].ownerPlayer = 0;
		}
		
		openCapsules = false;
	}
}
