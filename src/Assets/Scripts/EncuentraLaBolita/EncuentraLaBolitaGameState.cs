/*
 * Runs one session of a round-based capsule-picking game. Awake finds the scene managers, bumps
 * currentState to 1 and starts CheckSelections, and Update then drives a small state machine:
 * Ready, play, finish, final ranking. During play, cursors report picks through SetScore into
 * per-round fields, and UpdateScore folds these into running totals while updateScore is true,
 * then clears every cursor's pick. Once turnNumber passes numberOfRounds, the state moves on and
 * SetRanking computes places with GetPlaces and sends the results to the tournament or arcade
 * menu.
 */
using UnityEngine;
using System.Collections;

public class EncuentraLaBolitaGameState : MonoBehaviour {
	
	// Preferences
	public int numberOfRounds = 5;
	public float rouletteSpeed = 1;
	public float turnLength = 1;
	public float timeCandiesWillBeShown = 2;
	public float timeToPickCandies = 3;
	public bool tunning = true;
	public float maxSpeedIncreaseMultiplier = 0.5f;
	
	// Data of the players
	public selectedPlayer[] playersData;
	public GameObject[] playersObject;
	
	public Transform candyPrefab;
	public Transform createCandyParticlesPrefab;
	
	/// <summary>
	/// Update reads this as 1 Ready, 2 playing, 3 transition, 4 final results; it stays 0 until
	/// Awake increments it.
	/// </summary>
	[HideInInspector]
	public int currentState;
	
	[HideInInspector]
	public int turnNumber = 1;
	
	[HideInInspector]
	public bool updateScore = true;
	
	public bool timeToPick;
	
	/// <summary>
	/// Points for the current round, written by SetScore and zeroed by UpdateScore once they are
	/// added to the totals.
	/// </summary>
	[HideInInspector]
	public int player1Score, player2Score, player3Score, player4Score;
	
	/// <summary>
	/// Running totals, which UpdateScore copies into playersScore for ranking.
	/// </summary>
	[HideInInspector]
	public int player1CurrentScore, player2CurrentScore, player3CurrentScore, player4CurrentScore;
	
	// References
	[HideInInspector]
	public CommonHUD commonHUD;
	
	[HideInInspector]
	public EncuentraLaBolitaRouletteBehavior ELBRoulette;
	
	HudManager hudManager;
	
	[HideInInspector]
	public CommonRemoteControl commonRC;
	
	[HideInInspector]
	public int[] playersScore = new int[4];
	
	[HideInInspector]
	public AudioManager audioManager;
	
	[HideInInspector]
	public EncuentraLaBolitaAudioContainer ELBAudioContainer;
	
	public EncuentraLaBolitaCapsuleBehavior[] capsulas = new EncuentraLaBolitaCapsuleBehavior[5];
	
	// ROUNDS....
	public GameObject roundsGUITexture;
	/// <summary>
	/// Cursors adjust this count; CheckSelections only verifies picks while it is below 4.
	/// </summary>
	public int numOfCapsulesSelected;
	
	// Variables to control time of events
	float readyStartTime = 3;
	float showScoreTime = 3;
	
	// Booleans
	bool readyToPlay;
	bool readyStartHUD = true;
	bool firstTurn = true;
	
	// Array to know the posicion of each player
	byte[] playersPlaces = new byte[4];
	
	// For the final hud
	string[] textData = new string[4]{"0","0","0","0"};
	
	// Game state prefre...
	GameStateMaster gameStateMaster;
	
	// To show the final HUD only once
	bool finish;
	
	// Managers that receive the final results
	TournamentManager tournamentManager;
	Menu menuManager;
	
	/// <summary>
	/// The GameObject.Find names must match objects in the scene, or the GetComponent calls on them
	/// fail.
	/// </summary>
	void Awake()
	{
		tournamentManager = (TournamentManager)FindObjectOfType(typeof(TournamentManager));
		menuManager = (Menu)FindObjectOfType(typeof(Menu));
		
		// General initializations
		gameStateMaster = (GameStateMaster)GameObject.Find("GameStateMaster").GetComponent(typeof(GameStateMaster));
		playersData = gameStateMaster.getSelectedPlayers();
		DeactivateAI();
		commonHUD = (CommonHUD)GameObject.Find("CommonHUD").GetComponent(typeof(CommonHUD));
		hudManager = (HudManager)GameObject.Find("HUDManager").GetComponent(typeof(HudManager));
		ELBRoulette = (EncuentraLaBolitaRouletteBehavior)GameObject.Find("Roulette").GetComponent(typeof(EncuentraLaBolitaRouletteBehavior));
		commonRC = (CommonRemoteControl)GameObject.Find("CommonRemoteControl").GetComponent(typeof(CommonRemoteControl));
		audioManager = (AudioManager)GameObject.Find("AudioManager").GetComponent(typeof(AudioManager));
		ELBAudioContainer = (EncuentraLaBolitaAudioContainer)GameObject.Find("AudioContainer").GetComponent(typeof(EncuentraLaBolitaAudioContainer));
		
		// This advance the state to 1 to show Ready and play sound
		currentState++;
		
		StartCoroutine(CheckSelections());
	}
	
