/*
 * Runs a musical-chairs round loop. Start sets up each player's controller type, the ready
 * countdown and the round banner. Update then drives a SillasStates machine: Ready, Running,
 * Waiting, the next-round banner, and back to Running, until the last round ends in Finish. Chairs
 * fly while music plays for a random roundTime and land when it stops. After waitTime, or once
 * every chair has an owner, ScorePlayers credits the owners of real chairs and verifyFinish picks
 * the next state. The shared delta timer restarts on each entry into Running or Waiting.
 */
using UnityEngine;
using System.Collections;

public class SillasGameState : MonoBehaviour {

	
	[HideInInspector]
	public SillasCameraController cameraController;
	
	[HideInInspector]
	public float roundTime;
	private SillasChair[] chairs;
	public SillasGameMaster gameMaster;
	public SillasPlayer[] players;
	public ParticleEmitter[] sparcles;
	
	public AudioManager audioManager;
	
	public RoundsManager roundsManager;
	private SillasHypnoRotate[] hypnos;
	
	public HudManager hudManager;
	
	private float delta;
	
	public AudioClip musicLoop;
	public AudioClip musicStop;
	public AudioClip[] roundSounds;
	public AudioClip magicSound;
	
	public GameObject dust;
	
	public bool EnableWiiControl;
	public CommonHUD myGUI;
	private CommonRemoteControl playersCursors;
	
	private GameStateMaster stateMaster;
	private selectedPlayer[] selectedPlayers;

	// variables to call the score sv
	private static TournamentManager tournamentManager;
	private static Menu menuManager;
	// to make the IA train.
	public bool TestingAI;
	
	
	// Use this for initialization
	void Start () {
		cameraController = FindObjectOfType(typeof(SillasCameraController)) as SillasCameraController;
		tournamentManager = (TournamentManager) FindObjectOfType(typeof(TournamentManager));
		menuManager = (Menu) FindObjectOfType(typeof(Menu));
		
		// gets the specified roundtime in the given interval
		roundTime = Random.Range(minRoundTime,maxRoundTime);
		bundleScript = (SillasLoadSoundBundles)FindObjectOfType(typeof(SillasLoadSoundBundles));
		
		//find the chairs
		chairs = FindObjectsOfType(typeof(SillasChair)) as SillasChair[];

		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		stateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		selectedPlayers = stateMaster.getSelectedPlayers();
		
		if (playersCursors)
		{
			playersCursors.DisableCursors();
		}
		foreach (SillasPlayer player in players)
			player.State = SillasAISelect.Waiting;
		
		// Assumes selectedPlayers and players both hold at least four entries; slot p of the
		// selection decides whether players[p] is driven by a controller or by the computer.
		for (short p = 0; p < 4; p++)
		{
			if (selectedPlayers[p].npcPlayer == false)
			{
					players[p].ControllerType = SillasControllerType.Wii;
			}
			else
				{
					players[p].ControllerType = SillasControllerType.Computer;
				}
		}

		// The HUD countdown is given in milliseconds, so the default readyLenght of 3 seconds
		// becomes 3000, and StartMusic is invoked after the same 3 seconds so the music begins as
		// the countdown ends.
		hudManager.totalTime = readyLenght * 1000;
		hudManager.Ready();
		myGUI.DoShowClock(false);


		// roundSounds must not be empty; the int overload of Random.Range excludes the upper
		// bound, so any index from 0 to Length-1 can be picked.
		int randomSound = Random.Range(0,roundSounds.Length);
			audioManager.Play(roundSounds[randomSound], transform, 1, 1, false, false);	
		
		Invoke("StartMusic", readyLenght);
		
		// init the rounds GUI.
		roundsManager.maxNumberOfRounds = rounds;
		roundsManager.roundNumber = actualRound;
		roundsManager.ChangeTextures();
		roundsManager.transform.parent.animation.Play("Outro");
	}
	
