/*
 * Runs the match. Start attaches a controller to each of the four planes and waits half a second
 * before telling the HUD it is ready; Update then moves through Intro, Playing, Finish and Win.
 * Planes report their times through PlayerDown and decrement leftPlayers when they crash. Once one
 * or none remain, LastOne ends the round, and on reaching Finish the scores are turned into places
 * and passed to the tournament or menu manager before the ranking screen opens.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Avion/AvionGameState")]
public class AvionGameState : MonoBehaviour {

	public Vector3 positionResetBlocks;
	public float percentPerBlock;
	public AvionState gameState;
	public int blocksPerGame;
	
	//Textures
	public Texture2D Retry, Menu;
	
	//GUI elements
	public GUISkin Skin;

	public GameObject[] gamePlayers;
	AvionPlayer[] players;
	
	AvionAudioContainer audioContainer;
	
	public RotateWorld worldRotator;
	
	CommonRemoteControl commonRemote;
	
	public int leftPlayers = 4;
	
	GameStateMaster masterState;

	
	TournamentManager tournamentManager;
	Menu menuManager;

	//HUD	
	public CommonHUD gameHUD;
	
	public HudManager hudManager;

	bool loaded = false;
	
	void Start () {
		
		audioContainer = FindObjectOfType(typeof(AvionAudioContainer)) as AvionAudioContainer;

		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		menuManager = FindObjectOfType(typeof(Menu)) as Menu;
		
		players = FindObjectsOfType(typeof(AvionPlayer)) as AvionPlayer[];
		
		commonRemote = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;

		masterState = GameObject.Find("GameStateMaster").GetComponent(typeof(GameStateMaster)) as GameStateMaster;
		selectedPlayer[] selectedPlayers = masterState.getSelectedPlayers();
		
		// Orders players by ascending playerNumber so that players[i] is the plane PlayerDown
		// addresses with number i.
		Sort(players);
		
		// Four entries are assumed in both selectedPlayers and gamePlayers. A slot whose npcPlayer
		// flag is set gets AvionHumanPlayer; the others get AvionCPUPlayer.
		for(byte i = 0 ; i < 4 ; i++) {
			
			if(selectedPlayers[i].npcPlayer) {
				gamePlayers[i].AddComponent(typeof(AvionHumanPlayer));
			}
			else {
				gamePlayers[i].AddComponent(typeof(AvionCPUPlayer));
			}
		}


		commonRemote.DisableCursors();

		StartCoroutine(WaitForReady());

		gameState = AvionState.Intro;

	}

	IEnumerator WaitForReady() {
		yield return new WaitForSeconds(0.5f);
		hudManager.Ready();
		loaded = true;
	}
	
	void Update () {

		// Nothing runs until WaitForReady has called hudManager.Ready.
		if(!loaded) {
			return;
		}

		switch(gameState) {

			case AvionState.Intro :
				if(hudManager.GetState() == HUDState.Idle) {
					gameState = AvionState.Playing;
					gameHUD.DoShowAll(true) ;
					gameHUD.DoShowScore(false);
					gameHUD.DoShowClock(false);
					gameHUD.DoShowGlows(false, true);
					audioContainer.PlayMusic();
					for(byte k = 0; k < 4; k++) {
						gameHUD.DoUpdateScore(k, 1);
					}
				}
			break;

			case AvionState.Playing :
				// flag keeps LastOne from starting again on later frames while leftPlayers stays
				// at 1 or below.
				if(leftPlayers <= 1 && flag) {
					flag = false;
					StartCoroutine(LastOne());
				}	
			break;

			case AvionState.Finish :
				if(hudManager.GetState() == HUDState.Idle) {
				
					// Switching to Win first makes this block run only once.
					gameState = AvionState.Win;
					SortPlaces();
					
					for (int i = 0; i < players.Length; i++) {
						playersPlaces[i] = players[i].playerPosition;
						playersScores[i] = "";
					}
					
				
					if(menuManager.GetGameMode() == true) {
						tournamentManager.SetResult(playersScores);
						
						byte [] nextRanking= new byte[4];
						
						for (byte tm  = 0; tm < 4; tm++) {
							tournamentManager.UpdatePlayerPosition((byte) playersPlaces[tm], tm);		
							// Places are 1-based and the tournament ranking is 0-based, so place 2
							// becomes 1.
							nextRanking[tm] = (byte) (playersPlaces[tm] - 1);
						}
						tournamentManager.UpdateScores(nextRanking);
					}
					else	 {
						menuManager.SetResult(playersScores);
						
						for (byte m  = 0; m < 4; m++) {
							menuManager.UpdatePlayerPosition((byte) playersPlaces[m], m);
						}
						
					}

					LaunchRanking();
				}
			break;

			case AvionState.Paused :
			break;

			case AvionState.Win :
			break;

		}



	}
	
	bool flag=true;
	[HideInInspector]
	public int rankingOfPlayers = 1;
	
	int [] playersPlaces = new int[4];
	string [] playersScores = new string[4];	

	void LaunchRanking() {
		gameHUD.DoShowAll(false);
		hudManager.End();
	}

	/// <summary>
	/// Exchange sort that compares every pair in both orders; after all passes targets is ascending
	/// by playerNumber. It loops over players.Length, so targets must be the players array or at
	/// least as long.
	/// </summary>
	void Sort (AvionPlayer[] targets) {
		for (int j  = 0; j < players.Length; j++) {
			for (int i = 0; i < players.Length; i++) {
				if (targets[j].playerNumber < targets[i].playerNumber) {
					AvionPlayer tmp = targets[j];
					targets[j] = targets[i];
					targets[i] = tmp				;
				}
			}
		}
	}
	
	/// <summary>
	/// Orders the four players by score, highest first, then gives tied scores the same place
	/// without gaps: scores 10.2, 8.0, 8.0 and 5.1 give places 1, 2, 2 and 3. Score is the last
	/// time a plane reported, so planes that survived longer place higher.
	/// </summary>
	void SortPlaces() {
		byte[] targetPlayers = {0, 1, 2, 3} ;
		int[] players_places = {1, 1, 1, 1} ;
		int count = 1;
		float previous_time = 0;
		bool swapped = true;

		while (swapped) {
			swapped = false;
			for (byte i = 0; i < 3; i++) {
				if (players[targetPlayers[i]].score < players[targetPlayers[i+1]].score) {
					byte tmp = targetPlayers[i];
					targetPlayers[i] = targetPlayers[i+1] ;
					targetPlayers[i+1] = tmp;
					swapped = true;
				}
			}
		}
		
		previous_time = players[targetPlayers[0]].score;
		for (byte i = 0; i < 4; i++) {
			if (players[targetPlayers[i]].score < previous_time) {
				previous_time = players[targetPlayers[i]].score ;
				count++;
			}
			
			players_places[(targetPlayers[i])] = (byte) count;
		}
		
		for (int i = 0; i < players.Length; i++) {
			players[i].playerPosition = players_places[i];
		}		
	}
	
	
	public void PlayerDown(byte playerNumber, float time) {
		players[playerNumber].score = time;
	}
	
	IEnumerator LastOne() {
				
		SendMessage("TimeDown", SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(2.0f);
		
		hudManager.Finish();
		
		gameState = AvionState.Finish;
		yield return 0;
	}


}
