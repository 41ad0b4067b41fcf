/*
 * Runs one round of this mode as a state machine that Update advances through currentState. Awake
 * finds the scene's managers, reads the selected players, switches off AI where needed, and moves
 * the state to 1. A coroutine waits for the HUD to go idle and then starts the music and sets
 * readyToPlay, which starts the clock. When the time runs out, the round ends, the faces change,
 * and after showScoreTime the players are ranked by playersScore and the results go to the
 * tournament or the menu. While tunning is on, the D-pad of controller 0 picks and changes tuning
 * values that OnGUI draws on screen.
 */
using System.Collections;
using UnityEngine;

public class FrioCerebralGameState : MonoBehaviour
{					
	public Transform		snowParticles;	
	public int				currentState;
	public float			finishTime;
	public Transform		finishParticles;

	public Transform		eatParticles;
	public GameObject[] players;

	/// <summary>
	/// All remaining [HideInInspector] references are filled by Find lookups in Awake, so they are
	/// null before Awake runs.
	/// </summary>
	[HideInInspector] public TimerManager		timerManager; //get this manager for references
	/// <summary>
	/// Keeps warmSpeed as it was before any tuning change.
	/// </summary>
	[HideInInspector] public float				originalWarmSpeed;
	[HideInInspector] public CommonHUD			commonHUD;
	[HideInInspector] public HudManager			hudManager;
	[HideInInspector] public bool				readyToPlay;
	[HideInInspector] public bool				timeIsRunning		= false;
	[HideInInspector] public float				currentTime;
	[HideInInspector] public CommonRemoteControl commonRemoteControl;
	[HideInInspector] public FrioCerebralAI[]	FCIA;
	/// <summary>
	/// One-based player number; 0 means no winner, and MakeSad then matches no player.
	/// </summary>
	[HideInInspector] public int				winner				= 0;
	[HideInInspector] public FrioCerebralAudioContainer audioContainer;
	[HideInInspector] public AudioManager		audioManager;
	[HideInInspector] public CameraZoom			cameraZoom;
	[HideInInspector] public FaceChanger		faceChanger;	
	[HideInInspector] public bool				hideClock				= false;		

	public selectedPlayer[] playersData;
	public Material[]	playersFaces;	

	private float		initialTime;	
	/// <summary>
	/// Index of the tuning value being edited; the D-pad handling in Update keeps it between 0 and
	/// 4.
	/// </summary>
	private int			tunningSelector		= 0;
	private WiiRemote	playerWiimote;
	[HideInInspector] public FrioCerebralLoadSoundBundles fcLoadSoundBundles;
	private GameStateMaster gameStateMaster;
	private TournamentManager tournamentManager;
	private Menu		menuManager;
	private bool		sorted				= false;	
	private AudioSource mainMusic;
				
	/*Altered variables*/
	public float		showScoreTime		= 4f;
	public bool			tunning				= true;
	public float		powerNeededToEat	= 3f;
	public float		warmSpeed			= 0.5f;
	public float		brainFreezeTime		= 6f;
	public float		brainFreezeLimit	= 0.2f;
	public float		maximumScore		= 100f;

	[HideInInspector]	public int[] playersScore		= new int[4];
	private float		totalTime			= 60f;	
	/// <summary>
	/// Screen-height fraction of the highlight box; it stays in step with tunningSelector, e.g.
	/// selector 2 gives 0.2 + 2 × 0.05 = 0.3, the BrainFreezeTime row.
	/// </summary>
	private float		tunningValueHeight	= 0.2f;
	private float		amountOfTunningVariables = 4f;
	/// <summary>
	/// One-based place of each player, filled by GetPlaces.
	/// </summary>
	private byte[]		playersPlaces		= new byte[4];
	private string[]	textData			= new string[] {"0", "0", "0", "0"};