	// Update is called once per frame
	void Update () {
		// delta keeps growing across frames and is zeroed whenever the machine enters Running or
		// Waiting, so each timeout is measured from the start of its own state.
		delta += Time.deltaTime;
		// update state
		switch (state)
		{
			case SillasStates.Ready:
				// Play begins only after the HUD's ready sequence has returned to Idle.
				if (hudManager.GetState() == HUDState.Idle)
				{
					foreach (SillasPlayer player in players)
						player.State = SillasAISelect.SelectingInput;
					myGUI.DoShowBackGround(true);
					myGUI.DoShowFace(true);
					myGUI.DoShowScore(true);
					state = SillasStates.Running;
					delta = 0;
				}
				break;
			case SillasStates.Running:
				// When the round time runs out, only players with the Wii controller type are
				// switched to AIreaching; computer players keep their state. The loop saved by
				// StartMusic is stopped before the stop clip plays.
				if (delta >= roundTime)
				{
					foreach (SillasPlayer player in players)
					{
						if (player.ControllerType == SillasControllerType.Wii)
						{
							player.State = SillasAISelect.AIreaching;
						}
					}
					
					foreach (SillasChair chair in chairs)
					{
						chair.State = Sillas_AIState.StartLanding;
					}
					audioManager.Stop(musicSource);
					audioManager.Play(musicStop, transform, 1, 1, false, false);
					
					DoShowSparcles(false);
					gameMaster.StopMagic();
					state = SillasStates.Waiting;
					delta = 0;
				}
				break;
			case SillasStates.Waiting:
				DoShowSparcles(false);
				// Checked every frame in Waiting; verifyFinish always moves state to PreparingGUI
				// or Finish, so scoring runs once per round.
				if (delta >= waitTime || AllChairsHaveOwner())
				{
					ScorePlayers();
					verifyFinish();
				}
				break;
			case SillasStates.PreparingGUI:
				// waiting is raised before the coroutine starts and lowered by ShowNextRound when
				// the banner is done, which WaitingStart polls.
				waiting = true;
				StartCoroutine(ShowNextRound());
				state = SillasStates.WaitingStart;
				break;
			case SillasStates.WaitingStart:
				if (waiting == false)
				{
					state = SillasStates.StartRunning;
				}
				break;
			case SillasStates.StartRunning:
				{
					int randomSound = Random.Range(0,roundSounds.Length);
					audioManager.Play(roundSounds[randomSound], transform, 1, 1, false, false);
					StartMusic();
					roundTime = Random.Range(minRoundTime,maxRoundTime);
					// Seated players stand up through ReleasePlayer before regaining control; all
					// others get movement and input selection back at once.
					foreach (SillasPlayer player in players)
					{
						if (player.State == SillasAISelect.Sitting)
						{
							StartCoroutine(ReleasePlayer(player));
						}
						else
						{
							MoveController control = (MoveController)player.gameObject.GetComponent(typeof(MoveController));
							control.EnableMoveController = true;
							((SillasPlayer)player.gameObject.GetComponent(typeof(SillasPlayer))).State = SillasAISelect.SelectingInput;
						}
						
					}
					
					
					// Chairs take off half a second later, after their owners are cleared.
					StartCoroutine(StarFlying());
					
					DoShowSparcles(true);
					state = SillasStates.Running;
					delta = 0;
				}
				break;
			case SillasStates.Finish:
				break;
		}
	}
	
	#region coroutines
	
	private IEnumerator StarFlying()
	{
		SillasChair[] chairs = this.chairs;
		int i;
		int count = chairs.Length;
		yield return new WaitForSeconds(.5f);
		for(i = 0; i < count; i++) {
			SillasChair chair = chairs[i];
			// Clearing owners is what lets the next Waiting phase and ScorePlayers treat every
			// chair as free again.
			chair.owner = "";
			chair.State = Sillas_AIState.StartFlying;
		}
		gameMaster.PlayMagic();
	}
	
