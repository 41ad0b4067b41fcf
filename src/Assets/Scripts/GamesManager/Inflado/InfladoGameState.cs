/*
 * Runs one balloon-pumping round as a state machine advanced in Update. The states run Idle,
 * Pumping for pumpTime seconds, Shooting, then Flying while the sky scrolls. Deflating follows
 * until at most one balloon is not empty, then GameOver and End. Awake attaches each selected
 * player's character model and an input component under playerHolder. Players and balloons are
 * driven only through BroadcastMessage names that their components handle. At the end, each
 * player's balloon score becomes a dense ranking, where tied scores share a place, and is passed
 * to either the tournament or the menu manager.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class InfladoGameState : MonoBehaviour 
{
	public Transform[] characterPrefabs;
	public Transform playerHolder;
	public Transform balloonHolder;
	public InfladoFakeSkyControler fakeSky;
	public HudManager hudManager;
	public CommonHUD commonHUD;
	public ButtonAid buttonAid;
	
	public AudioManager audioManager;
	public AudioClip pumpMusicLoop;
	public AudioClip flyMusicLoop;
	public AudioClip releaseSound;
	
	public int pumpTime = 15;
	/// <summary>
	/// Measured from the moment the balloons are released.
	/// </summary>
	public float flyTime = 5f;	// seconds the tied balloons fly, the sky scrolling, before they deflate
	
	CommonRemoteControl remoteController = null;
	InfladoState state;
	float initTime;
	float currentCount;
	/// <summary>
	/// One-based places per player index, filled by FillScores.
	/// </summary>
	byte[] playerPlaces = {0,0,0,0};
	string[] scoreData = {"", "", "", ""};
	Vector3 initialCamPos;
	
	GameStateMaster master;
	TournamentManager tournamentManager;
	Menu menuManager;
	AudioSource musicSource;
		
	public float GetCurrentCount(){return currentCount;}
	public InfladoState GetState(){return state;}
	public void SetState(InfladoState newState){state = newState;}
	bool buttonAidShown = false;
	
	void Awake() 
	{
		//Get selected players
		master = (GameStateMaster) GameObject.Find("/GameStateMaster").GetComponent(typeof(GameStateMaster));
		if (!master) return;
		selectedPlayer selected;		
		selectedPlayer[] players = master.getSelectedPlayers();
		
		//Assign players to prefabs and activate according to selected character
		for (short i=0; i<playerHolder.childCount; i++)
		{
			InfladoPlayerActions actions = (InfladoPlayerActions) playerHolder.GetChild(i).GetComponent(typeof(InfladoPlayerActions));
			// Only children carrying InfladoPlayerActions with a positive playerNumber get a
			// character; playerNumber is one-based into the selected players array.
			if (actions && actions.playerNumber > 0)
			{
				selected = players[actions.playerNumber - 1];
				
				Transform replaceChar;
				
				if (selected.npcPlayer)
					playerHolder.GetChild(i).gameObject.AddComponent(typeof(InfladoHumanInput));
				else
					playerHolder.GetChild(i).gameObject.AddComponent(typeof(InfladoAIInput));
					
				replaceChar = (Transform) Instantiate(characterPrefabs[(int)selected.characterNumber]);

				
				Vector3 pos;
				Quaternion rot;
				
				// The prefab's own position and rotation are read before parenting and then
				// reapplied as local values, so they become an offset inside the player slot.
				pos = replaceChar.localPosition;
				rot = replaceChar.localRotation;
				
				replaceChar.parent = playerHolder.GetChild(i);
				replaceChar.localPosition = pos;
				replaceChar.localRotation = rot;
				replaceChar.localScale = new Vector3(1, 1, 1);
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		tournamentManager = (TournamentManager) FindObjectOfType(typeof(TournamentManager));
		menuManager = (Menu) FindObjectOfType(typeof(Menu));
		
		state = InfladoState.Idle;
		initTime = Time.time;
		
		remoteController = (CommonRemoteControl) FindObjectOfType(typeof(CommonRemoteControl));
		if (remoteController)
			remoteController.DisableCursors();
		
		// StartGame resets initTime once the ready sequence ends, so the pump timer does not
		// include the HUD intro.
		StartCoroutine(StartGame());
		currentCount = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (state == InfladoState.Pumping)
		{
			// When pumping time runs out, players get one last input check, which for human input
			// makes anyone not holding a button hold their balloon.
			if (Time.time - initTime > pumpTime)
			{
				playerHolder.BroadcastMessage("OnCheckInputs", SendMessageOptions.DontRequireReceiver);
				commonHUD.DoShowClock(false);
				state = InfladoState.Shooting;
			}

			if (pumpTime - currentCount > pumpTime - Time.time - initTime)
			{
				// currentCount is the elapsed pumping time in seconds, e.g. 7.5 of 15 gives a
				// clock fill of 0.5.
				currentCount = Time.time - initTime;
				commonHUD.clockPercent = currentCount / pumpTime;
				// The warning fires once, at 75% of pumpTime, e.g. after 11.25 s of a 15 s round;
				// buttonAidShown keeps it from repeating.
				if (currentCount > pumpTime * 0.75 && !buttonAidShown)
				{
					buttonAidShown = true;
					commonHUD.DoAlarmClock(true);
					((TimerManager) FindObjectOfType(typeof(TimerManager))).playWarningSound();

					buttonAid.ShowButton();
				}
			}
		}
		
		// Half a second after pumping ends, balloons are released, the pump music object is
		// destroyed and replaced by the fly loop, and the sky starts scrolling.
		if (state == InfladoState.Shooting && Time.time - initTime > pumpTime + 0.5f)
		{
			balloonHolder.BroadcastMessage("Release", SendMessageOptions.DontRequireReceiver);
			playerHolder.BroadcastMessage("OnGameOver", SendMessageOptions.DontRequireReceiver);
			musicSource.Stop();
			Destroy(musicSource.gameObject);
			musicSource = audioManager.PlayAndLoopMusic(flyMusicLoop, transform);
			audioManager.Play(releaseSound, transform, 1, 1, false, false);
			buttonAid.HideButton();
			fakeSky.Activate();
			state = InfladoState.Flying;
		}
		
		// With defaults, flying ends 15 + 0.5 + 5 = 20.5 s after initTime.
		if (state == InfladoState.Flying && Time.time - initTime > pumpTime + 0.5f + flyTime)
			state = InfladoState.Deflating;
		
		if (state == InfladoState.Deflating)
		{
			// Counted again every frame; the round ends when one or no balloon still holds air,
			// and only a lone survivor gets DoWin.
			int count = 0;
			InfladoBalloonController controller;
			InfladoBalloonController lastController = null;
			for (short i=0; i<balloonHolder.GetChildCount(); i++)
			{
				controller = (InfladoBalloonController) balloonHolder.GetChild(i).GetComponent(typeof(InfladoBalloonController));
				if (!controller.IsEmpty())
				{
					count++;
					lastController = controller;
				}
			}
			
			if (count <= 1)
			{
				if (lastController)
					lastController.DoWin();
				state = InfladoState.GameOver;
			}
		}
		
		if (state == InfladoState.GameOver)
		{
			//Next Stage
			StartCoroutine(EndGame());
			// Switching to End right away ensures EndGame is started only once.
			state = InfladoState.End;
		}
	}
	
	////////////////////////////////PUBLISHERS///////////////////////////////
	void StartPlayers()
	{
		playerHolder.BroadcastMessage("OnActionComplete", SendMessageOptions.DontRequireReceiver);
	}
	
	void StopPlayers()
	{
		playerHolder.BroadcastMessage("OnActionStart", SendMessageOptions.DontRequireReceiver);
	}
	
	void FillScores()
	{
		// Reads the first four children of playerHolder and stores each score at playerNumber - 1;
		// negative balloon scores become 0.
		uint[] scores = {0,0,0,0}; //4 active players only
		
		//save scores
		for (short i=0; i<scores.Length; i++)
		{
			InfladoPlayerActions controller = (InfladoPlayerActions) playerHolder.GetChild(i).GetComponent(typeof(InfladoPlayerActions));
			scores[controller.playerNumber - 1] = (uint)((controller.balloon.score >= 0)?controller.balloon.score:0);
		}
		
		//clear strings
		for (byte i = 0; i < scoreData.Length; i++)
		{
			scoreData[i] = "";
		}
		
		//sort array
		System.Collections.ArrayList results = new System.Collections.ArrayList(scores.Length);
		for (byte i=0; i<scores.Length; i++)
		{
			// Packs the player number into the fraction so one sort orders by score, e.g. a score
			// of 12 for the third player becomes 12.3.
			results.Add(float.Parse(scores[i] + "." + (i + 1), CultureInfo.InvariantCulture));
		}
		results.Sort();

		//save positions
		int lastScore = -1;
		int ranking = 0;
		for (byte i=0; i<playerPlaces.Length; i++)
		{
			// Walks the sorted values from highest down and splits each back into score and
			// player. Scores 12, 12, 5, 0 give 12.2, 12.1, 5.3, 0.4 and places 1, 1, 2, 3.
			string data = ((float) results[scores.Length - 1 - i]).ToString(CultureInfo.InvariantCulture);
			int player = int.Parse(data.Substring(data.IndexOf('.') + 1, 1)) - 1;
			int score = int.Parse(data.Substring(0, data.IndexOf('.')));
			if (score != lastScore)
			{
				ranking++;
				lastScore = score;
			}
			playerPlaces[player] = (byte) ranking;
		}
		
	}
	
	void FillRanking()
	{	
		
		// A true game mode sends results to the tournament, which also receives zero-based
		// rankings; otherwise the menu gets the one-based places.
		if (menuManager.GetGameMode())
		{
			tournamentManager.SetResult(scoreData);
			byte[] rankings = new byte[4];
			for (byte i=0; i<4; i++)
			{
				tournamentManager.UpdatePlayerPosition(playerPlaces[i], i);
				rankings[i] = (byte)(playerPlaces[i] - 1); 
			}
			tournamentManager.UpdateScores(rankings);
		}
		else
		{
			menuManager.SetResult(scoreData);
			for (byte i=0; i<4; i++)
			{
				menuManager.UpdatePlayerPosition (playerPlaces[i], i);
			}
		}
	}
	
	////////////////////////////////COROUTINES///////////////////////////////
	IEnumerator StartGame()
	{	
		// OnActionStart sets isActive on each player, which blocks pumping until StartPlayers
		// clears it.
		StopPlayers();
		hudManager.Ready();
		while (hudManager.GetState() != HUDState.Idle)
		{
			yield return new WaitForEndOfFrame();
		}
		
		// Runs alongside this coroutine, showing the HUD once its references are ready.
		StartCoroutine(WaitForHUD());
		
		StartPlayers();
		initTime = Time.time;
		state = InfladoState.Pumping;
		//play music
		musicSource = audioManager.PlayAndLoopMusic(pumpMusicLoop, Camera.mainCamera.transform);
	}
	
	
	IEnumerator EndGame()
	{
		StopPlayers();
		commonHUD.DoAlarmClock(false);
		commonHUD.DoShowClock(false);
		hudManager.Finish();
		fakeSky.Deactivate();
		state = InfladoState.End;
		// Scores are filled only after the finish HUD sequence returns to Idle.
		while (hudManager.GetState() != HUDState.Idle)
		{
			yield return new WaitForEndOfFrame();
		}
		FillScores();
		FillRanking();
		hudManager.End();
	}
	
	IEnumerator WaitForHUD()
	{
		while (!commonHUD.filledReferences)
		{
			yield return new WaitForEndOfFrame();
		}
		commonHUD.DoShowAll(true);
		commonHUD.DoShowScore(false);
	}
	
	////////////////////////////////TYPEDEFS///////////////////////////////
	public enum InfladoState
	{
		Idle,
		Pumping,
		Shooting,
		Flying,
		Deflating,
		GameOver,
		End
	}
}
