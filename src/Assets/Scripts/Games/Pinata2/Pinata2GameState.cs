/*
 * Runs one timed round. Awake fits each player slot with an input component and a character model
 * taken from the master's selections. Start launches the StartGame intro, and Update drives the
 * HUD clock until time runs out and EndGame ranks the players. Players are unlocked and locked by
 * broadcasting OnActionComplete and OnActionStart to the player holder, and the pinata holder
 * receives OnGameStart. AddPlayerPoint adds to the scores, FixedUpdate steps through phases whose
 * life value GetCurrentLife returns, and FillScores must run before FillRanking, which reads what
 * it builds.
 */
using UnityEngine;
using System.Collections;
using System;

public class Pinata2GameState : MonoBehaviour {
	public float gameLenght = 60;
	
	public GameObject fadeBlack;
	public Transform[] characterPrefabs;
	public CommonHUD commonHUD;
	public HudManager hudManager;
	public AudioManager audioManager;
	public Transform playerHolder;
	public Transform pinataHolder;
	/// <summary>
	/// Seconds each phase lasts before FixedUpdate moves on. The last entry is never read, because
	/// the final phase is held.
	/// </summary>
	public int[] phaseLeght;
	/// <summary>
	/// Indexed by currentPhase, so it needs an entry for every index of phaseLeght that can be
	/// reached.
	/// </summary>
	public int[] phaseLife;
	
	public AudioClip musicLoop;
	
	/// <summary>
	/// There are four player slots, indexed by playerNumber minus one.
	/// </summary>
	private int[] playerScores = new int[4];
	/// <summary>
	/// One-based places filled by FillScores; tied scores share a place.
	/// </summary>
	private byte[] playerPlaces = new byte[4];
	private string[] scoreData = new string[]{"","","",""};

	private CommonRemoteControl remoteController;
	private float initTime;
	private bool timeWarning;
	private bool gameOver;
	private float lastPhaseTime;
	private short currentPhase = 0;
	private GameStateMaster master;
	private AudioSource musicSource;
	private TournamentManager tournamentManager;
	private Menu menuManager;

	public int GetCurrentLife() {
		return phaseLife[currentPhase];
	}
	
	/// <summary>
	/// player is a zero-based slot index into playerScores.
	/// </summary>
	public void AddPlayerPoint(int player) {
		commonHUD.DoAnimateGlow(player);
		playerScores[player] += 1;
	}
	
	void Awake() {	
		//First test if Master exists
		master = (GameStateMaster)GameObject.Find("/GameStateMaster").GetComponent(typeof(GameStateMaster));
		//If it does, we;re running Game States and we should add players
		if(master) {
			// playerNumber is one-based, so slot 1 reads players[0]. Children with playerNumber 0,
			// or without Pinata2PlayerActions, are left as they are.
			selectedPlayer[] players = master.getSelectedPlayers();
			for(short j=0; j<playerHolder.childCount; j++) {
				Pinata2PlayerActions input = (Pinata2PlayerActions)playerHolder.GetChild(j).GetComponent(typeof(Pinata2PlayerActions));
				if(input) {
					if(input.playerNumber > 0) {
						if(players[input.playerNumber-1].npcPlayer) {
							playerHolder.GetChild(j).gameObject.AddComponent(typeof(Pinata2HumanInput));
						} else {
							playerHolder.GetChild(j).gameObject.AddComponent(typeof(Pinata2AIInput));
						}
						
						// The spawned model is parented at the slot's local origin, and its whole
						// hierarchy is moved onto the slot's layer.
						Transform character = Instantiate(characterPrefabs[(int)players[input.playerNumber-1].characterNumber]) as Transform;
						character.parent = playerHolder.GetChild(j);
						character.localPosition = Vector3.zero;
						character.localRotation = Quaternion.identity;
						ChangeLayerRecursive(character.gameObject,playerHolder.GetChild(j).gameObject.layer);
					}
				}
			}
		}
	}
	
	// Use this for initialization
	void Start () {
		tournamentManager = (TournamentManager)FindObjectOfType(typeof(TournamentManager)); 
		menuManager = (Menu)FindObjectOfType(typeof(Menu));
		initTime = Time.time;
		lastPhaseTime = Time.time;
		remoteController = (CommonRemoteControl)FindObjectOfType(typeof(CommonRemoteControl));
		if(remoteController) {
			remoteController.DisableCursors();
		}
		StartCoroutine(StartGame());
	}
	
	// Update is called once per frame
	void Update () {
		if(gameOver) {
			return;
		}
		for(short i=0; i<playerHolder.GetChildCount(); i++) {
			commonHUD.DoUpdateScore(i,playerScores[i]);
		}
		// Elapsed fraction of gameLenght: 30 s of 60 gives 0.5. The warning below fires once this
		// passes 0.8, that is, after 48 s.
		commonHUD.clockPercent = (Time.time - initTime) / gameLenght;
		
		if(!timeWarning && commonHUD.clockPercent > 0.8f) {
			timeWarning = true;
			commonHUD.DoAlarmClock(true);
			((TimerManager)FindObjectOfType(typeof(TimerManager))).playWarningSound();
		}
		
		// Setting gameOver makes later frames return early, so EndGame starts only once.
		if(commonHUD.clockPercent >= 1) {
			commonHUD.DoAlarmClock(false);
			commonHUD.DoShowClock(false);
			gameOver = true;
			StartCoroutine(EndGame());
		}
	}
	
