/*
 * Runs a four-player minigame round. Start spawns each selected character under its player slot,
 * adds a disabled human or NPC control component, and assigns the slot's player enum. Update moves
 * the camera along a path every frame. From 0.5 s after Start it also steps gameState from Intro
 * through GamePlay and Finish to Stop by adding one each time, so the enum values must follow in
 * that order. Scores arrive through UpdateScores, and EndHUD ranks them and reports the places to
 * the tournament or menu manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CazaTesorosGameState : MonoBehaviour {

	public Transform [] prizesPrefabs;
	public Transform [] charactersPrefab = new Transform[4];    
	public Transform particlesPrefab;
    public int[] charactersOrder = new int[4];
	public GameObject[] players = new GameObject[4];
	public CazaTesoroState gameState;
	public CommonHUD commonHUD;
	public HudManager hudManager;
    public TimerManager timerManager;
	private float waitTime = 0.1f;
	/// <summary>
	/// Filled per slot in Start, this picks which control component Start adds and which one Update
	/// later enables or disables.
	/// </summary>
	private bool[] playersData = {true,true,true,true};
	private CommonRemoteControl playersCursors;
	private bool filledHUD = false;
	public bool gameOver = false;
	private GameStateMaster gameStateMaster;
    public Transform[] myPathCam = new Transform[2];
    /// <summary>
    /// Camera path progress from 0 to 1. It grows by 0.015 per frame, not per second, so the path
    /// takes 67 frames.
    /// </summary>
    private float a = 0; 
	private bool rotate = true;
	public AudioClip mainMusic;
    private AudioManager audioManager;
    private AudioSource loopMainMusic;
	private bool playingIntro = false;
	private TournamentManager tournamentManager;
	private Menu menuManager;
	private bool finishGame = true;
	private bool isReadyForReady = false;

    [HideInInspector]
    public CazaTesorosLoadSoundBundles cazaTesorosLoadSoundBundles;

	/// <summary>
	/// Every slot starts in place 1, and EndHUD overwrites these with ranks in which tied scores
	/// share a place.
	/// </summary>
	private byte[] playersPlaces = {1, 1, 1, 1};
    private string[] textData = {"","","",""};
	private int[] scorePlayer = new int[4];

	void Start () {
        cazaTesorosLoadSoundBundles = (CazaTesorosLoadSoundBundles)FindObjectOfType(typeof(CazaTesorosLoadSoundBundles));
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		menuManager = (Menu)FindObjectOfType(typeof(Menu));
		GameObject gameStateObj = GameObject.Find("GameStateMaster");   
        audioManager = (AudioManager)GameObject.Find("AudioManager").GetComponent(typeof(AudioManager));
        playingIntro = false;
		gameStateMaster = (GameStateMaster)gameStateObj.GetComponent(typeof(GameStateMaster));
		selectedPlayer[] selectedPlayesObj = gameStateMaster.getSelectedPlayers();
		// Assumes getSelectedPlayers returns at least four entries and that players holds four
		// slots.
		for (byte i = 0;i<4;i++) {
			charactersOrder[i] = (int)selectedPlayesObj[i].characterNumber;
			playersData[i] = selectedPlayesObj[i].npcPlayer;
		}
		for (int i = 0; i < selectedPlayesObj.Length; i++) { 
		 	// The slot's characterNumber indexes charactersPrefab, so it must be below that
		 	// array's length.
		 	Transform instanceCharacter = (Transform)Instantiate(charactersPrefab[charactersOrder[i]], players[i].transform.position, players[i].transform.rotation);
		 	instanceCharacter.parent = players[i].transform;
			((CazaTesorosPlayer)players[i].GetComponent(typeof(CazaTesorosPlayer))).enabled = true;
			((MoveController)players[i].GetComponent(typeof(MoveController))).enabled = true;
		}
		for (int i = 0; i < 4; i++) {
			CazaTesorosHumanPlayer humanPlayer;
			CazaTesorosNPCPlayer npcPlayer;
			switch (playersData[i]) {
				case true :
					humanPlayer = (CazaTesorosHumanPlayer)players[i].AddComponent(typeof(CazaTesorosHumanPlayer));
					// The component is added disabled so no one moves during Intro; Update enables
					// it once the HUD is idle.
					humanPlayer.enabled = false;
					break;
				case false :
					npcPlayer = (CazaTesorosNPCPlayer)players[i].AddComponent(typeof(CazaTesorosNPCPlayer));
					npcPlayer.enabled = false;
					break;
			}    
        	// Slot index 0 to 3 maps to player1 to player4, and UpdateScores uses that mapping to
        	// route each score back to the same index.
        	switch(i) {
            	case 0 : 
                	((CazaTesorosPlayer)players[i].GetComponent(typeof(CazaTesorosPlayer))).thisPlayer = CazaTesorosPlayerEnum.player1;
               		break;
            	case 1 :
                	((CazaTesorosPlayer)players[i].GetComponent(typeof(CazaTesorosPlayer))).thisPlayer = CazaTesorosPlayerEnum.player2;
                	break;
            	case 2 :
                	((CazaTesorosPlayer)players[i].GetComponent(typeof(CazaTesorosPlayer))).thisPlayer = CazaTesorosPlayerEnum.player3;
                	break;
            	case 3 :   
                	((CazaTesorosPlayer)players[i].GetComponent(typeof(CazaTesorosPlayer))).thisPlayer = CazaTesorosPlayerEnum.player4;
                	break;
        	}
      
		}
		commonHUD = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
		StartCoroutine(DoWaitForHUDReferences());
		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
	 	playersCursors.DisableCursors();
		// Until this coroutine sets isReadyForReady, Update only moves the camera.
		StartCoroutine(DoWaitForHudManager());
		gameState = CazaTesoroState.Intro;
	}

	public void UpdateScores(CazaTesorosPlayerEnum playerNum, int scoreNum){
		switch (playerNum) {
		case CazaTesorosPlayerEnum.player1:
			scorePlayer[0] = scoreNum;
			commonHUD.DoUpdateScore(0,scoreNum);
			break;
		case CazaTesorosPlayerEnum.player2:
			scorePlayer[1] = scoreNum;
			commonHUD.DoUpdateScore(1,scoreNum);
			break;
		case CazaTesorosPlayerEnum.player3:
			scorePlayer[2] = scoreNum;
			commonHUD.DoUpdateScore(2,scoreNum);
			break;
		case CazaTesorosPlayerEnum.player4:
			scorePlayer[3] = scoreNum;
			commonHUD.DoUpdateScore(3,scoreNum);
			break;
		}
	}

	IEnumerator DoWaitForHudManager() {
		yield return new WaitForSeconds(0.5f);	
		hudManager.Ready();
		isReadyForReady = true;
		yield return 0;
	}

	/// <summary>
	/// Instead of looping, each run waits waitTime and, if the HUD is not ready, starts a fresh
	/// copy of itself. This repeats every 0.1 s until filledReferences is true.
	/// </summary>
	IEnumerator DoWaitForHUDReferences(){
		yield return new WaitForSeconds(waitTime); 
		if (commonHUD.filledReferences) {
			filledHUD = true;
			StopCoroutine("DoWaitForHUDReferences");
			yield return 0;
		} else {
			StartCoroutine(DoWaitForHUDReferences());
		}
		yield return 0;
	}

    void Update() {
		if(a < 1) {
			a+= 0.015f;
			iTween.PutOnPath(Camera.mainCamera.gameObject, myPathCam , a);
			if(rotate) {
				// The rotate flag ensures the 8-second rotation tween is started only once.
				iTween.RotateTo(Camera.mainCamera.gameObject, new Vector3(42, 0 , 0), 8.0f);
				rotate = false;
			}
		}
		if(!isReadyForReady) return;
		switch (gameState) {
		    case CazaTesoroState.Intro:
		        if (hudManager.GetState() == HUDState.Idle) {
		            for (byte i = 0; i < 4; i++) {
						if(playersData[i]){
		                	((CazaTesorosHumanPlayer)players[i].GetComponent(typeof(CazaTesorosHumanPlayer))).enabled = true;
						} else {
							((CazaTesorosNPCPlayer)players[i].GetComponent(typeof(CazaTesorosNPCPlayer))).enabled = true;
						}
		            }
		            // If the HUD references are not filled yet, the clock is neither shown nor
		            // started.
		            if (filledHUD==true) { //Clock Management
		                commonHUD.DoShowPlayer(true);
		                commonHUD.DoShowClock(true);
		                timerManager.startTimer();
		            }
		            gameState = gameState + 1; //Go to next Game State
		        }
		        break;

		    case CazaTesoroState.GamePlay:
		        // Time.deltaTime is zero while Time.timeScale is zero, so timing is skipped while
		        // the game is paused.
		        if(Time.deltaTime <= 0) return;
		
				if(!playingIntro) {
                    loopMainMusic = audioManager.PlayAndLoopMusic(mainMusic, Camera.main.transform);
					playingIntro = true;
				}
				
		        // This is started anew each GamePlay frame, and its body runs up to its yield at
		        // once, so gameOver is updated within this same frame.
		        StartCoroutine("DoWaitForTimeActions");  // Manage the time from the game and the HUD
		        if (gameOver==true) {
					gameState = gameState + 1; // Go to next Game State
		        }
		        break;

		    case CazaTesoroState.Finish:
		        for (byte i = 0; i < 4; i++) {
					if(playersData[i]){
		            	((CazaTesorosHumanPlayer)players[i].GetComponent(typeof(CazaTesorosHumanPlayer))).enabled = false;
					} else {
                        ((CazaTesorosNPCPlayer)players[i].GetComponent(typeof(CazaTesorosNPCPlayer))).enabled = false;
					}
                    MoveController playerController = (MoveController)players[i].GetComponent(typeof(MoveController));
					playerController.EnableMoveController = false;
					((Animation)players[i].GetComponentInChildren(typeof(Animation))).Play(playerController.idleSequence);
		        }
		        hudManager.Finish();	
                Destroy(loopMainMusic);
		        gameState = gameState + 1;  //Go to next Game State
				for (int i = 0; i < 4; i++) { // Parar los personajes que estén corriendo
                    MoveController playerController = (MoveController)players[i].GetComponent(typeof(MoveController));
					if (playerController.enableMoveController) {
						playerController.EnableMoveController = false;
						((Animation)players[i].GetComponentInChildren(typeof(Animation))).Play(playerController.idleSequence);
					}
				}
		        if (filledHUD) {
		            commonHUD.DoShowClock(false);
		        }
		        break;

			case CazaTesoroState.Stop:
				// finishGame makes sure the bundle is released and EndHUD is scheduled only once,
				// 1.2 s after the HUD returns to idle.
				if (hudManager.GetState() == HUDState.Idle && finishGame) {
					finishGame = false;
                    cazaTesorosLoadSoundBundles.KillBundle();
					Invoke("EndHUD", 1.2f);
				}
				break;
		}
    }

	IEnumerator DoWaitForTimeActions() {
        // Example: with Limit 60 and 15 seconds remaining, (60 - 15) / 60 = 0.75 of the clock.
        commonHUD.clockPercent = (timerManager.Limit - timerManager.getRemainingTime()) / timerManager.Limit;
		if (timerManager.isDangerTime()) {
			if (filledHUD == true) commonHUD.DoAlarmClock(true);
		}
		if (commonHUD.clockPercent >= 1 || timerManager.getRemainingTime() <= 0) { 
			gameOver = true;
		}
		yield return new WaitForSeconds(0);
    }

	public void SetGameState(int newState) {
		// The int is cast directly, so callers pass the enum's numeric value.
		gameState = (CazaTesoroState)newState;
	}

	public void EndHUD() {
		// Bubble sort of slot indices by descending score. It swaps only on a strict less-than, so
		// tied slots keep their slot order.
		bool swapped = true;
		int[] orderHUD = new int[]{0,1,2,3};
		while (swapped == true) {
			swapped = false;
			for (int i = 0; i < 3; i++) {
				if (scorePlayer[orderHUD[i]] < scorePlayer[orderHUD[i+1]]) {
					int temp = orderHUD[i];
					orderHUD[i] = orderHUD[i+1];
					orderHUD[i+1] = temp;
					swapped = true;
				}
			}
		}
		// Dense ranking, where a place only rises when the score changes. Example: scores 5, 9, 5,
		// 2 sort to slots 1, 0, 2, 3, giving places 2, 1, 2, 3 for slots 0 to 3.
		byte placeOrder = 1;
		int lastPoints = scorePlayer[orderHUD[0]];
		for (int i = 0; i < 4; i++) {
			if(scorePlayer[orderHUD[i]] != lastPoints) {
				placeOrder++;
				lastPoints = scorePlayer[orderHUD[i]];
			}
			playersPlaces[orderHUD[i]] = placeOrder;
			// textData holds each slot's score as text, indexed by slot rather than by rank.
			textData[orderHUD[i]] = lastPoints.ToString();
		}
		
		if (menuManager.GetGameMode()) {
			tournamentManager.SetResult(textData);
			byte[] eliminateCharacter = new byte[4];
			for (byte i = 0; i < 4; i++) {
				tournamentManager.UpdatePlayerPosition(playersPlaces[i], i);
				// Converts each place to zero-based, so first place becomes 0.
				eliminateCharacter[i] = (byte)(playersPlaces[i] - 1);
			}
			tournamentManager.UpdateScores(eliminateCharacter);
		} else {
			menuManager.SetResult(textData);
			for (byte i = 0; i < 4; i++) {
				menuManager.UpdatePlayerPosition(playersPlaces[i], i);
			}
		}
		// End is called only after the results have been passed to the tournament or menu manager.
		hudManager.End();
	}
}