	private void Awake()
	{
		fcLoadSoundBundles	 = (FrioCerebralLoadSoundBundles)FindObjectOfType(typeof(FrioCerebralLoadSoundBundles));
		faceChanger			 = (FaceChanger)GameObject.Find("FaceChanger").GetComponent(typeof(FaceChanger));
		menuManager			 = (Menu)FindObjectOfType(typeof(Menu));
		tournamentManager	 = (TournamentManager)FindObjectOfType(typeof(TournamentManager));
		audioContainer		 = (FrioCerebralAudioContainer)GameObject.Find("AudioContainer").GetComponent(typeof(FrioCerebralAudioContainer));
		audioManager		 = (AudioManager)GameObject.Find("AudioManager").GetComponent(typeof(AudioManager));
		gameStateMaster		 = (GameStateMaster)GameObject.Find("GameStateMaster").GetComponent(typeof(GameStateMaster));

		// playersData has to be set before DeactivateAI, which indexes it for slots 0 to 3.
		playersData			 = gameStateMaster.getSelectedPlayers();

		DeactivateAI();
		originalWarmSpeed	= warmSpeed;
		FCIA				= (FrioCerebralAI[])FindObjectsOfType(typeof(FrioCerebralAI));
		timerManager		= (TimerManager)GameObject.Find("HUDManager").GetComponent(typeof(TimerManager));
		commonHUD			= (CommonHUD)GameObject.Find ("CommonHUD").GetComponent (typeof(CommonHUD));
		hudManager			= (HudManager)GameObject.Find("HUDManager").GetComponent(typeof(HudManager));
		commonRemoteControl	= (CommonRemoteControl)GameObject.Find("CommonRemoteControl").GetComponent(typeof(CommonRemoteControl));
		commonRemoteControl.DisableCursors();
		// totalTime is copied only here, so later tuning changes to timerManager.Limit do not
		// reach it.
		totalTime			= timerManager.Limit;

		// Moves the state from its inspector value (0 by default) to 1, so the first Update runs
		// the HUD-ready step.
		currentState++;	
		cameraZoom			=(CameraZoom)Camera.main.GetComponent(typeof(CameraZoom));
		MakeHappy();
	}

	/// <summary>
	/// Turns off the FrioCerebralAI component on each of the four players whose playersData entry
	/// has npcPlayer set.
	/// </summary>
	private void DeactivateAI()
	{
		for(int i=0; i<4; i++)
		{
			if(playersData[i].npcPlayer)
			{
				((FrioCerebralAI)players[i].GetComponent(typeof(FrioCerebralAI))).enabled = false;
			}
		}
	}

	private void Update()
	{
		switch(currentState)
		{
			case 1:
				hudManager.Ready();
				// State 2 begins right away, but the clock waits until this coroutine sets
				// readyToPlay.
				StartCoroutine(WaitForHUDAndBegin());
				currentState++;
				break;

			case 2:
				if(readyToPlay && !timeIsRunning)
				{
					// Runs only once, because timeIsRunning stays true after that.
					initialTime	= Time.time;
					finishTime	= initialTime + totalTime;	
					timeIsRunning = true;
				}

				// This is computed even before the clock starts, but the end check below only acts
				// once timeIsRunning is true.
				currentTime = Time.time - initialTime;
				if(timeIsRunning && currentTime > totalTime)
				{
					currentState++;
				}
				break;

			case 3:
				audioManager.Play(audioContainer.mainMusicEnd,Camera.main.transform, 1f,1f,false);
				readyToPlay = false;
				hideClock = true;
				hudManager.Finish();
				MakeSad();
				timerManager.DoPauseTimer(true);				
				// The state goes to 4, where nothing happens, before the coroutine starts, so
				// these end steps run only once.
				currentState++;		
				StartCoroutine(WaitAndShowFinalHUD());
				break;

			case 4:
				break;
		}

		playerWiimote = WiiInput.GetControllerState(0);
		
		if (tunning)
		{
			// Down moves the selector on only while it is below 4, and Up moves it back only while
			// it is above 0, so the values stay 0 to 4.
			if (playerWiimote.GetButtonDown(WiiButton.Down) && 
			    tunningSelector >= 0 && 
			    tunningSelector < amountOfTunningVariables)
			{
				tunningSelector++;
				tunningValueHeight += 0.05F;
			}
			
			if (playerWiimote.GetButtonDown(WiiButton.Up) && 
			    tunningSelector > 0 && 
			    tunningSelector <= amountOfTunningVariables)
			{
				tunningSelector--;
				tunningValueHeight -= 0.05F;
			}
			
			if (playerWiimote.GetButtonDown(WiiButton.Left))
			{
				ChangeValue(-1);
			}
			
			if (playerWiimote.GetButtonDown(WiiButton.Right))
			{
				ChangeValue(1);
			}
		}
	}


