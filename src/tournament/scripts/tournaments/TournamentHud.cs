/*
 * Drives the tournament's on-screen display: it seeds each player's medal counts and toy-part
 * images from the tournament manager's saved state, and shows timed banners through Unity's
 * immediate-mode GUI. Update advances an intro state (introState) while OnGUI draws by a second
 * state (introStateGUI), and the startIntro flag gates both. Coroutines time each banner and then
 * hand control to the common HUD through ActivateHUDIntro, AddBeginAction, AddEndAction or
 * PlayMiniGame. Toy-part counts live per player, drive the toy images and are written back to the
 * tournament manager on each change.
 */
using System;
using System.Collections;

using UnityEngine;

[AddComponentMenu("Scripts/Tournament/Tournament HUD")]
public partial class TournamentHUD : MonoBehaviour
{
	/// <summary>
	/// Three images per character: index characterNumber * 3 + parts shows that many collected
	/// parts, so character 2 with one part uses index 7.
	/// </summary>
	public  Texture2D[] toysTextures = new Texture2D[16];



	/// <summary>
	/// Banner slots; their numbers must match the ones PlayMessage and OnGUI use.
	/// </summary>
	public  Texture2D[] commonHUD    = new Texture2D[13];
	[HideInInspector]
	private Texture2D messageTexture;



	
	public  GUITexture[] toysHUD     = new GUITexture[4]; 
	public  GUITexture[] toysHUDBack = new GUITexture[4];
	public  GUITexture[] medals      = new GUITexture[4];
	
	/// <summary>
	/// Three labels per player; the label for player p and position i is at index p * 3 + i.
	/// </summary>
	public  GUIText[] medalCount     = new GUIText[12];
	
	public  TournamentCamera gameCamera;
	
	public  Transform startDice;
	
	public  TournamentGameManager manager;
	
	/// <summary>
	/// Collected toy parts per player, kept between 0 and 2 by AddToyPart.
	/// </summary>
	private byte[] toyCounts        = new Byte[4];
	
	public  float marginPercent     = 0.05f;
	public  float basePercentSize   = 0.128f;
	private float baseSize;
	
	private Rect[] toyVectors       = new Rect[4];
	private Vector2[] toyLimits     = new Vector2[2];
	private Vector2[] medalLimits   = new Vector2[2];
	private Vector2[] medalTextLimits= new Vector2[4];
	
	private Rect[] medalVectors      = new Rect[16];
	
	private selectedPlayer[] currentPlayers = new selectedPlayer[4];
	private byte[][] medalValues = new Byte[4][];
	
	private Vector2 hudPosition;
	private Vector2 offSet;	
	
	private TournamentManager tournamentManager;
	
	public  bool startIntro = false;
	
	/// <summary>
	/// Update switches on introState and OnGUI on introStateGUI; StartGame sets them to different
	/// values.
	/// </summary>
	IntroStages introStateGUI = IntroStages.idleHUD;
	IntroStages introState    = IntroStages.idleHUD;
	
	/// <summary>
	/// Shared by EnterInstructions and PlayAMessageCoroutine; each resets it to zero when it
	/// starts.
	/// </summary>
	float lapse;
	
	public  CommonHUD commonGameHUD;
	
	bool showInstructions;
	bool showMessage;
	[HideInInspector]
	public  bool showEndMessage;
	bool doubleMessage;
	
	bool launchMiniGame;
	
	
	GameStateMaster gameStateMaster;
	
	void Start()
	{
		toyCounts        = new Byte[4];
		
		
		gameStateMaster = (GameStateMaster) FindObjectOfType(typeof(GameStateMaster));
		currentPlayers = gameStateMaster.getSelectedPlayers();
		
		tournamentManager = GameObject.Find("TournamentManager").GetComponent(typeof(TournamentManager)) as TournamentManager;
		
		Byte[,] scores = tournamentManager.GetCurrentTournament().GetPlayerScores();
		
		// Replaces the array made above with the manager's stored counts, so parts collected
		// earlier in the tournament carry over.
		toyCounts = tournamentManager.GetToys();
			
		
		
		commonGameHUD = GameObject.Find("CommonHUD").GetComponent(typeof(CommonHUD)) as CommonHUD;
		
		
		for(int p = 0; p < 4; p++)
		{
			medalValues[p]   = new Byte[3];
			
			for(int k = 0; k < 3; k++)
				medalValues[p][k] = scores[p, k];
				
			// Toy images are found by chosen character, not by seat: player 0 playing character 3
			// lights toysHUD[3].
			int characterNumber = (int)currentPlayers[p].characterNumber;
				
			toysHUD[characterNumber].enabled = true;
			
			toysHUD[characterNumber].texture = toysTextures[characterNumber * 3 + toyCounts[p]];
		}
		
		
		EnableHUD(false);
	}



	
	

