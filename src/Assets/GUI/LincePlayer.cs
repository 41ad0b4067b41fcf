/*
 * Handles one player's card picks in a matching game. Start finds the main camera, the manager,
 * the cursor source and the audio container. SetPlayerPosition copies this player's cursor into
 * playerPosition, and SelectCard casts a ray from that point and compares the card it hits with
 * the manager's main card. A match adds manager.points and asks the manager for the next card. A
 * miss stops the player and records timeSleep. Update lets the player run again once more than
 * timeOfPenalisation seconds have passed since timeSleep.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Lince/LincePlayer")]
public class LincePlayer : MonoBehaviour {

	[HideInInspector]
	public int  playerScore;
	public int playerNumber;
	public int playerRankingPosition;
	public ParticleAnimator playerParticles;
	public Color color;
	private LinceAudioContainer audioContainer;
	public AudioClip selectCardSound;
	private Texture2D playerHand;
	private Rect playerPosition;
	
	private bool inside;
	private float timeDelay;
	private float timeSleep;
	[SerializeField]
	private float timeOfPenalisation;
	
	[HideInInspector]
	public Camera mainCamera;
	[HideInInspector]
	public bool isPlayerRunning;
	private Vector2 target;
	private LinceManager manager;
	private Vector2 nextPosition;

	[HideInInspector]
	public CommonRemoteControl playersCursors;
	
	// Use this for initialization
	void Start () {
		// Spreads players 100 pixels apart until SetPlayerPosition overwrites x; for example,
		// player 3 starts at x = 300.
		playerPosition.x = 100*playerNumber;
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent(typeof(Camera)) as Camera;		
		manager = FindObjectOfType(typeof(LinceManager)) as LinceManager;	
		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		audioContainer = FindObjectOfType(typeof(LinceAudioContainer)) as LinceAudioContainer;
	}
	
	// Update is called once per frame
	void Update () {

		// timeSleep starts at 0, so the player first becomes able to run once timeOfPenalisation
		// seconds of game time have elapsed.
		if(Time.time - timeSleep > timeOfPenalisation){
			isPlayerRunning = true;
		}

	}
	
	public void SetPlayerPosition(){
		// playerNumber counts from 1 while cursors are indexed from 0, so player 1 reads cursor 0.
		playerPosition.x = playersCursors.GetCurrentPosition(playerNumber-1).x;
		playerPosition.y = playersCursors.GetCurrentPosition(playerNumber-1).y;
	}
	
	public void SelectCard(){
		if(isPlayerRunning){
			// playerPosition holds screen pixels, so the ray goes from the camera through that
			// pixel; hits farther than 100 units are ignored.
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(playerPosition.x, playerPosition.y, 0)); 
			RaycastHit hit;
			if( Physics.Raycast (ray, out hit, 100) ){ 
				if(hit.rigidbody){
					LinceCard card = hit.transform.GetComponent(typeof(LinceCard)) as LinceCard;
					// A pick only counts while the manager has a hidden card, and equal card
					// numbers mean a correct pick.
					if(manager.hided && manager.mainCard.numberOfCard == card.numberOfCard){
						audioContainer.PlayAwardSound(playerNumber);
						audioContainer.PlaySurpriseSound (hit.transform);
						manager.hided = false;
						isPlayerRunning = false;
						playerScore += manager.points;
						card.SetFrameColor(color, timeDelay);
						card.SelectAnotherCardFromDeck(playerParticles);
						manager.ShowNextCard();
					} else if (manager.hided && manager.mainCard.numberOfCard != card.numberOfCard){
						audioContainer.PlayCardSelectedSound (hit.transform);
						audioContainer.PlayLoseSound(playerNumber);
						card.SetFrameColor(color, timeOfPenalisation);
						playersCursors.DoWiimoteRumble(playerNumber-1, timeOfPenalisation);
						isPlayerRunning = false;
						// Starts the penalty window that Update measures against
						// timeOfPenalisation.
						timeSleep = Time.time;
						
					}
							
				}
			}
		}
	}
}