	/// <summary>
	/// Pushes the player forward at 20 units per second for the first 30% of the standUp clip, then
	/// waits out the other 70% before handing back control; with a 1-second clip that is about 0.3
	/// s of movement, roughly 6 units, then 0.7 s of waiting.
	/// </summary>
	private IEnumerator ReleasePlayer(SillasPlayer playerScript)
	{
		Animation anim = (Animation)playerScript.GetComponentInChildren(typeof(Animation));
		
		CharacterController control = (CharacterController)playerScript.gameObject.GetComponent(typeof(CharacterController));
		
		anim.Play("standUp");
		float startTime = Time.time;
		float animLength = anim["standUp"].length;
		while(Time.time-startTime < animLength*0.3f)
		{
			control.Move(playerScript.transform.forward*Time.deltaTime*20);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(animLength*0.7f);
		MoveController moveControl = (MoveController)playerScript.gameObject.GetComponent(typeof(MoveController));
		
		moveControl.EnableMoveController = true;
		((SillasPlayer)playerScript.gameObject.GetComponent(typeof(SillasPlayer))).State = SillasAISelect.SelectingInput;
	}
	
	#endregion


	
	
	#region Chair State
	
	/// <summary>
	/// A null or empty owner counts as a free chair, so one free chair returns false; with no
	/// chairs at all the result is true.
	/// </summary>
	private bool AllChairsHaveOwner()
	{
		foreach(SillasChair chair in chairs)
		{
			string owner = chair.owner;
			if (owner == null || owner == "")
			{
				return false;
			}
		}

		return true;
	}
	
	private void PrepareGUI()
	{
		state = SillasStates.PreparingGUI;
	}
	
	
	
	#endregion
	[HideInInspector]
	public float readyLenght = 3;
	[HideInInspector]
	public float finishLengt = 2;
	public int[] scores = new int[4];
	
	
	
	
	#region Score


	/// <summary>
	/// owner is a GameObject name resolved with GameObject.Find. A real chair adds a point at that
	/// player's playerNumber index and updates the HUD; any other owned chair only spawns dust at
	/// the owner's position.
	/// </summary>
	private void ScorePlayers()
	{
		
			foreach(SillasChair chair in chairs)
			{
				if (chair.owner != "")
				{
					if (chair.real)
					{
						int number = ((SillasPlayer) GameObject.Find(chair.owner).GetComponent(typeof(SillasPlayer))).playerNumber;
						scores[number]++;
						myGUI.DoUpdateScore(number, scores[number]);
					}
					else
					{
						Instantiate(dust, GameObject.Find(chair.owner).transform.position, transform.rotation);
					}
				}
			}
	}
	
	public SillasStates state = SillasStates.Ready;
	
	private int actualRound = 1;
	

	/// <summary>
	/// With rounds at 3, the third call raises actualRound to 4 and ends the game, while earlier
	/// calls go to PreparingGUI. Both paths freeze players whose movement is enabled and play
	/// IdleWait.
	/// </summary>
	private void verifyFinish()
	{
		actualRound ++;
		if (actualRound > rounds)
		{
			// Stops pending ReleasePlayer and StarFlying coroutines, so no player gets control
			// back and no chairs take off once the game is over.
			StopAllCoroutines();
			foreach (SillasPlayer player in players)
			{
				MoveController control = (MoveController)player.gameObject.GetComponent(typeof(MoveController));
				if (control.enableMoveController)
				{
					control.EnableMoveController = false;
					(player.gameObject.GetComponentInChildren(typeof(Animation)) as Animation).Play("IdleWait");
				}
			}			
			state = SillasStates.Finish;
			StartCoroutine(EndGame());
		}
		else
		{
			state = SillasStates.PreparingGUI;
			foreach (SillasPlayer player in players)
			{
				MoveController control = (MoveController)player.gameObject.GetComponent(typeof(MoveController));
				if (control.enableMoveController)
				{
					control.EnableMoveController = false;
					(player.gameObject.GetComponentInChildren(typeof(Animation)) as Animation).Play("IdleWait");
				}
			}
		}
	}
	
	private void DoShowSparcles(bool flag)
	{
		foreach (ParticleEmitter emitter in sparcles)
		{
			emitter.emit = flag;
		}
	}
	
	private void StartMusic()
	{
		// The returned source is kept so Running can stop this loop when the round time expires.
		musicSource = (AudioSource)audioManager.PlayAndLoopMusic(musicLoop, transform);
	}
	
	// used to post score
	private byte[] playerPlaces = new byte[4];
	private string[] scoreData = { "", "", "", ""};
	/// <summary>
	/// Ranks players by encoding each as score.index, with i+1 as the single decimal digit,
	/// sorting, and reading from the largest down. Example: scores {2,5,2,0} give 2.1, 5.2, 2.3,
	/// 0.4; descending, 5.2, 2.3, 2.1, 0.4 yields places {2,1,2,3}, so equal scores share a place.
	/// </summary>
	private void FillScores()
	{
		for(byte i = 0; i < scoreData.Length; i++)
		{
			scoreData[i] = scores[i].ToString();
		}
		System.Collections.ArrayList array = new System.Collections.ArrayList(scores.Length);
		for(byte i = 0; i < scores.Length; i++)
		{
		    array.Add(float.Parse(scores[i].ToString() + "." + (i + 1), System.Globalization.CultureInfo.InvariantCulture));
		}
		array.Sort();
		int prevValue = -1;
		int place = 0;
		for(byte i = 0; i < playerPlaces.Length; i++)
		{
			string str = ((float)array[scores.Length - 1 - i]).ToString(System.Globalization.CultureInfo.InvariantCulture);
			byte newIndex = byte.Parse(str.Substring(str.IndexOf('.') + 1, 1));
			newIndex --;
			int newValue = int.Parse(str.Substring(0, str.IndexOf('.')));
			// place advances only when the score differs from the previous one in descending
			// order.
			if (newValue != prevValue)
			{
				place ++;
			    prevValue = newValue;
			}
		    playerPlaces[newIndex] = (byte)place;
		}
	}
	
	/// <summary>
	/// Relies on FillScores having filled scoreData and playerPlaces. In tournament mode positions
	/// gets each place minus one, so first place becomes 0.
	/// </summary>
	private void FillRanking()
	{
		if (menuManager.GetGameMode())
		{
			tournamentManager.SetResult(scoreData);
			byte[] positions = new byte[4];
			for(byte i = 0; i < 4; i++)
			{
				tournamentManager.UpdatePlayerPosition(playerPlaces[i], i);
				positions[i] = (byte)(playerPlaces[i] - 1);
			}
			tournamentManager.UpdateScores(positions);
		}
		else{
			menuManager.SetResult(scoreData);
			for(byte i = 0; i < 4; i++)
			{
				menuManager.UpdatePlayerPosition(playerPlaces[i], i);
			}
		}
	}
	#endregion Score
	
	
	#region Coroutines

	/// <summary>
	/// Waits for the HUD finish sequence to return to Idle, then ranks and reports scores, unloads
	/// the round-sound bundle and shows the end screen.
	/// </summary>
	IEnumerator EndGame()
	{
		hudManager.Finish();
		while(hudManager.GetState() != HUDState.Idle)
		{
			yield return new WaitForEndOfFrame();
		}
		FillScores();
		FillRanking();
		bundleScript.KillBundle();
		hudManager.End();
	}
	
	/// <summary>
	/// Shows the round banner intro for 1.5 s and the outro for 1 s with the camera controller
	/// disabled, then clears waiting so WaitingStart can advance; the pause between rounds is
	/// therefore 2.5 s.
	/// </summary>
	IEnumerator ShowNextRound()
	{
		roundsManager.guiTexture.enabled = true;
		roundsManager.roundNumber = actualRound;
		roundsManager.ChangeTextures();
		roundsManager.transform.parent.animation.Play("Intro");
		cameraController.enabled = false;
		yield return new WaitForSeconds(1.5f);
		roundsManager.transform.parent.animation.Play("Outro");
		yield return new WaitForSeconds(1f);
		roundsManager.guiTexture.enabled = false;
		waiting = false;
		cameraController.enabled = true;
	}
	#endregion
	
	private bool waiting = false;
	public float minRoundTime = 3;
	public float maxRoundTime = 3;
	
	
	
	private AudioSource musicSource;
	
	[HideInInspector]
	public SillasLoadSoundBundles bundleScript;
	
	public int rounds = 3;
	
	/// <summary>
	/// Longest time, in seconds, that Waiting lasts before scoring, even if some chairs are still
	/// free.
	/// </summary>
	public float waitTime = 10;
	public AudioClip[] sittingSounds;
	public AudioClip correctChairSound;
}
