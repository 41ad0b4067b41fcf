/*
 * Runs one round of the minigame as a state machine that Update steps through. Awake gathers scene
 * objects and moves to state 1, where the HUD shows its ready prompt and a coroutine polls until
 * the HUD is idle. State 2 times the round and watches for a hot mouth, state 3 ends play, and
 * state 4 shows scores once. readyToPlay, set by the polling coroutine and cleared in state 3, is
 * what PozoleAI reads to know play is live. After the score screen, places from playersScore go to
 * the tournament or the menu, and the sound bundle is unloaded.
 */
using UnityEngine;
using System.Collections;

public class PozoleGameState : MonoBehaviour
{
	public AudioClip testAudio;
	public AudioClip testAudio2;
	public AudioClip testAudio3;
	public AudioClip testAudio4;
	private float timeSinceGameStart;
	public float finalShakeTime = 0.5f;
	public float minSipFrequency = 0.1f;
	public float maxSipFrequency = 0.3f;
	public float lenghtTime = 30;
	public int sipsForSteam = 10;
	public float sipsToGetTheMouthHot = 50;
	public float showScoreTime = 4;
	[HideInInspector]
	public float steamDuration = 1;
	
	//global variables
	public GameObject[] players;
	public GameObject steamPrefab;
	public GameObject finalSteamPrefab;
	[HideInInspector]
	public int[] playersScore = new int[4];
	[HideInInspector]
	public Transform winner;
	[HideInInspector]
	public bool theresAWinner = false;
	[HideInInspector]
	public float currentTime = 0.0f;
	[HideInInspector]
	public float finishTime;
	[HideInInspector]
	public float initialTime;
	[HideInInspector]
	public bool readyToPlay = false;
	[HideInInspector]
	public bool gotTheTime = false;
	[HideInInspector]
	public int currentState = 0; 
	[HideInInspector]
	public bool timesUp = false;
	public selectedPlayer[] playersData;
	private PozoleAI playerAI;
	private HudManager hudManager;
	private bool showFinalHUD;
	public PozoleAudioContainer audioContainer;
	[HideInInspector]
	public AudioManager audioManager;
	private AudioSource source;
	private CameraShake cameraShake;
	private WiiRemote playerWiimote;
	private AudioSource mainMusic;
	[HideInInspector]
	public GameStateMaster gameStateMaster;
	[HideInInspector]
	public CommonHUD commonHUD;
	PozolePlayerActions winnerPA;
	[HideInInspector]
	public FaceChanger faceChanger;
	public Material[] playersFaces;
	public CommonRemoteControl commonRC;
	
	private PozolePlayerActions[] pozoleIC = new PozolePlayerActions[4];
	private PozolePlayerActions[] pozolePA = new PozolePlayerActions[4];
	private byte[] playersPlaces = new byte[4];
	private string[] textData = new string[]{"0","0","0","0"};
	private TournamentManager tournamentManager;
	private Menu menuManager;
	
