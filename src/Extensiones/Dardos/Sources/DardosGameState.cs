/*
 * Runs a round of darts as a state machine in Update. Start builds a disabled human or CPU
 * controller on each of the four player objects, and Intro waits for the HUD to go idle before
 * starting the timer, enabling the players and starting the music. GamePlay ends when time runs
 * out or no balloons remain, and meanwhile prompts the game master to talk every 3 seconds. Finish
 * disables players and cursors, and Stop waits for the HUD again before ranking players, reporting
 * to the tournament or menu manager and unloading the voice bundle. UpdateScore adds points and
 * lowers ballonCount.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Dardos/DardosGameState")]
public class DardosGameState : MonoBehaviour {

	//eDitor
	public int[] playersScores;
	public Color[] playersColors;
	public AudioClip[] gameMusic;
	public AudioClip rewardSnd;
	public AudioClip specialRewardSnd;
	public HudManager gameHUDMan;
	public TimerManager gameTimer;
	public GameObject[] players = new GameObject[4];
	public DardosGameMaster gameMaster;
	public DardosState gameState;
	[HideInInspector] public AudioManager audioManager; 
	public CommonRemoteControl playersCursors;
	public AudioClip[] endMenuSounds;
	
	private float lapse;
	
	//NEW
	public AudioClip boardSound;
	public DardosNewSpecialBallon dardosNewSB;
	[HideInInspector] public bool gameIsFinished = false;
	[HideInInspector] public byte ballonCount;

	//private
	private GameStateMaster masterState;
	/// <summary>
	/// Row i holds the two values passed to CreateCPUPlayer for player i.
	/// </summary>
	private float[,] iaCPUValues = new float[,]{{0.5f,0.5f},{0.4f,0.6f},{0.8f,0.3f},{0.5f,0.7f}};
	public Vector2 cpuBoardLimit;	//screen fraction: start, range
	public float cpuThrowForce;
	private selectedPlayer[] playerSettings;
	/// <summary>
	/// 1-based place for each player index, filled by GetPlaces.
	/// </summary>
	private byte[] playersPlaces= new byte[4];
	/// <summary>
	/// Scores as strings, handed to the menu or tournament manager.
	/// </summary>
	private string[] textData = new string[]{"0","0","0","0"};
	
	private TournamentManager tournamentManager;
	private Menu menuManager;
	public AudioClip[]  explodeSound;

	private AudioSource mainMusic;
	
	[HideInInspector] public DardosLoadSoundBundles dardosLoadSoundBundles;
	
	public DardosGUIManager dardosGUI;	
	
	private void Awake () {
		dardosLoadSoundBundles = (DardosLoadSoundBundles)FindObjectOfType(typeof(DardosLoadSoundBundles));
		audioManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
		menuManager = (Menu)FindObjectOfType(typeof(Menu));
		tournamentManager = (TournamentManager)FindObjectOfType(typeof(TournamentManager));
	}

	// Use this for initialization
	private void Start () {
		playersScores = new int[4];
		masterState = GameObject.Find("GameStateMaster").GetComponent(typeof(GameStateMaster)) as GameStateMaster;
		playerSettings = masterState.getSelectedPlayers();
		
		GameObject[] numberOfBalloons = GameObject.FindGameObjectsWithTag("Balloon"); 
		// Starts from the number of Balloon-tagged objects in the scene; play ends when this falls
		// below 1.
		ballonCount = (byte)numberOfBalloons.Length;
		
		//Creating players
		for (int i = 0; i < 4; i++)
		{
			// npcPlayer true selects the human controller; both kinds start disabled and are
			// enabled when Intro ends.
			if(playerSettings[i].npcPlayer == true)
			{
				DardosHumanPlayer temp = (DardosHumanPlayer)players[i].AddComponent(typeof(DardosHumanPlayer));
				temp.enabled = false;	
				if(!Application.isEditor)
					WiiInput.EnableDPD((uint)i);
			}
			else
			{
				DardosCPUPlayer temp = (DardosCPUPlayer)players[i].AddComponent(typeof(DardosCPUPlayer));
				temp.enabled = false;	
				temp.playerNumber = i;
				temp.CreateCPUPlayer(iaCPUValues[i,0], iaCPUValues[i, 1]);
				temp.setPlayer(cpuBoardLimit, cpuThrowForce);
			}
		}
		
		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		playersCursors.DisableCursors();
		for (byte count = 0; count < 4; count++) 
		{ 
			// Cursor ownership mirrors the same npcPlayer flags.
			playersCursors.humanPlayer[count] = playerSettings[count].npcPlayer;
		}

		StartCoroutine(StartBoardSound());
	}
	
	private IEnumerator StartBoardSound()
	{
		// The board loop starts 3 s after Start.
		yield return new WaitForSeconds(3.0f);
		
		audioManager.PlayAndLoopMusic(boardSound, this.transform);
		yield break;	
	}
	
	// Update is called once per frame
	private void Update () {
		switch(gameState)
		{
		case DardosState.Intro:	//Prepatring for Playing
			if (gameHUDMan.GetState()==HUDState.Idle)
			{
				gameTimer.startTimer();
				
				//Activating Players
				for (int i = 0; i < 4; i++)
				{
					DardosPlayer tempPlayer = (DardosPlayer)players[i].GetComponent(typeof(DardosPlayer));
					tempPlayer.Activate(true, playersColors[i], "jugador");
					if(playerSettings[i].npcPlayer == true)
					{
						DardosHumanPlayer temp = (DardosHumanPlayer)players[i].GetComponent(typeof(DardosHumanPlayer));
						temp.enabled = true;
					}
					else
					{
						DardosCPUPlayer temp = (DardosCPUPlayer)players[i].GetComponent(typeof(DardosCPUPlayer));
						temp.enabled = true;
					}
				}		
				playersCursors.EnableCursors();
				// Advances to the next DardosState value, so this branch runs only once.
				gameState++;
				playMusic(1, true);
			}
			break;
		case DardosState.GamePlay: //Playing
			// From 10 s left, gameIsFinished is set, which DardosNewSpecialBallon checks before
			// spawning replacements.
			if(gameTimer.getRemainingTime() <= 10.0f)
				gameIsFinished = true;
			
			if (gameTimer.getRemainingTime() <= 0 || ballonCount < 1)
				gameState++;
			
			//GameMasterCounter
			lapse += Time.deltaTime;
			if (lapse >= 3.0f) 
			{
				// Random.value * 2 rounded gives 0, 1 or 2, which SetState maps to master states 2
				// to 4, the three talk animations. For example, 0.8 becomes 1.6, rounds to 2 and
				// selects state 4.
				gameMaster.SetState((byte)Mathf.RoundToInt(Random.value * 2.0f));
				lapse = 0;
			}
		
			break;
		case DardosState.Finish:	//Finishing
			gameIsFinished = true;
			playersCursors.DisableCursors();
			Destroy(mainMusic);
			for (int i = 0; i < 4; i++)
			{
				DardosPlayer tempPlayer = (DardosPlayer)players[i].GetComponent(typeof(DardosPlayer));
				tempPlayer.Activate(false, playersColors[i], "jugador");
				if(playerSettings[i].npcPlayer == true)
				{
					DardosHumanPlayer temp = (DardosHumanPlayer)players[i].GetComponent(typeof(DardosHumanPlayer));
					temp.enabled = false;
				}
				else
				{
					DardosCPUPlayer temp = (DardosCPUPlayer)players[i].GetComponent(typeof(DardosCPUPlayer));
					temp.GameFinished();
					temp.enabled = false;
				}
				playersCursors.DoHoldCursor(i,false);
			}
			//set player 1
			gameHUDMan.Finish();
			playersCursors.humanPlayer[0] = true;
			audioManager.Play(gameMusic[2], Camera.main.transform);
			// Finish lasts one frame; Stop then waits for the HUD to become idle.
			gameState++;
			break;
		case DardosState.Stop:	//Finished
			if ((gameHUDMan.GetState()==HUDState.Idle))
			{
				StartCoroutine(SetRanking());
				// Moving to End at once keeps the ranking coroutine and the bundle unload from
				// repeating.
				gameState = DardosState.End;
				dardosLoadSoundBundles.KillBundle();
			}
			break;
		case DardosState.End:
			break;	
		}
	}
	
	/// <summary>
	/// playerNumber must be 0 to 3; each call also removes one balloon from the count.
	/// </summary>
	public void UpdateScore(int playerNumber, int points)
	{
		playersScores[playerNumber] += points;
		ballonCount--;
	}
	
	public void SetGameState(int newState)
	{
		gameState = (DardosState) newState;
	}
	
	private void playMusic(int CurrentClip, bool isLoop)
	{
		if (CurrentClip==1)
			mainMusic = audioManager.PlayAndLoopMusic(gameMusic[CurrentClip],Camera.main.transform);
		else
			audioManager.Play(gameMusic[CurrentClip], Camera.main.transform);
	}
	
	/// <summary>
	/// Bubble-sorts player indices by descending score, then assigns places where ties share a
	/// place. Scores {10,30,30,5} sort to indices 1,2,0,3 and give places 2,1,1,3 for players 0 to
	/// 3.
	/// </summary>
	public void GetPlaces()
	{
		byte[] positions = new byte[] {0,1,2,3};
		int place = 1;
		int temp=0;
		
		bool flag = true;
		while(flag)
		{
			flag = false;
			for(byte i = 0; i < 3; i++)
			{
				// Strict < leaves equal scores in index order, so the loop ends after a pass with
				// no swap.
				if (playersScores[positions[i]] < playersScores[positions[i+1]])
				{
					byte w = positions[i];
					positions[i] = positions[i+1];
					positions[i+1] = w;
					flag = true;
				}
				
			}
		}
		temp = playersScores[positions[0]];
		place = 1;
		for(byte i2 = 0; i2 < 4; i2++)
		{
			// The place rises by one only when the score drops, not by the size of a tie.
			if(playersScores[positions[i2]] < temp)
			{
				temp = playersScores[positions[i2]];
				place += 1;
			}
			playersPlaces[positions[i2]] = (byte)place;
		}
		for (int i3 = 0; i3 < 4; i3++)
		{
			textData[i3]=playersScores[i3].ToString();
		}
		
	}
	
	private IEnumerator SetRanking()
	{
		GetPlaces();
		
		// 2 s pause before results are sent.
		yield return new WaitForSeconds(2.0f);
		
		if (menuManager.GetGameMode())
		{
			tournamentManager.SetResult(textData);
			byte[] tempData = new byte[4];
			for (byte i = 0; i < 4; i++)
			{
				tournamentManager.UpdatePlayerPosition(playersPlaces[i],i);
				// The tournament takes places 0-based, so place 1 becomes 0.
				tempData[i] = (byte)(playersPlaces[i]-1);
			}
			tournamentManager.UpdateScores(tempData);
		}
		else
		{
			menuManager.SetResult(textData);
			for (byte i = 0; i < 4; i++)
			{
				menuManager.UpdatePlayerPosition(playersPlaces[i],i);
			}
		}
		gameHUDMan.End();
		yield break;	
	}
}