	/// <summary>
	/// Sorts the player indices by score, highest first, with a bubble sort, then gives dense
	/// places in which tied scores share a place. For example, scores {10,30,30,5} sort to
	/// {1,2,0,3} and give places: player 0 = 2, player 1 = 1, player 2 = 1, player 3 = 3. It also
	/// turns each score into text for the result screens.
	/// </summary>
	public void	GetPlaces()
	{
		byte[]	ranking	= new byte[] {0,1,2,3};
		int		actualRanking	= 1;
		int		state;

		bool swaped = true;
		
		while(swaped)
		{
			swaped = false;
			
			for(byte i=0; i<3; i++)
			{
				// The strict comparison never swaps equal scores, so tied players keep their index
				// order.
				if( playersScore[ranking[i]] < playersScore[ranking[i+1]] )
				{
					byte temp			= ranking[i];
					ranking[i]			= ranking[i+1];
					ranking[i+1]		= temp;

					swaped = true;	
				}
			}
		}
		
		state = playersScore[ranking[0]];			
		
		for(byte j=0; j<4; j++)
		{
			// The place number goes up only when the score drops, which lets tied players share a
			// place.
			if( playersScore[ranking[j]] < state)
			{					
				state = playersScore[ranking[j]];
				actualRanking++;
			}
			
			playersPlaces[ranking[j]] = (byte)actualRanking;
		}
		
		for(int k=0; k<4; k++)
		{
			textData[k] = playersScore[k].ToString();
		}
	}


	/// <summary>
	/// Adds or subtracts one step (multiplier is ±1) to the value chosen by tunningSelector; the AI
	/// cases change every FrioCerebralAI found in Awake.
	/// </summary>
	private void ChangeValue(int multiplier)
	{
		switch(tunningSelector)
		{
		case 0:
			timerManager.Limit += 1 * multiplier;
			break;
			
		case 1:
			warmSpeed += 0.1f * multiplier;
			break;
			
		case 2:
			brainFreezeTime += 1 * multiplier;
			break;

		case 3:
			brainFreezeLimit += 0.1F * multiplier;
			break;

		case 4:
			maximumScore += 1 * multiplier;
			break;
			
		case 5:
			powerNeededToEat += 0.1F * multiplier;
			break;

		case 6:
			foreach(FrioCerebralAI fromFCIA in FCIA)
			{
				fromFCIA.minSipFrequencyValue += 0.1F * multiplier;
			}
			break;

		case 7:
			foreach(FrioCerebralAI fromFCIA in FCIA)
			{
				fromFCIA.maxSipFrequencyValue += 0.1F * multiplier;
			}
			break;
			
		case 8:
			foreach(FrioCerebralAI fromFCIA in FCIA)
			{
				fromFCIA.IAwarmFrequency += 1 * multiplier;
			}		
			break;
		}
	}

	private void OnGUI()
	{
		if(tunning)
		{
			Rect rectRectangle = new Rect ((float)(Screen.width * 0.1f) ,(float)(Screen.height * 0.2f),300f,200f);
			GUI.Box(rectRectangle,"");
			// The highlight box moves with tunningValueHeight so that it sits over the selected
			// label row.
			Rect rectValue = new Rect ((float)(Screen.width * 0.1f) ,(float)(Screen.height * tunningValueHeight),300f,20f);
			GUI.Box (rectValue, "");
			Rect rectTT = new Rect ((float)(Screen.width*0.1f),(float)(Screen.height*0.2f),300f,20f);

			GUI.Label (rectTT, "TotalTime: " + timerManager.Limit);

			Rect rectWD = new Rect ((float)(Screen.width * 0.1f) ,(float)(Screen.height * 0.25f),300f,20f);
			GUI.Label (rectWD, "WarmDelay: " + warmSpeed);

			Rect rectBT = new Rect ((float)(Screen.width*0.1f),(float)(Screen.height*0.3f),300f,20f);
			GUI.Label (rectBT, "BrainFreezeTime: " + brainFreezeTime);

			Rect rectBL = new Rect ((float)(Screen.width * 0.1f) ,(float)(Screen.height * 0.35f),300f,20f);
			GUI.Label (rectBL, "BrainFreezeLimit: " + brainFreezeLimit);

			Rect rectMS = new Rect ((float)(Screen.width * 0.1f) ,(float)(Screen.height * 0.4f),300f,20f);
			GUI.Label (rectMS, "MaximumScore: " + maximumScore);

			Rect rectMOVER1 = new Rect ((float)(Screen.width * 0.1f) ,(float)(Screen.height * 0.65f),300f,20f);
			GUI.Label (rectMOVER1, "-Move arrows up or down to select variable to change");

			Rect rectMOVER2 = new Rect ((float)(Screen.width * 0.1f) ,(float)(Screen.height * 0.68f),300f,20f);
			GUI.Label (rectMOVER2, "-Move arrows left or right to change the value");
		}
	}