	[HideInInspector]
	public PozoleLoadSoundBundle bundleScript;
	private bool sorted = false;
	
	
	// Use this for initialization
	void Awake ()
	{
		faceChanger = (FaceChanger)GameObject.Find("FaceChanger").GetComponent(typeof(FaceChanger));
		
		menuManager = (Menu)FindObjectOfType(typeof(Menu));
		tournamentManager = (TournamentManager)FindObjectOfType(typeof(TournamentManager));
		
		commonHUD = (CommonHUD)GameObject.Find ("CommonHUD").GetComponent(typeof(CommonHUD));
		commonRC = (CommonRemoteControl)GameObject.Find ("CommonRemoteControl").GetComponent(typeof(CommonRemoteControl));
		audioManager = (AudioManager)GameObject.Find("AudioManager").GetComponent(typeof(AudioManager));
		audioContainer = (PozoleAudioContainer)GameObject.Find("AudioContainer").GetComponent(typeof(PozoleAudioContainer));
		gameStateMaster = (GameStateMaster)GameObject.Find("GameStateMaster").GetComponent(typeof(GameStateMaster));
		bundleScript = (PozoleLoadSoundBundle)FindObjectOfType(typeof(PozoleLoadSoundBundle));
		// playersData must be filled before DeactivateAI, which indexes its first four entries.
		playersData = gameStateMaster.getSelectedPlayers();
		
		DeactivateAI ();
		// pozolePA is filled by scene names Player1 to Player4, so index 0 holds Player1; the win
		// check uses pozoleIC, taken from the players array in its own order.
		for(int i = 1; i < 5; i++)
		{
			pozolePA[i - 1] = (PozolePlayerActions)GameObject.Find("Player" + i).GetComponent(typeof(PozolePlayerActions));
		}

		timesUp = false;
		// steamDuration is copied from the HeadSteam1 child emitter's maxEnergy, so it follows the
		// prefab's particle lifetime.
		steamDuration = steamPrefab.transform.Find("HeadSteam1").particleEmitter.maxEnergy;
		showFinalHUD = false;
		hudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
		for(int i = 0; i < 4; i++){
			pozoleIC[i] = (PozolePlayerActions)players[i].GetComponent(typeof(PozolePlayerActions));
		}
		
		commonRC.DisableCursors();
		// Moves from state 0 to 1 so the first Update shows the ready prompt.
		currentState++;
		
		cameraShake = (CameraShake)Camera.main.GetComponent(typeof(CameraShake));
		
		MakeHappy();
	}
	