	/// <summary>
	/// Assumes playersData and playersObject both hold four entries whose indices line up.
	/// </summary>
	void DeactivateAI()
	{
		for(int i = 0; i < 4; i++)
		{
			if(playersData[i].npcPlayer)
			{
				EncuentraLaBolitaAI AI = (EncuentraLaBolitaAI)playersObject[i].GetComponent(typeof(EncuentraLaBolitaAI));
				AI.enabled = false;
				
				if(!Application.isEditor)
					WiiInput.EnableDPD((uint)i);
			}
		}
	}
	
	void Update()
	{
		if(Time.timeScale == 0)
			return;
			
		switch(currentState)
		{
		// Ready Start
		case 1:
			hudManager.Ready();
			StartCoroutine(WaitForHUDAndBegin());
			// Advancing in the same frame keeps case 1 from starting the Ready HUD and its
			// coroutine again.
			currentState++;
			break;
		case 2:
			// Becomes true only after WaitForHUDAndBegin has waited readyStartTime seconds.
			if(readyToPlay)
			{
				// HUD STUFF
				if(readyStartHUD)
				{
					commonHUD.DoShowPlayer(true);
					commonHUD.DoShowGlows(true, false);
					readyStartHUD = false;
				}
				
				// Game State Stuff here...
				if(firstTurn)
				{
					StartCoroutine(ELBRoulette.CreateCandies());
					firstTurn = false;	
				}
				
				if(updateScore)
				{
					UpdateScore();
				}
				
				// If Number of turns played is equals to the number set then
				// go next state
				if(turnNumber == (numberOfRounds+1))
				{
					UpdateScore();
					currentState++;
					hudManager.Finish();
					audioManager.Play(ELBAudioContainer.mainMusicEnd, Camera.main.transform);
				}
			}
			break;
			
		case 3:
			currentState++;
			
			// Something needed to set state to 4 next time
			readyToPlay = false;
			break;
			
		// Manage last state of the game
		case 4:
			// Update keeps landing in case 4 every frame, so this flag starts the final HUD
			// coroutine only once.
			if(!finish)
			{
				finish = true;
				StartCoroutine(WaitAndShowFinalHUD());
			}
			break;
		}
	}
	
	/// <summary>
	/// Loops forever from Awake, checking every 2 seconds.
	/// </summary>
	IEnumerator CheckSelections()
	{
		while(true)
		{
			yield return new WaitForSeconds(2);
			
			// Check if all capsules are selected in order to keep score correct
			if(timeToPick && numOfCapsulesSelected < 4)
			{
				// Bit p is set when some capsule's cap shows player p's color texture, e.g.
				// players 0 and 2 holding capsules gives 0b0101.
				byte allCapsulesActive = 0;
				
				foreach(EncuentraLaBolitaCapsuleBehavior cap in capsulas)
				{
					// Capsules still showing the original texture belong to no one and are
					// skipped.
					if(cap.myCap.transform.renderer.material.mainTexture != capsulas[0].originalColor.mainTexture)
					{
						for(int play=0; play<4; play++)
						{
							if(cap.myCap.transform.renderer.material.mainTexture == ((EncuentraLaBolitaCursorBehavior)playersObject[play].GetComponent(typeof(EncuentraLaBolitaCursorBehavior))).myColor.mainTexture)
							{
								byte val = 1;
								val <<= play;
								allCapsulesActive |= val;
							}
						}
					}
				}
				
				// Shifts the mask right one bit per player; a zero low bit clears that player's
				// pick, so 0b0101 clears players 1 and 3.
				for(int i = 0; i < 4; i++)
				{
					byte val =(byte)(allCapsulesActive & 1);
					if(val == 0)
						((EncuentraLaBolitaCursorBehavior)playersObject[i].GetComponent(typeof(EncuentraLaBolitaCursorBehavior))).ClearPick();
					allCapsulesActive >>= 1;
				}
			}
		}
	}
	
	/// <summary>
	/// playerNumber is 1-based and other values are ignored; the score is overwritten, not added,
	/// so a changed selection replaces the earlier capsule's points.
	/// </summary>
	public void SetScore(int playerNumber, int score)
	{
		switch(playerNumber)
		{
		case 1:
			player1Score = score;
			break;
		case 2:
			player2Score = score;
			break;
		case 3:
			player3Score = score;
			break;
		case 4:
			player4Score = score;
			break;
		}
	}
	