	void Update()
	{
		// While paused the object is moved to Vector3.up; OnGUI moves it back to the origin once
		// time runs, unless the manager's last state is Finish.
		if(Time.timeScale == 0f)
		{
			if(transform.position != Vector3.up)
				transform.position = Vector3.up;
		}
		
		if(!startIntro)
			return;
		
		switch(introState)
		{
			case IntroStages.enterInstructions:
				// Moving to waitingStage right after makes this start only once.
				StartCoroutine("EnterInstructions");
				
				introState = IntroStages.waitingStage;
				break;
				
			case IntroStages.cameraMoves:
				// The intro ends only when the camera reports idle after the move StartGame
				// requested.
				if(gameCamera.IdleCamera())
					startIntro = false;
				break;
		}
	}
	
	void OnGUI()
	{
		Rect position;
		
		if(Time.timeScale == 0f)
			return;
		
		if(transform.position != Vector3.zero && manager.lastState != TournamentGameState.Finish)
			transform.position = Vector3.zero;
		
		// Drawn before the startIntro check, so messages show outside the intro too.
		if(showMessage)
		{
			position = new Rect(hudPosition.x, hudPosition.y, 256.0f, 128.0f);
			
			GUI.DrawTexture(position, messageTexture);
		}
		
		if(!startIntro)
			return;
		
		switch(introStateGUI)
		{
			case IntroStages.enterInstructions:
				
				if(showInstructions)
				{
					position = new Rect(hudPosition.x, hudPosition.y, 256.0f, 128.0f);
				
					GUI.DrawTexture(position, commonHUD[0]);
				}
				
				break;
				
			case IntroStages.inputAlert:
				position = new Rect(hudPosition.x, hudPosition.y, 256.0f, 128.0f);
				
				GUI.DrawTexture(position, commonHUD[1]);
				break;
				
			case IntroStages.finishHUD:
				if(showEndMessage)
				{
					position = new Rect(hudPosition.x, hudPosition.y, 256.0f, 128.0f);
				
					GUI.DrawTexture(position, commonHUD[2]);
				}
				break;
		}
	}
	
	public  void EnableHUD(bool able)
	{
		commonGameHUD.DoShowAll(able);
	}
	
	
	
	/// <summary>
	/// Adds scores in reverse: with {a, b, c}, slot 0 gains c and slot 2 gains a. Counts are bytes,
	/// so a sum above 255 wraps.
	/// </summary>
	public  void UpdateScores(byte player, int[] scores)
	{
		for(byte i = 0; i < scores.Length; i++)
		{
			medalValues[player][i] += (byte)scores[2 - i];
			
			// Label player * 3 + i shows slot 2 - i, the reverse of slot order.
			medalCount[player*3 + i].text = "" + medalValues[player][2 - i];
		}
		
	}
	
	public  void UpdateScores(int[][] newScores)
	{
		for(byte i = 0; i < 4; i++)
			UpdateScores(i, newScores[i]);
	}
	
	/// <summary>
	/// The third part completes the toy and resets the count to 0 without changing the image.
	/// Reaching 2 shows the two-part image, and one second later DoChangeToyTexture restores the
	/// empty image at characterNumber * 3. Returns the new count after saving all counts.
	/// </summary>
	public  byte AddToyPart(byte player)
	{
		toyCounts[player]++;
		
		if(toyCounts[player] == 3)
		{
			toyCounts[player] = 0;
		}
		else
		{
			int characterNumber = (int)currentPlayers[player].characterNumber;
			
			toysHUD[characterNumber].texture = toysTextures[characterNumber * 3 + toyCounts[player]];
			
			if(toyCounts[player] == 2)
				StartCoroutine(DoChangeToyTexture(characterNumber));
		}
			
		
		tournamentManager.SetToys(toyCounts);
		
		return toyCounts[player];
	}
	
	IEnumerator DoChangeToyTexture(int charNumber)
	{
		yield return new WaitForSeconds(1.0f);
		
		toysHUD[charNumber].texture = toysTextures[charNumber * 3];
	}
	
	public  byte GetToyPart(byte player)
	{
		return toyCounts[player];
	}
	
	public  void StartIntro()
	{
		startIntro = true;
		introStateGUI = IntroStages.enterInstructions;
		introState    = IntroStages.enterInstructions;
	}
	
	public  bool IntroFinished()
	{
		return !startIntro;
	}
	