	public void ThereIsAWinner (int playerNumber)
	{
		winner = playerNumber;
		currentState++;
	}

	///
	///CORUTINES
	///
	IEnumerator WaitForHUDAndBegin()
	{
		// Checks the HUD every half second until it reports Idle.
		while (this.hudManager.GetState() != HUDState.Idle)
			yield return new WaitForSeconds(0.5F);			
		audioManager.PlayRandomBox(audioContainer.donaFlorinda,Camera.main.transform, 1f, 1f,false  );
		mainMusic = audioManager.PlayAndLoopMusic(audioContainer.mainMusic,Camera.main.transform);
		// Setting this is what lets Update start the round clock.
		readyToPlay = true;
	}
	
	/// <summary>
	/// Stops the looping music, waits showScoreTime, and uses the sorted flag so the ranking runs
	/// only once.
	/// </summary>
	IEnumerator WaitAndShowFinalHUD()
	{
		Destroy(mainMusic);
		yield return new WaitForSeconds(showScoreTime);
		if (!sorted)
		{	
			sorted = true;
			StartCoroutine(SetRanking());
		}
	}
	
	IEnumerator SetRanking()
	{
		// GetPlaces must run before the results are sent, because they read playersPlaces and
		// textData.
		MakeHappy();
		GetPlaces();
		yield return new WaitForEndOfFrame();

		// A true result sends the results to the tournament manager; otherwise they go to the
		// menu.
		if (menuManager.GetGameMode())
		{
			tournamentManager.SetResult(textData);
			byte[] playerRankings = new byte[4];
			// pasarle el ranking (menos uno) de cada jugador que contiene playersPlaces y el numero de jugador
			for (byte i = 0; i < 4; i++)
			{
				tournamentManager.UpdatePlayerPosition(playersPlaces[i], i);
				// The tournament scores use zero-based places, so first place becomes 0.
				playerRankings[i] = (byte)(playersPlaces[i]-1);
			}
			tournamentManager.UpdateScores(playerRankings);
		}
		else
		{
			menuManager.SetResult(textData);
			for (byte i = 0; i < 4; i++)
			{
				menuManager.UpdatePlayerPosition(playersPlaces[i], i);
			}

		}
		hudManager.End();
		// Unloads the sound bundle loaded by FrioCerebralLoadSoundBundles when the scene started.
		fcLoadSoundBundles.KillBundle();
	}

	void MakeHappy()
	{
		for(int i=0; i<=3;i++)
		{
			faceChanger.ChangeExpressionTo((ChavoCharacters)i, Expressions.Sonrisa);		
		}
	}
	
	/// <summary>
	/// Gives the celebrating face to the player whose index is winner minus 1, and the sad face to
	/// all others.
	/// </summary>
	void MakeSad()
	{
		for(int i=0; i<=3;i++)
		{
			if(winner-1 == i)
			{
				faceChanger.ChangeExpressionTo((ChavoCharacters)i, Expressions.Festejo);				
			}
			else
			{
				faceChanger.ChangeExpressionTo((ChavoCharacters)i, Expressions.Trizteza);	
			}
		}
	}

	void DestroyScene()
	{
		Application.UnloadLevelAssets(Application.loadedLevelName);
	}

}