	/// <summary>
	/// For each player, the glow shows whether they scored this round, then the round score is
	/// added to the total and reset; finally every cursor's pick is cleared and updateScore is
	/// switched off until something sets it again.
	/// </summary>
	void UpdateScore()
	{
		if(player1Score > 0)
			commonHUD.DoShowIndividualGlow(0, true, false);
		else
			commonHUD.DoShowIndividualGlow(0, false, true);
		commonHUD.DoAnimateGlow(0);
		player1CurrentScore += player1Score;
		playersScore[0] = player1CurrentScore;
		player1Score = 0;
			
		if(player2Score > 0)
			commonHUD.DoShowIndividualGlow(1, true, false);
		else
			commonHUD.DoShowIndividualGlow(1, false, true);
		commonHUD.DoAnimateGlow(1);
		player2CurrentScore += player2Score;
		playersScore[1] = player2CurrentScore;
		player2Score = 0;
			
		if(player3Score > 0)
			commonHUD.DoShowIndividualGlow(2, true, false);
		else
			commonHUD.DoShowIndividualGlow(2, false, true);
		commonHUD.DoAnimateGlow(2);
		player3CurrentScore += player3Score;
		playersScore[2] = player3CurrentScore;
		player3Score = 0;
			
		if(player4Score > 0)
			commonHUD.DoShowIndividualGlow(3, true, false);
		else
			commonHUD.DoShowIndividualGlow(3, false, true);
		commonHUD.DoAnimateGlow(3);
		player4CurrentScore += player4Score;
		playersScore[3] = player4CurrentScore;
		player4Score = 0;
		
		// Clear temporary data in the cursors so they can select a new capsule
		for(int i = 0; i < 4; i++)
		{
			EncuentraLaBolitaCursorBehavior cursor = (EncuentraLaBolitaCursorBehavior)playersObject[i].GetComponent(typeof(EncuentraLaBolitaCursorBehavior));
			cursor.ClearPick();
		}
		updateScore = false;
	}
	
	/// <summary>
	/// After the Ready delay, starts the looping music and lets case 2 of Update run.
	/// </summary>
	IEnumerator WaitForHUDAndBegin()
	{
		yield return new WaitForSeconds(readyStartTime);
		audioManager.PlayAndLoopMusic(ELBAudioContainer.mainMusicLoop, Camera.main.transform);
		readyToPlay = true;
	}
	
	void OnGUI()
	{
	}
	
	/// <summary>
	/// Leaves showScoreTime seconds for the Finish HUD before ranking.
	/// </summary>
	IEnumerator WaitAndShowFinalHUD()
	{
		yield return new WaitForSeconds(showScoreTime);
		StartCoroutine(SetRanking());
	}
	
	/// <summary>
	/// Sorts player indices by score, highest first, then gives dense places: equal scores share a
	/// place and the next lower score gets the following number.
	/// </summary>
	public void GetPlaces()
	{
		byte[] aux = new byte[]{0,1,2,3};
		int lastPos = 1;
		int lastScore = 0;
		
		bool cambio = true;
		
		while(cambio){
			cambio = false;
			for(byte i = 0; i < 3; i++)
			{
				if(playersScore[aux[i]] < playersScore[aux[i+1]])
				{
					byte k = aux[i];
					aux[i] = aux[i+1];
					aux[i+1] = k;
					cambio = true;
				}
			}
		}

		lastScore = playersScore[aux[0]];
		// Example with scores {10,30,30,5}: aux becomes {1,2,0,3}, so players 1 and 2 get place 1,
		// player 0 gets 2 and player 3 gets 3.
		for(byte i = 0; i < 4; i++)
		{
			if(playersScore[aux[i]] < lastScore)
			{
				lastScore = playersScore[aux[i]];
				lastPos++;
			}
			
			playersPlaces[aux[i]] = (byte)lastPos;
		}
		
		// Scores as text, in player index order, for the result screens.
		for(int i=0; i<4; i++)
			textData[i] = playersScore[i].ToString();
	}
	
	/// <summary>
	/// Disables cursors and computes places, then waits for the end of the frame before reporting;
	/// GetGameMode picks tournament or arcade.
	/// </summary>
	IEnumerator SetRanking()
	{
		commonRC.DisableCursors();
		GetPlaces();
		yield return new WaitForEndOfFrame();
		
		if(menuManager.GetGameMode())
		{
			// Tournament Mode
			tournamentManager.SetResult(textData);
			
			byte[] aux = new byte[4];
			for(byte p=0; p<4; p++)
			{
				tournamentManager.UpdatePlayerPosition(playersPlaces[p], p);
				// The tournament scoring receives zero-based places, so place 1 becomes 0.
				aux[p] = (byte)(playersPlaces[p]-1);
			}
			
			tournamentManager.UpdateScores(aux);
		}
		else
		{
			// Arcade Mode
			menuManager.SetResult(textData);
			
			for(byte p=0; p<4; p++)
				menuManager.UpdatePlayerPosition(playersPlaces[p], p);
		}
		
		// Outside the editor, turns off DPD on all four remotes.
		if(!Application.isEditor)
		{
			for(uint i=0; i<4; i++)
				WiiInput.DisableDPD(i);
		}
		hudManager.End();
	}
}