	/// <summary>
	/// Shows the instruction banner for thirty 0.1 second waits (about three seconds), hides it,
	/// and 0.3 seconds later hands over to the common HUD.
	/// </summary>
	IEnumerator EnterInstructions()
	{
		float usedTime = 0.1f;
		
		lapse = 0.0f;
		showInstructions = true;
		
		Debug.Log("EnterInstructions 0.0f");
		while(lapse < 3.0f)
		{
			lapse += usedTime;
			
			
			yield return new WaitForSeconds(0.1f);
		}
		
		Debug.Log("EnterInstructions 3.0f");
		
		showInstructions = false;
		
		yield return new WaitForSeconds(0.3f);
		
		Debug.Log("EnterInstructions 3.3f");
		commonGameHUD.ActivateHUDIntro();
	}
	
	public  void StartGame()
	{
		
		introState = IntroStages.cameraMoves;
		introStateGUI = IntroStages.waitingStage;
		
		gameCamera.SetTarget(startDice, 1, startDice.position);
		
		StartData();
	}
	
	/// <summary>
	/// doubleMessage and launchMiniGame persist between calls: only Play clears both and
	/// YouWonAMedal clears doubleMessage.
	/// </summary>
	public  void PlayMessage(Messages message)
	{
		switch(message)
		{
			case Messages.CupOver:
				doubleMessage = true;
				messageTexture = commonHUD[2];
				break;
			
			case Messages.EndOfRound:
				doubleMessage = true;
				launchMiniGame = true;
				messageTexture = commonHUD[4];
				break;
				
			case Messages.FindThePairs:
				messageTexture = commonHUD[5];
				break;
			
			case Messages.LapCompleted:
				messageTexture = commonHUD[6];
				break;
				
			case Messages.Play:
				doubleMessage = false;
				launchMiniGame = false;
				messageTexture = commonHUD[3];
				break;
			
			case Messages.PressA:
				messageTexture = commonHUD[1];
				break;
				
			case Messages.StepDown:
				messageTexture = commonHUD[7];
				break;
				
			case Messages.StepUp:
				messageTexture = commonHUD[8];
				break;
				
			case Messages.ToyCompleted:
				messageTexture = commonHUD[9];
				break;
				
			case Messages.ToyPiece:
				messageTexture = commonHUD[10];
				break;
				
			case Messages.YouLostAMedal:
				messageTexture = commonHUD[11];
				break;
				
			case Messages.YouWonAMedal:
				doubleMessage = false;
				messageTexture = commonHUD[12];
				break;
		}
		
		StartCoroutine("PlayAMessageCoroutine");
	}
	
	/// <summary>
	/// The step is the frame time read once at start, so each phase makes 3 / that time waits of
	/// 0.1 seconds, for example 150 waits at 0.02.
	/// </summary>
	IEnumerator PlayAMessageCoroutine()
	{
		float usedTime = Time.deltaTime;
		
		lapse = 0.0f;
		showMessage = true;
		
		if(doubleMessage)
		{
			while(lapse < 3.0f)
			{
				lapse += usedTime;
				
				yield return new WaitForSeconds(0.1f);
			}
			
			showMessage = false;
			
			// Runs in the 0.3 second gap between the two banners.
			commonGameHUD.AddBeginAction();
			
			yield return new WaitForSeconds(0.3f);
		}
		
		
		lapse = 0.0f;
		showMessage = true;
		
		// A CupOver banner is followed by the Play banner.
		if(messageTexture.Equals(commonHUD[2]))
			messageTexture = commonHUD[3];
		
		while(lapse < 3.0f)
		{
			lapse += usedTime;
			
			yield return new WaitForSeconds(0.1f);
		}
			
		if(doubleMessage)
			commonGameHUD.AddEndAction();
	
		showMessage = false;
		// The mini-game also starts after any message while the manager is in WaitAndRun.
		if(launchMiniGame || manager.currentState == TournamentGameState.WaitAndRun)
			commonGameHUD.PlayMiniGame();
	}
	
	/// <summary>
	/// Repeating the current value does nothing; false only clears startIntro and leaves a running
	/// alert coroutine to finish.
	/// </summary>
	public  void ActivateInputAlert(bool active)
	{
		if(startIntro == active)
			return;
		
		
		startIntro = active;
		
		if(active)
		{
			introState = IntroStages.inputAlert;
			introStateGUI = IntroStages.inputAlert;
			
			StartCoroutine("ActiveAlert");
		}
	}
	
	IEnumerator ActiveAlert()
	{
		float usedTime = Time.deltaTime;
		// Local lapse, separate from the field, so this timer leaves the message timers alone.
		float lapse = 0.0f;
		
		while(lapse < 3.0f)
		{
			lapse += usedTime;
			yield return new WaitForSeconds(0.1f);
		}
		
		yield return new WaitForSeconds(0.3f);
		
		startIntro = false;
	}
	
	IEnumerator ActivateFinish()
	{
		yield return new WaitForSeconds(3.0f);
		
		gameStateMaster.iWillBeLoadingALevel();
		Application.LoadLevel("TitleScreen");
	}

}
