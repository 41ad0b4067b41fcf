/*
 * Runs one round of the minigame from setup to results. Awake reads the selected players from the
 * GameStateMaster, adds an input component to each numbered player chosen by its npcPlayer flag,
 * and places the chosen character prefab under it. Start finds the HUD, timer and managers, then a
 * coroutine waits for the HUD manager to go Idle before it shows the HUD, starts the timer and
 * plays the intro music followed by the loop. FixedUpdate ends the round once every pig is in the
 * pen or time runs out. GameOver then waits for the HUD again and hands ranked results to the
 * tournament or menu manager.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class PorquizaGamestate : MonoBehaviour
{
	public Transform[] characterPrefabs;
	public Transform hudManagerObject;
	public Transform players;
	public GameObject pigs;
	public PorquizaHUD gameHUD;

	public AudioClip[] endMenuSounds;

	public AudioManager audioManager;
	public AudioClip musicIntro;
	public AudioClip musicLoop;

	/// <summary>
	/// Finishing place per player index, 1 for the best score; tied scores share a place.
	/// </summary>
	private byte[] playerPlaces = new byte[4];
	private PorquizaHUD porquizaHud;
	private CommonHUD commonGUI;

	/// <summary>
	/// Each player's points as text, indexed by player number minus one, passed to SetResult.
	/// </summary>
	private string[] scoreData = new string[4] { "","","","" };

	private bool warningTimeDone;
	
	private TimerManager timeManager;
	private HudManager hudManager;
	private CommonRemoteControl playersCursors;
	
	private bool playing = false;
	
	public bool
	IsPlaying ()
	{
		// True from the end of initialization until the round finishes.
		return(playing);
	}
	
	private GameStateMaster master;
	
	private AudioSource musicSource;

	private TournamentManager tournamentManager;
	private Menu menuManager;

	private void
	Awake ()
	{
		master = (GameStateMaster)GameObject.Find("/GameStateMaster").GetComponent(typeof(GameStateMaster));
		
		// Without the master component no inputs or characters are set up.
		if(!master)
		{
			return;
		}
		
		selectedPlayer[] selectedMetaPlayers = master.getSelectedPlayers(); 
		for(short i = 0; i < players.childCount; i++)
		{
			PorquizaPlayerActions playerActions = (PorquizaPlayerActions)players.GetChild(i).GetComponent(typeof(PorquizaPlayerActions));
			// Player number is 1-based, so it is shifted to index the selected players; children
			// without actions or with number 0 are skipped.
			if(playerActions && playerActions.playerNumber > 0)
			{
				playerActions.character = selectedMetaPlayers[playerActions.playerNumber - 1].characterNumber;
				if(selectedMetaPlayers[playerActions.playerNumber - 1].npcPlayer)
				{
					players.GetChild(i).gameObject.AddComponent(typeof(PorquizaHumanInput));
				}
				else
				{
					players.GetChild(i).gameObject.AddComponent(typeof(PorquizaAIInput));
				}

				// The prefab is picked by the selected character number and snapped to the
				// player's origin with no local rotation.
				Transform character = Instantiate(characterPrefabs[(int)selectedMetaPlayers[playerActions.playerNumber - 1].characterNumber]) as Transform;
				character.parent = players.GetChild(i);
				character.localPosition = Vector3.zero;
				character.localRotation = Quaternion.identity;
			}
		}
	}

	IEnumerator
	GamestateInitialization ()
	{
		// Start calls hudManager.Ready() before this runs, so the round only begins once the HUD
		// manager reports Idle.
		while (hudManager.GetState() != HUDState.Idle)
		{
			yield return new WaitForEndOfFrame();
		}		
		
		gameHUD.DoShowHUD();
		players.BroadcastMessage("OnActionComplete", SendMessageOptions.DontRequireReceiver);
		
		timeManager.startTimer();
		playing = true;

		audioManager.Play(musicIntro, Camera.mainCamera.transform, 1, 1, false, false);
		// The loop starts when the intro clip has played for its full length.
		Invoke("StartMusicLoop", musicIntro.length);
	}

	void 
	Start () 
	{
		tournamentManager = (TournamentManager)FindObjectOfType(typeof(TournamentManager));
		menuManager = (Menu)FindObjectOfType(typeof(Menu));

		porquizaHud = (PorquizaHUD)GameObject.Find("HUD").GetComponent(typeof(PorquizaHUD));
		timeManager = (TimerManager)hudManagerObject.GetComponent(typeof(TimerManager));
		hudManager = (HudManager)hudManagerObject.GetComponent(typeof(HudManager));

		commonGUI = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;

		if (playersCursors)
		{
			playersCursors.DisableCursors();
		}
		
		hudManager.Ready();
		
		StartCoroutine (GamestateInitialization());
	}
	
	void 
	FixedUpdate ()
	{
		if(!playing)
		{
			return;
		}
		
		bool allPigsInPen = true;
		int i;
		// Stops at the first pig outside the pen; with no pig children the flag stays true and the
		// round ends on the first step.
		for (i = 0; i < pigs.transform.childCount; i++)
		{
			bool inPen = ((PorquizaPigController)pigs.transform.GetChild(i).GetComponent(typeof(PorquizaPigController))).IsInPen();
			if(!inPen)
			{
				allPigsInPen = false;
				break;
			}
		}

		bool noTimeLeft = true;
		if (timeManager.getRemainingTime() > 0)
		{
			noTimeLeft = false;
		}
		
		if(!allPigsInPen && !noTimeLeft)
		{
			if(porquizaHud.filledHUD)
			{
				// Fills the clock by the elapsed share of the limit, computed as limit minus
				// remaining, divided by limit.
				commonGUI.clockPercent = (timeManager.Limit - timeManager.getRemainingTime()) / timeManager.Limit;
				
				// warningTimeDone makes the alarm start only once per round.
				if(timeManager.isDangerTime() && !warningTimeDone)
				{
					commonGUI.DoAlarmClock(true);
					warningTimeDone = true;
				}
			}
		}
		
		if(allPigsInPen || noTimeLeft)
		{
			// Clearing playing first keeps later steps from starting GameOver again.
			playing = false;
			players.BroadcastMessage("OnGameOver", SendMessageOptions.DontRequireReceiver);
			StartCoroutine(GameOver());
		}
	}

	void
	FillScores ()
	{
		int[] scores = porquizaHud.points;
		byte i;
		
		for (i = 0; i < scoreData.Length; i++)
		{
			scoreData[i] = scores[i].ToString();
		}

		ArrayList list = new ArrayList(scores.Length);
		
		for (i = 0; i < scores.Length; i++)
		{
			// Packs each score and its 1-based player number into one float, e.g. 5 points for
			// player 2 becomes 5.2, so sorting keeps the owner attached.
			list.Add(Single.Parse (scores[i].ToString() + "." + (i+1), CultureInfo.InvariantCulture));
		}
		
		list.Sort();
		
		int lastPoints = -1;
		int place = 0;
		// Walks from highest to lowest. Scores 3,5,3,0 become 0.4,3.1,3.3,5.2; reading back gives
		// player 2 place 1, players 3 and 1 place 2, player 4 place 3.
		for (byte rankingIndex = 0; rankingIndex < playerPlaces.Length; rankingIndex++)
		{
			string formatedScore = ((float)list[scores.Length - 1 - rankingIndex]).ToString(CultureInfo.InvariantCulture);
			
			// The single digit after the point is the player number, and the part before it is the
			// points.
			int index = int.Parse(formatedScore.Substring(formatedScore.IndexOf('.') + 1,1)) - 1;
			int points = int.Parse(formatedScore.Substring(0,formatedScore.IndexOf('.')));
			
			// Place only advances when the points change, so ties share a place and the next place
			// is not skipped.
			if(points != lastPoints)
			{
				place++;
				lastPoints = points;
			}
			
			playerPlaces[index] = (byte)place;
		}
	}

	void
	FillRanking ()
	{
		if (menuManager.GetGameMode())
		{
			tournamentManager.SetResult(scoreData);
			
			byte[] scorePerPlayer = new byte[4];
			for (byte i = 0; i < 4; i++)
			{
				tournamentManager.UpdatePlayerPosition(playerPlaces[i], i);
				// Tournament scores take the place as 0-based, so first place sends 0.
				scorePerPlayer[i] = (byte)(playerPlaces[i] - 1);
			}
			
			tournamentManager.UpdateScores(scorePerPlayer);
		}
		else
		{
			menuManager.SetResult(scoreData);
			
			for (byte i = 0; i < 4; i++)
			{
				menuManager.UpdatePlayerPosition(playerPlaces[i], i);
			}
		}
	}

	IEnumerator
	GameOver () 
	{
		float porquisemanas = 0f;
		float[] playerPorquisemanas = new float[4];
		
		for(int i = 0; i < 4; i++)
		{
			playerPorquisemanas[i] = gameHUD.GetPoints(i+1);
			porquisemanas += playerPorquisemanas[i];
		}
		
		commonGUI.DoAlarmClock(false);
		commonGUI.DoShowClock(false);
		audioManager.Stop(musicSource);
		hudManager.Finish();
		
		// Scores and ranking are only handed over after the HUD manager returns to Idle following
		// Finish.
		while (hudManager.GetState() != HUDState.Idle)
		{
			yield return new WaitForEndOfFrame();
		}	
		
		FillScores();
		FillRanking();
		
		hudManager.End();
	}

	void
	StartMusicLoop ()
	{
		musicSource = audioManager.PlayAndLoopMusic(musicLoop, Camera.mainCamera.transform);
	}
}