	void DeactivateAI()
	{	
		for(int i = 0; i < 4; i++)
		{
			if(playersData[i].npcPlayer){
				((PozoleAI)players[i].GetComponent(typeof(PozoleAI))).enabled = false;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch(currentState)
	{
		case 1:
			hudManager.Ready();
			StartCoroutine(WaitForHUDAndBegin());
			currentState++;
		break;
	
		case 2:
			// While timeScale is zero the round does not advance.
			if(Time.timeScale == 0)
				break;
			
			if(readyToPlay)
			{
				// The deadline is fixed on the first live frame: with lenghtTime 30 and play
				// starting at 12 s, finishTime is 42 s.
				if(!gotTheTime)
				{
					initialTime = Time.time; 
					finishTime = initialTime + lenghtTime;
					gotTheTime = true;
				}
				
				else
				{	 
					currentTime = Time.time - initialTime;
					
					if(!theresAWinner)
					{
						// Only a frame strictly past or strictly before finishTime acts; a frame
						// landing exactly on it does nothing, and the next frame decides.
						if (Time.time>finishTime) 
						{
							timesUp = true;
							currentState++;
						} 
						
						else if(Time.time<finishTime)
						{
							// Takes the first hot mouth in array order, so if two mouths get hot
							// in the same frame the lower index wins.
							for(int i = 0; i < 4; i++){
								if(pozoleIC[i].mouthIsHot){
									winner = pozoleIC[i].transform.root;
									currentState++;//next state when we have a winner
									break;
								}
							}
						}
					}
					
					else
					{
						currentState++;
					}
				}
				
				// This reduces to the time elapsed since timeSinceGameStart divided by lenghtTime.
				// For example, 24 s into a 30 s round gives 0.8, and just past that the alarm
				// fires; alarmDone limits it to one time.
				commonHUD.clockPercent = (lenghtTime-(lenghtTime - (Time.time - timeSinceGameStart)))/lenghtTime;
				if(commonHUD.clockPercent > .80f && !alarmDone){
					alarmDone = true;
					commonHUD.DoAlarmClock(true);
					((TimerManager)FindObjectOfType(typeof(TimerManager))).playWarningSound();
				}
			}
		break;
	
		case 3://here do all the times up actions
			cameraShake.ShakeForSeconds(finalShakeTime);
			// Clearing readyToPlay stops PozoleAI from starting new sips and stops state 2's clock
			// updates.
			readyToPlay = false;
			hudManager.Finish();
			commonHUD.DoShowClock(false);
			currentState++;
		break;
		
		case 4:
		// State 4 runs every frame, and showFinalHUD keeps it from starting the final coroutine
		// more than once.
		if(!showFinalHUD)
		{
			showFinalHUD = true;
			StartCoroutine(WaitAndShowFinalHUD());			
		}
	
		break;
		
	}//end of switch
	
	}//End of function

	IEnumerator WaitAndShowFinalHUD()
	{	
		commonHUD.DoShowScore(true);
		
		// mainMusic is the source returned when play began in WaitForHUDAndBegin.
		Destroy(mainMusic);
		yield return new WaitForSeconds(showScoreTime);
		if(!sorted)
		{
			sorted = true;
			StartCoroutine(SetRanking());
		}
	}
	

	
	IEnumerator WaitForHUDAndBegin()
	{
		// Polls every half second by starting itself again until the HUD reports Idle. Then it
		// shows the play HUD and a countdown clock, marks play live, and starts the voice line and
		// looping music.
		if(hudManager.GetState() == HUDState.Idle)
		{
			commonHUD.DoShowPlayer(true);
			commonHUD.myClock = CommonClockType.ClockDown;
			commonHUD.DoShowClock(true);
			commonHUD.DoShowScore(false);
			readyToPlay = true;
			timeSinceGameStart = Time.time;
			audioManager.PlayRandomBox(audioContainer.donaFlorinda,Camera.main.transform, 1.0f, 1.0f, false, false);
			mainMusic = audioManager.PlayAndLoopMusic(audioContainer.mainMusic,Camera.main.transform);
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			StartCoroutine(WaitForHUDAndBegin());
		}
	}

	public void GetPlaces()
	{	
		// Bubble-sorts player indices by score, highest first, then assigns places where equal
		// scores share a place and the next lower score takes the next number. For example, scores
		// 5,9,9,2 give the order 1,2,0,3 and places 2,1,1,3 for players 0 to 3.
		byte[] playersPosition = new byte[4]{
			0,1,2,3
		};
		int position = 1;
		int temporalScore = 0;
		bool change = true;
		
		while(change)
		{
			change = false;
			for(byte i = 0;i < 3;i++)
			{
				if(playersScore[playersPosition[i]] < playersScore[playersPosition[i+1]])
				{
					byte temporal = playersPosition[i];
					playersPosition[i] = playersPosition[i+1];
					playersPosition[i+1] = temporal;
					change = true;
				}
			}
		}
		
		temporalScore = playersScore[playersPosition[0]];
		 
		for(byte i = 0;i < 4;i++)
		{
			if(playersScore[playersPosition[i]] < temporalScore)
			{
				temporalScore = playersScore[playersPosition[i]];
				position++;
			}
			playersPlaces[playersPosition[i]] = (byte)position;
		}
		
		// textData holds score strings in player order, not in place order.
		for(int i = 0; i < 4; i++)
		{
			textData[i] = playersScore[i].ToString();
		}
	}
	
	IEnumerator SetRanking()
	{	
		MakeHappy();
		GetPlaces();
		
		yield return new WaitForEndOfFrame();
		
		if(menuManager.GetGameMode())
		{	
			tournamentManager.SetResult(textData);
			// The tournament's UpdateScores gets zero-based places, so place 1 becomes 0.
			byte[] winingPlayers = new byte[4];
			for(byte i = 0;i < 4;i++)
			{
				tournamentManager.UpdatePlayerPosition(playersPlaces[i],i);
				winingPlayers[i] = (byte)(playersPlaces[i] - 1);
			}
			tournamentManager.UpdateScores(winingPlayers);
		}
		else
		{
			menuManager.SetResult(textData);
			for(byte i = 0;i < 4;i++)
			{
				menuManager.UpdatePlayerPosition(playersPlaces[i],i);
			}
		}
		// The sound bundle is unloaded only after the results are reported.
		bundleScript.KillBundle();
		hudManager.End();
	}
	
	void MakeHappy()
	{
		for(int i = 0;i <= 3;i++)
		{
			// Casts 0 to 3 to ChavoCharacters, so it relies on the first four enum values being
			// the players' characters.
			faceChanger.ChangeExpressionTo((ChavoCharacters)i, Expressions.Sonrisa);			
		}
	}
	
	void DestroyScene()
	{
		MakeHappy();
		
		Application.UnloadLevelAssets (Application.loadedLevelName, true);
	}
	
	
	bool alarmDone = false;
}