	void FixedUpdate() {
		// A phase advances once its duration has passed since the last change. It stops at the
		// last index, so GetCurrentLife stays in range.
		if(currentPhase < phaseLeght.Length-1 && Time.time - lastPhaseTime > phaseLeght[currentPhase]) {
			currentPhase ++;
			lastPhaseTime = Time.time;
		}
	}
	
	IEnumerator StartGame() {
		if(fadeBlack)
			fadeBlack.active = true;
		yield return new WaitForSeconds(1.5f);
		hudManager.Ready();
		while (hudManager.GetState() != HUDState.Idle) {
			yield return new WaitForEndOfFrame();
		}
		StartCoroutine(WaitForHUD());
		// Broadcasting OnActionComplete clears each player's lock, which starts out set.
		StartPlayers();
		pinataHolder.BroadcastMessage("OnGameStart",SendMessageOptions.DontRequireReceiver);
		// The clocks are reset here so the intro and the HUD wait count against neither the round
		// nor the first phase.
		initTime = Time.time;
		lastPhaseTime = Time.time;
		Invoke("StartMusicLoop",0);
	}
	
	IEnumerator EndGame() {
		// Locks the players and stops human input before the HUD finish sequence.
		StopPlayers();
		commonHUD.DoAlarmClock(false);
		commonHUD.DoShowClock(false);
		audioManager.Stop(musicSource);
		hudManager.Finish();
		while (hudManager.GetState() != HUDState.Idle) {
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.5f);
		// FillScores fills scoreData and playerPlaces, which FillRanking then reports.
		FillScores();
		FillRanking();
		hudManager.End();
	}
	
	// Helper coroutine for updating the HUD based on if it is ready or not
	IEnumerator WaitForHUD() {
		// Polls every frame until the HUD reports its references are filled, then shows it.
		while (!commonHUD.filledReferences) {
			yield return new WaitForEndOfFrame(); //Still filling up
		}
		commonHUD.DoShowAll(true);
        commonHUD.DoShowGlows(true, false);
		yield break;
	}
	
	void StartPlayers() {
		playerHolder.BroadcastMessage("OnActionComplete",SendMessageOptions.DontRequireReceiver);
	}
	
	void StopPlayers() {
		playerHolder.BroadcastMessage("OnActionStart",SendMessageOptions.DontRequireReceiver);
		playerHolder.BroadcastMessage("OnGameOver",SendMessageOptions.DontRequireReceiver);
	}
	
	void StartMusicLoop() {
		musicSource = audioManager.PlayAndLoopMusic(musicLoop,Camera.mainCamera.transform);
	}
	
	void ChangeLayerRecursive(GameObject objet, int layer) {
		objet.layer = layer;
		// Recurses depth-first, so every descendant gets the layer.
		for(short i=0; i<objet.transform.childCount; i++) {
			ChangeLayerRecursive(objet.transform.GetChild(i).gameObject,layer);
		}
	}
	
	void FillScores() {
		//First fill the strings
		byte i;
		for(i=0;i<scoreData.Length;i++) {
			scoreData[i] = ""+playerScores[i];
		}

		//Now fabricate the weird sorting numbers
		System.Collections.ArrayList scoreSort = new System.Collections.ArrayList(playerScores.Length);
		for(i=0;i<playerScores.Length;i++) {
			// Encodes the score and the one-based player as a float: score 5 for player 3 becomes
			// 5.3. Sorting then orders by score, and the player can be read back from the first
			// decimal digit.
			scoreSort.Add(float.Parse(playerScores[i].ToString()+"."+(i+1)));
		}
		scoreSort.Sort();
		
		int previousScore = -1;
		int currentPosition = 0;
		// Walks from the highest score to the lowest, and the place only rises when the score
		// changes, so ties share a place. Scores 5,3,5,0 sort to 0.4,3.2,5.1,5.3, which gives
		// places 1,2,1,3.
		for(i=0;i<playerPlaces.Length;i++) {
			string score = scoreSort[playerScores.Length-1-i].ToString();
			int index = int.Parse(score.Substring(score.IndexOf('.')+1,1))-1;
			int value = int.Parse(score.Substring(0,score.IndexOf('.')));
			if(value != previousScore) {
				currentPosition++;
				previousScore = value;
			}
			playerPlaces[index]= (byte)(currentPosition);
		}
	}
	
	void FillRanking() {
		// Tournament mode receives the one-based places plus a zero-based copy for UpdateScores.
		// Otherwise the menu receives the places alone.
		if(menuManager.GetGameMode()) {
			tournamentManager.SetResult(scoreData);
			byte[] positions = new byte[4];
			for(byte j=0; j<4;j++) {
				tournamentManager.UpdatePlayerPosition(playerPlaces[j],j);
				positions[j] = (byte)(playerPlaces[j]-1);
			}
			tournamentManager.UpdateScores(positions);
		} else {
			menuManager.SetResult(scoreData);
			for(byte i=0; i<4;i++) {
				menuManager.UpdatePlayerPosition(playerPlaces[i],i);
			}
		}
	}
}
