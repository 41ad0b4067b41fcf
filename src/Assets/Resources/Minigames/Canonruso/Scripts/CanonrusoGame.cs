/*
 * Runs the cannon minigame as a chain of camera moves. Start and InitialPhase play the intro and
 * end on the "Fuses" target, and CameraMoveEnded turns each finished move into the next step. A
 * round goes from BeginFuseSelection to BeginBurningPhase, then to the "Fuses2" and "Canon" shots.
 * While winnerPlayer is still -1 the loop returns to "Fuses"; otherwise FinalPhase starts the
 * canon sequence. The canon's CanonSequenceEnded event calls GameFinished, after which Update
 * calls EndHUD once to report places, while also gating the remote cursors on HUD state, endIntro
 * and burning.
 */
using UnityEngine;
using System.Collections;

public class CanonrusoGame : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. The player scripts read selection and remoteControl through it in their Start,
	/// so they rely on this Awake having run first.
	/// </summary>
	public static CanonrusoGame current;
	
	public Color[] playerColors;
	public bool endIntro = false;
	public bool IsStart = false;
	
	public float startHudDelay = 2;
	public float initialPhaseCameraDelay = 2;
	public float initialPhaseDuration = 5;
	
	public float prepareToBurnPhaseDuration = 1;
	public float burnPhaseDuration = 5;
	public float burnPhaseCameraDelay = 2;
	public float returnToSelectionDuration = 4;
	public float returnToSelectionDelay = 1;
	
	public float finalPhaseCameraDuration = 4;
	public float finalPhaseDelay = 3;
	
	[HideInInspector]
	public CanonrusoCamera cameraControl;
	
	[HideInInspector]
	public CommonRemoteControl remoteControl;
	
	[HideInInspector]
	public CommonHUD commonHud;
	
	[HideInInspector]
	public HudManager hudManager;
	
	[HideInInspector]
	public CanonrusoFuseSelection selection;
	
	[HideInInspector]
	public CanonrusoCanon canon;
	
	
	/// <summary>
	/// -1 means no winner yet. CameraMoveEnded uses it to choose between another selection round
	/// and the final phase, and EndHUD uses it to assign places.
	/// </summary>
	public int winnerPlayer = -1;
	
	public CanonrusoPlayer[] playerRef = new CanonrusoPlayer[4];
	/// <summary>
	/// Overwritten in Awake from the selected players' npcPlayer flags, so this initializer only
	/// matters until then.
	/// </summary>
	public bool[] IsNPC = new bool[4]{true,false,false,false};
	
	public bool selectAgain = false;
	
	/// <summary>
	/// Fuses3D is projected into Fuses2D once in GetCoordinates, while fusesState is refreshed
	/// every frame from fusesButtonState. These arrays are indexed together and need matching
	/// lengths.
	/// </summary>
	public Transform[] Fuses3D = new Transform[8];
	public Vector2[] Fuses2D = new Vector2[8];
	public bool[] fusesState = new bool[8];
	
	public CanonrusoFuseButton[] fusesButtonState = new CanonrusoFuseButton[8];
	
	private float waitTime = 0.1f;
	
	private AudioManager audioManager;
	
	/// <summary>
	/// Cleared the first time Update schedules EndHUD, so results are reported only once.
	/// </summary>
	private bool auxBan = true;
	
	public bool 			burning = false;
	public Transform 		fliyingRamon;
	public Transform 		destello;
	private bool 			scaleRamon = false;
	
	private GameStateMaster gameStateMaster;
	private CommonHUD 		commonHUD;
	private bool 			filledHUD = false;
	
	/// <summary>
	/// Filled by EndHUD: place 1 and text "1" for the winner, place 2 and text "0" for everyone
	/// else.
	/// </summary>
	byte[]	playersPlaces	= {1,1,1,1};
	string[]	textData		= {"","","",""};
	
	private	bool	gameFinish		= false;
	
	private TournamentManager		tournamentManager;
	private Menu					menuManager;
	 
	
	CanonRusoSound canonRusoSound;
	
	public AudioSource 				crasheo;
	/// <summary>
	/// True while crasheo holds the looping sparkle sound from BeginBurningPhase, so that source is
	/// destroyed at most once.
	/// </summary>
	private bool soundCrasheo = false;
	
	void Awake ()
	{
		commonHUD			= FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
		current				= this;
		remoteControl 		= FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		commonHud 			= FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
		hudManager 			= GameObject.Find("HUDManager").GetComponent("HudManager") as HudManager;
		cameraControl 		= FindObjectOfType(typeof(CanonrusoCamera)) as CanonrusoCamera;
		selection 			= GetComponent("CanonrusoFuseSelection") as CanonrusoFuseSelection;
		canon 				= GameObject.Find("Canon Base/Canon").GetComponent("CanonrusoCanon") as CanonrusoCanon;
		GameObject go		= GameObject.Find("GameStateMaster");
		
		tournamentManager	= FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		menuManager			= FindObjectOfType(typeof(Menu)) as Menu;
		
		// These two subscriptions drive the game flow: without them no phase after the intro would
		// start and results would never be reported.
		cameraControl.MoveEnded += CameraMoveEnded;
		canon.CanonSequenceEnded += GameFinished;
		
		gameStateMaster		= (GameStateMaster)go.GetComponent(typeof(GameStateMaster));
		selectedPlayer[] 	sp	= gameStateMaster.getSelectedPlayers();
		
		// Reads four entries from getSelectedPlayers, so it must return at least four.
		for (byte i = 0; i < 4; i++)
		{
			IsNPC[i] = sp[i].npcPlayer;
			if(!Application.isEditor)
			{
				if (sp[i].npcPlayer)
				{
					WiiInput.EnableDPD(i);
				}
			}
		}
		
		// Polls until the HUD has its references; Update shows the player panels only after
		// filledHUD is set.
		StartCoroutine(DoWaitForHUDReferences());
		
		canonRusoSound 		= FindObjectOfType(typeof(CanonRusoSound)) as CanonRusoSound;
	}
	
	void Update ()
	{
		// A zero delta time means the game is paused: cursors stay usable and the rest of the
		// frame logic is skipped.
		if (Time.deltaTime <= 0)
		{
			remoteControl.EnableCursors();
			return;
		}
		
	// Cursors are enabled only here, at the HUD End state, or while paused. Every other case,
	// including burning, hides them.
	if (hudManager.GetState() == HUDState.Idle && endIntro && !burning)
		{
			remoteControl.EnableCursors();
			// GetCoordinates sets IsStart, so the HUD setup and fuse projection run on the first
			// qualifying frame only.
			if (!IsStart)
			{
				if (filledHUD)
				{
					commonHUD.DoShowPlayer(true);
					commonHUD.DoShowScore(false);
					commonHUD.DoShowGlows (false, true);
				}
				GetCoordinates();
			}
		}
		else if (hudManager.GetState() == HUDState.End)
		{
			remoteControl.EnableCursors();
		}
		else if (burning && hudManager.GetState() != HUDState.End)
		{
			remoteControl.DisableCursors();
		}
		else
		{
			remoteControl.DisableCursors();
		}
		
		for (int i = 0; i < fusesState.Length; i++)
		{
			fusesState[i] = fusesButtonState[i].Available;
		}
		
		
		
		// Shrinks by a fixed 0.0045 per frame, so the duration depends on frame rate: from scale 1
		// it takes 223 frames to reach zero. Clearing scaleRamon then makes the flash copy and
		// star sound fire once.
		if (scaleRamon)
		{
			if (fliyingRamon.localScale.x > 0)
			{	
				fliyingRamon.localScale -= new Vector3(0.0045f, 0.0045f, 0.0045f);
				
			}
			else if (fliyingRamon.localScale.x <= 0)
			{
				scaleRamon = false;
				Instantiate(destello , destello.position , destello.rotation);
				canonRusoSound.audioManager.Play(canonRusoSound.soundStar , Camera.main.transform);
			}
		}
		
		// Waits for the HUD to return to Idle after Finish, then delays EndHUD by half a second.
		if(hudManager.GetState() == HUDState.Idle && gameFinish == true && auxBan == true)
		{
			auxBan = false;
			Invoke("EndHUD",0.5f);
		}
			
		
	}
	
	/// <summary>
	/// Runs after every Awake, so the references found there are ready. Cursors and selection stay
	/// off here; selection is turned on only when the camera reaches "Fuses".
	/// </summary>
	IEnumerator Start()
	{
		selection.AllowSelection = false;
		
		remoteControl.DisableCursors();
		
		for (int i = 0; i < 4; i++)
		{
			remoteControl.SoftSetCurrentPosition(i, new Vector2(0,0));
		}
		
		cameraControl.MoveToTarget("Init", 0, 0);
		
		yield return 0;
		
		commonHud.DoShowClock(false);
		selection.AllowSelection = false;
		
		remoteControl.DisableCursors();
		StartCoroutine(InitialPhase());
		
		// InitialPhase runs alongside this coroutine, so endIntro and hudManager.Ready come after
		// startHudDelay wherever the intro has got to.
		yield return new WaitForSeconds(startHudDelay);
		
		endIntro = true;
		soundCrasheo = false;
		hudManager.Ready();
		
		canonRusoSound.audioManager.PlayAndLoopMusic( canonRusoSound.mainMusic , Camera.main.transform);
	}
	
	/// <summary>
	/// Rechecks every waitTime seconds by starting a fresh copy of itself, so it keeps polling for
	/// as long as filledReferences stays false.
	/// </summary>
	IEnumerator DoWaitForHUDReferences()
	{
		yield return new WaitForSeconds(waitTime);
		if (commonHUD.filledReferences)
		{
			filledHUD = true;
		}
		else
		{
			StartCoroutine(DoWaitForHUDReferences());
		}
	}
	
	

	
	/// <summary>
	/// The move to "Fuses2" makes CameraMoveEnded continue with the "Canon" shot.
	/// </summary>
	public void BeginBurningPhase()
	{
		crasheo		= canonRusoSound.audioManager.PlayAndLoopMusic(canonRusoSound.soundSparkles , gameObject.transform);
		soundCrasheo = true;
		burning = true;
		
		selection.BurnSelectedFuses(burnPhaseDuration);
		
		cameraControl.MoveToTarget("Fuses2", prepareToBurnPhaseDuration, 0);	
		selection.AllowSelection = false;
	}
	
	public void GoToFuseSelection()
	{
		if(soundCrasheo)
		{
			// Destroying the AudioSource component stops the looping sparkle sound.
			Destroy(crasheo);
			soundCrasheo = false;
		}
		cameraControl.MoveToTarget("Fuses", returnToSelectionDuration, returnToSelectionDelay);
	}
	
	/// <summary>
	/// Reached when the camera arrives at "Fuses". Every cursor is placed at x = Screen.height and
	/// y = Screen.width/2 using integer division; for example, a 1280x720 screen gives (720, 640).
	/// </summary>
	public void BeginFuseSelection()
	{
		Vector2 newPos = new Vector2((int)Screen.height, (int)Screen.width/2);
		for (int i = 0; i < 4; i++) 
		   { 
		      remoteControl.SetCurrentPosition(i, newPos); 
		   } 
		burning = false;
		selection.AllowSelection = true;
		selection.DisableCurrentSelection();
		selection.ClearSelection();
	}
	
	/// <summary>
	/// The canon sequence and the camera move start together. SeeDonRamon follows 0.75 s later, and
	/// the canon's end event then calls GameFinished.
	/// </summary>
	public void FinalPhase()
	{
		if(soundCrasheo)
		{
			Destroy(crasheo);
			soundCrasheo = false;
		}
		Vector2 newPos = new Vector2((int)Screen.height,(int)Screen.width/2);
		
		for (int i = 0; i < 4; i++) 
		   { 
		      remoteControl.SetCurrentPosition(i, newPos); 
		   } 
		
		canon.PlaySequenceDelayed(finalPhaseDelay);
		cameraControl.MoveToTarget("Final", finalPhaseCameraDuration, 0);
		
		Invoke("SeeDonRamon",0.75f);
		
	}
	
	public void SeeDonRamon()
	{
		scaleRamon = true;
		cameraControl.MoveToTarget("GoRamon", 0.4f, 0);
	}
	
	/// <summary>
	/// Handler for canon.CanonSequenceEnded. Setting gameFinish lets Update call EndHUD once the
	/// HUD is Idle again.
	/// </summary>
	public void GameFinished()
	{
		remoteControl.DisableCursors();
		hudManager.Finish();
		gameFinish = true;
	}
	
	/// <summary>
	/// Handler for cameraControl.MoveEnded: the target name says which move finished, and unlisted
	/// names are ignored.
	/// </summary>
	void CameraMoveEnded(string targetName)
	{
		if (targetName == "Fuses")
		{
			BeginFuseSelection();
		}
		else if (targetName == "Fuses2")
		{
			cameraControl.MoveToTarget("Canon", burnPhaseDuration, burnPhaseCameraDelay);
		}
		else if (targetName == "Canon")
		{
			
			// No winner after the shot, so the game goes back to selection for another round.
			if (winnerPlayer == -1)
			{
				GoToFuseSelection();
				selectAgain = true;
			}
			else
			{
				commonHud.DoShowScore(true);
				commonHUD.DoUpdateScore(winnerPlayer, 1);
				
				FinalPhase();
				
				// winnerPlayer indexes playerRef directly, so it must be a valid player slot.
				if(playerRef[winnerPlayer].isHuman)
				{
					remoteControl.DoWiimoteRumble(winnerPlayer, 0.7f);
				}
				
			}
			
			
		}
	}
	
	IEnumerator InitialPhase()
	{	
		canonRusoSound.audioManager.Play(canonRusoSound.soundIntro , Camera.main.transform);
		
		// The 4 s delay plus the 0.3 s move match the 4.3 s wait before "Startup 2".
		cameraControl.MoveToTarget("Startup 1",0.3f, 4f);
		
		canonRusoSound.audioManager.Play(canonRusoSound.voiceRamonOtro , Camera.main.transform);
		yield return new WaitForSeconds(4.3f);		
		
		cameraControl.MoveToTarget("Startup 2",0.4f, 0);
		
		yield return new WaitForSeconds(0.4f);
		cameraControl.MoveToTarget("Fuses",initialPhaseDuration, 0.5f);
		
		yield return new WaitForSeconds(2);
		
		// Removes the intro figure 2 s after the move to "Fuses" begins; the object must exist at
		// the scene root under this name.
		Destroy(GameObject.Find("/DonRamon@Intro").gameObject);
	}
	
	/// <summary>
	/// Called once from Update. isHuman receives the value of IsNPC[i]. CanonrusoPlayer reads
	/// isHuman in Start, which runs before its first Update rather than during enabled = true, so
	/// the assignment after enabling still reaches a player that has not started yet.
	/// </summary>
	private void GetCoordinates ()
	{
		IsStart = true;
		
		for (int i = 0; i < Fuses3D.Length; i++)
		{
			Fuses2D[i] = Camera.main.WorldToScreenPoint(Fuses3D[i].position);
		}
		
		for (int i = 0; i < playerRef.Length; i++)
		{
			playerRef[i].enabled = true;
			if (!IsNPC[i])
			{
				playerRef[i].isHuman = false;
			}
			else
			{
				playerRef[i].isHuman = true;
			}
			
		}
	}
	
	/// <summary>
	/// Example: winnerPlayer 2 gives textData {"0","0","1","0"}, places {2,2,1,2} and tournament
	/// positions {1,1,0,1}.
	/// </summary>
	public void EndHUD ()
	{
		for (int i = 0; i < playersPlaces.Length; i++)
		{
			if(winnerPlayer == i)
			{
				textData[i]		= "1";
				playersPlaces[i]	= (byte)1;
			}
			else
			{
				textData[i]		= "0";
				playersPlaces[i]	= (byte)2;
			}
		}
		
		
	
		if (menuManager.GetGameMode())
		{
			
			tournamentManager.SetResult(textData);
			
			byte[] pos = new byte[4];
			
			for (byte i = 0; i < 4; i++)
			{
				tournamentManager.UpdatePlayerPosition(playersPlaces[i], i);
				// Places go one-based to UpdatePlayerPosition and are shifted to zero-based for
				// UpdateScores.
				pos[i] = (byte)(playersPlaces[i]-1);
			}
			
			tournamentManager.UpdateScores(pos);
			
			
		}
		else
		{
			
			menuManager.SetResult(textData);
			for (byte i = 0; i < 4; i++)
			{
				menuManager.UpdatePlayerPosition(playersPlaces[i], i);
			}
		}
		
		
		
		// Called last, so the HUD ends after the results are recorded.
		hudManager.End();
	}
	
}
