/*
 * Runs a tug-of-war round in which the player with the most tournament points pulls alone against
 * the rest. Start spawns character models, attaches human or CPU input, seats everyone and starts
 * a camera move. Camera move-end events chain into StartGame, and only then does Update count
 * time, compare the forces summed through AddToPlayersForce and AddToAloneForce at each step, and
 * move the rope. Rope move-end events check for a win, and GameOver launches a fade that calls
 * back ShowFinalMenu and then Finish, which loads the ranking level.
 */
using UnityEngine;
using System.Collections;

public class JalalacuerdaGame : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake, so it holds the most recently awakened instance.
	/// </summary>
	public static JalalacuerdaGame current;
	
	public bool showDebugValues = false;
	
	public JalalacuerdaPlayer[] players;
	public Color[] playerColors;
	/// <summary>
	/// Array position of the alone player; Start replaces any inspector value with the medal
	/// leader, clamped to the array bounds.
	/// </summary>
	public int alonePlayerIndex;
	
	public float gameDuration = 30f;
	public float stepDuration = 5f;
	public float loseMedalDelay = 2f;
	/// <summary>
	/// CheckSteps compares this with == against the rope's step counts, so only a whole number the
	/// rope actually reaches ends the game.
	/// </summary>
	public float stepsToWin = 5f;
	float gameElapsedTime = 0f;
	float stepsElapsedTime = 0f;
	float medalElapsedTime = 0f;
	public float wiimotesSensibility =1;
	public float wiimotesDeadZone = 1;
	
	public float delayToShowStartImage=2;
		
	public float initialCameraDuration = 2;
	public float initialCameraDelay = 0;
	public float startPlayingDelay = 1;
	float aloneAccumForce = 0f;
	float playerAccumForce = 0f;
	public float forceMultiplier = 2.4f;
		
	public JalalacuerdaMedal medalPrefab;
	
	[HideInInspector]
	public States state;
	float timeToEnd;
	
	CommonRemoteControl remoteControl;
	CommonHUD commonHud;
	HudManager hudManager;
	CanonrusoCamera cameraControl;
	JalalacuerdaSeats seats;
	JalalacuerdaRope rope;
	JalalacuerdaAudioContainer audioContainer;
	TournamentManager tournamentManager;
	bool isTeamBWinner;
	FaceChanger faceChanger;
	
    //Packages
	public Transform chavo;
	public Transform quico;
	public Transform nono;
	public Transform popis;
	
	public enum States {Init, WaitForStart, Playing, GameOver}
	public States CurrentState { get { return state; }}
	
	/// <summary>
	/// Rows are players and columns are gold, silver and bronze counts, as both converters read and
	/// write them.
	/// </summary>
	byte[,] playersMedals = new byte[4,3];
	
	public GameStateMaster stateMaster;
	selectedPlayer[] masterPlayersData;
	/// <summary>
	/// Each entry is set from the selection's npcPlayer flag, and true entries get the human input
	/// component; slots beyond the selection keep the default true.
	/// </summary>
	bool[] playersData = new bool[]{true,true,true,true};
	selectedPlayer[] currentPlayers;
	
	bool isMusicPlaying;
	bool isTimeOver;
	bool alarmDone;
	
	public JalalacuerdaPlayer AlonePlayer { get { return players[alonePlayerIndex];} }
		
	void  Awake (){
		current = this;
		commonHud = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
		hudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
		cameraControl = FindObjectOfType(typeof(CanonrusoCamera)) as CanonrusoCamera;
		seats = GetComponent("JalalacuerdaSeats") as JalalacuerdaSeats;
		rope = FindObjectOfType(typeof(JalalacuerdaRope)) as JalalacuerdaRope;
		audioContainer = FindObjectOfType(typeof(JalalacuerdaAudioContainer)) as JalalacuerdaAudioContainer;
		
		// Subscribing in Awake means the handlers exist before Start issues the first camera move.
		cameraControl.MoveEnded += CameraMoveEnded;
		rope.MoveEnded += CheckSteps;
	}
	
	IEnumerator  Start (){
		tournamentManager=FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		stateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		faceChanger =FindObjectOfType(typeof(FaceChanger)) as FaceChanger;
		playersMedals =tournamentManager.RetrieveScores();
		// Turns each row's medals into a single point total stored in players[i].medals.
		MedalsConverterToBronze(playersMedals);
		
		currentPlayers=stateMaster.getSelectedPlayers();
		// Orders players by playerIndex so array position i can be paired with selection entry i
		// below.
		Sort(players);
		masterPlayersData=stateMaster.getSelectedPlayers();
		
		for(int i=0; i<masterPlayersData.Length; i++)
		{
			playersData[i]=masterPlayersData[i].npcPlayer;
			
			Transform player = null; 
			// Each model is spawned at its slot's position and parented to the slot so it moves
			// with it.
			switch(currentPlayers[i].characterNumber)
			{
			case Characters.Chavo : 
				player = Instantiate(chavo, players[i].transform.position, chavo.rotation) as Transform;
				players[i].character = JalalacuerdaPlayer.Characters.Chavo;
				player.parent = players[i].transform;
				break;
			case Characters.Quico: 
				player = Instantiate(quico, players[i].transform.position, quico.rotation) as Transform;
				players[i].character = JalalacuerdaPlayer.Characters.Quico;
				player.parent = players[i].transform;
				break;
			case Characters.Nhonho: 
				player = Instantiate(nono, players[i].transform.position, nono.rotation) as Transform;
				players[i].character = JalalacuerdaPlayer.Characters.Nhonho;
				player.parent = players[i].transform;
				break;
			case Characters.Popis: 
				player = Instantiate(popis, players[i].transform.position, popis.rotation) as Transform;
				players[i].character = JalalacuerdaPlayer.Characters.Popis;
				player.parent = players[i].transform;
				break;
				
			}
		}
		
		for(int i=0; i<players.Length; i++)
		{
			if(playersData[i])
			{
				players[i].gameObject.AddComponent(typeof(JalalacuerdaHumanPlayer));
				players[i].isHuman = true;
			}
			else
			{
			 	players[i].gameObject.AddComponent(typeof(JalalacuerdaCPUPlayer));
			}
		}
		
		remoteControl = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		remoteControl.DisableCursors();
		
		//The first player with a highest quantity of tournament medals will be the alone player
		alonePlayerIndex = GetPlayerWithMoreMedals();
		// The medal leader is returned as a playerIndex, so it is clamped to a valid array
		// position before use.
		if(alonePlayerIndex >=players.Length)
		{
			alonePlayerIndex =  players.Length-1;	
		}
		
		if(alonePlayerIndex <0)
		{
			alonePlayerIndex = 0;	
		}
		
		players[alonePlayerIndex].isAlone = true;
		// A half turn about the vertical axis makes the alone player face the opposite way.
		players[alonePlayerIndex].transform.Rotate(Vector3.up*180);
		
		// Team players take seats 0, 1, 2… in array order, skipping the alone player.
		int seatIndex =  0;
		JalalacuerdaPlayer[] localPlayers = players;
	    for(int i=0; i < localPlayers.Length; i++)
		{
			JalalacuerdaPlayer player = localPlayers[i];
	    	if (player.isAlone) {
	      		seats.SetAlonePlayer(player);
	    	} else {
	      		seats.SetPlayerInSeat(player, seatIndex ++);
	    	}
	  	}
		
		remoteControl.DisableCursors();
		
		state = States.Init;
		// Starts the camera chain: the end of the "Init" move triggers the "Game" move, whose end
		// triggers StartGame.
		cameraControl.MoveToTarget("Init", 0, 0);
		
		yield return new WaitForSeconds(delayToShowStartImage);
		hudManager.Ready();
	}
	
	void  Update (){
		
		if(state!=States.Playing)
		{
			return;			
		}
		// Music starts on the first frame in the Playing state.
		if(!isMusicPlaying)
		{
			isMusicPlaying =true;
			audioContainer.PlayMusic();
		}
		
	    gameElapsedTime += Time.deltaTime;
	    stepsElapsedTime += Time.deltaTime;
	    medalElapsedTime += Time.deltaTime;
		
	    commonHud.clockPercent = gameElapsedTime / gameDuration;
		// With a 30-second round the alarm fires once, at 22.5 seconds.
		if(commonHud.clockPercent >=0.75f && !alarmDone)
		{
			alarmDone=true;
			commonHud.DoAlarmClock(true);
			((TimerManager)FindObjectOfType(typeof(TimerManager))).playWarningSound();
		}
	    // GameOver switches the state, so later frames return at the top of Update.
	    if (gameElapsedTime >= gameDuration) {
			isTimeOver=true;
	      	GameOver();
	    }
	
	    stepsElapsedTime += Time.deltaTime;
	    // At each step the side with more accumulated force moves the rope one step, and both
	    // totals start again from zero.
	    if (stepsElapsedTime >= stepDuration) {
	      MoveRope();
	      ResetForces();
	      stepsElapsedTime = 0;
	    }
		
	    // Any frame with the rope not past the right side restarts the medal timer, so the alone
	    // player loses a medal only after it stays there for loseMedalDelay.
	    if (rope.RightSteps <= 0) 
		{
	      medalElapsedTime = 0;
	    }
		
	    if (medalElapsedTime >= loseMedalDelay && AlonePlayer.medals > 0) 
		{
	      int index = GetStrongestPlayer();
	      // The prefab only adds the flying medal and effects; the medal moves between players
	      // even without it.
	      if (medalPrefab) 
		  {
	        JalalacuerdaMedal medal = Instantiate(medalPrefab, AlonePlayer.transform.position, Quaternion.identity) as JalalacuerdaMedal;
	        medal.target = players[index].transform;
	        audioContainer.PlaySurpriseSound(transform);
	        
	        // The alone player's glow and a 0.3 rumble mark the loss, and every team player glows.
	        for (int i=0; i<players.Length ; i++ ) {
	          if (players[i].isAlone) {
	            commonHud.DoShowIndividualGlow(players[i].playerIndex, false, true);
	            commonHud.DoAnimateGlow(players[i].playerIndex);
	            CommonRemoteControl remote = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
	            remote.DoWiimoteRumble(players[i].playerIndex, 0.3f);
	          } else {
	            commonHud.DoShowIndividualGlow(players[i].playerIndex, true, false);
	            commonHud.DoAnimateGlow(players[i].playerIndex);
	          }
	        }
	      }
	      players[index].medals++;
	      AlonePlayer.medals--;
	      // Clearing every player's force after a transfer makes the next strongest-player choice
	      // use fresh pulls.
	      ResetPlayersForce();
	      medalElapsedTime = 0;
	    }
	   // The HUD scores are refreshed every Playing frame, so medal transfers show at once.
	   for (int i=0; i<players.Length; i++ ) {
	      commonHud.DoUpdateScore(i, players[i].medals);
	   }
		
	  }
	
	void  CameraMoveEnded ( string target  ){
		if (target == "Game") 
		{
			Invoke("StartGame", startPlayingDelay);
	   		commonHud.DoShowClock(true);
	    	commonHud.DoShowAll(true);
	    	commonHud.DoShowGlow(false);
	        commonHud.clockPercent = 0;
	    } else 
		if (target == "Init") 
		{
			// The "Init" move ends right after Start because it has zero duration and delay.
			cameraControl.MoveToTarget("Game", initialCameraDuration, initialCameraDelay);	
	    }
	}	
	
	public void  AddToPlayersForce ( float force  ){
		if (state == JalalacuerdaGame.States.Playing) {
			// Forces are ignored outside the Playing state, so pulls during the intro do not
			// count.
			playerAccumForce += force;
		}
	}
	
	public void  AddToAloneForce ( float force  ){
	    if (state == JalalacuerdaGame.States.Playing) {
	      // With the default multiplier, a pull of 1.0 from the alone player adds 2.4 to its
	      // total.
	      aloneAccumForce += force * forceMultiplier;
	    }
	}
	
	void  StartGame (){
	    state = States.Playing;
 	    // Parenting the main camera to the rope makes it follow the rope's movement.
 	    Camera.mainCamera.transform.parent=rope.transform;
  	}

  	/// <summary>
  	/// Reached both when time runs out and when a side reaches stepsToWin.
  	/// </summary>
  	void  GameOver (){
		audioContainer.StopMusic();
		if(!isTimeOver)
		{
			// On time-out the winner is not recomputed here, so isTeamBWinner keeps its value from
			// the last step check.
			WhoWin();
		}
	    state = States.GameOver;
	    commonHud.DoShowAll(false);
		// For example, a 2-second clip gives 2 + 0.3 + 1.5 = 3.8 seconds before Finish runs.
		timeToEnd = audioContainer.PlayGameOverSound (transform) + 1.5f;
		hudManager.Finish();
		
		if(isTeamBWinner && !isTimeOver)
		{
			// Regroups point totals into gold, silver and bronze rows only when team B wins by
			// steps.
			playersMedals = MedalsConverter(playersMedals);
		}
		
		((JalalacuerdaFadeOut)FindObjectOfType(typeof(JalalacuerdaFadeOut))).LaunchFadeOut(this);
  	}
	
	public void  ShowFinalMenu (){
		// Runs Finish timeToEnd seconds after the fade's callback, so the fade and the game-over
		// sound play out first.
		Invoke("Finish", timeToEnd);
  	}
	
	/// <summary>
	/// Resets all four characters to the smiling expression, unloads the scene's assets and loads
	/// the ranking level.
	/// </summary>
	void  Finish (){
		faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo,Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Nono,Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Popis,Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Quico,Expressions.Sonrisa);
		DestroyScene();
		
		stateMaster.iWillBeLoadingALevel();
		Application.LoadLevel("FinalRanking");
	}
	
	void  DestroyScene (){
		Application.UnloadLevelAssets( Application.loadedLevelName, false );
  	}
	
	void  MoveRope (){
	    // Equal totals leave the rope where it is.
	    if (playerAccumForce > aloneAccumForce) {
	      rope.MoveRight();
	    } else if (playerAccumForce < aloneAccumForce) {
	      rope.MoveLeft();
	    }
	}
	
	void  CheckSteps (){
    	// Either side reaching stepsToWin ends the game, but the winner check and rumble below
    	// still run.
    	if (rope.RightSteps == stepsToWin) {
      		GameOver();
      	}else if (rope.LeftSteps == stepsToWin) {
		      GameOver();
		}
		
		WhoWin();
	    //vibrate controllers
	    for (int i = 0; i < players.Length; i ++) {
	      	if (players[i].isHuman) {
		        if(isTeamBWinner)
		        {
		          if (players[i].isAlone) {
		            remoteControl.DoWiimoteRumble(players[i].playerIndex, 0.1f);
		          } 
		        }else{
		          if (!players[i].isAlone) {
		            remoteControl.DoWiimoteRumble(players[i].playerIndex, 0.1f);
		          }
	        	}
	      	}
	    }
	 }
	
	/// <summary>
	/// Team B wins only with strictly more right steps; a tie counts as a team A win.
	/// </summary>
	void  WhoWin (){
		if(rope.RightSteps> rope.LeftSteps)
		{
			isTeamBWinner = true;
		} else 
		{
			isTeamBWinner = false;
		}
	}
	
	void  ResetForces (){
	    aloneAccumForce = 0;
	    playerAccumForce = 0;
	}
	
	/// <summary>
	/// Scans the non-alone players by force and returns the leader's playerIndex; when no force is
	/// above zero it returns 0, which Update uses as an array position for the medal target.
	/// </summary>
	int  GetStrongestPlayer (){
		int strongestIndex=0;
		float playerStrongest=0;
		
		foreach(JalalacuerdaPlayer player in players)
		{
			if(!player.isAlone)
			{
				if(player.CurrentForce>playerStrongest)
				{
					strongestIndex=player.playerIndex;
					playerStrongest=player.TotalForce;
				}
			}
		}		
		
		return strongestIndex;
	}
	
	/// <summary>
	/// Strict comparison keeps the earliest player on ties, and if every total is zero the result
	/// is 0.
	/// </summary>
	int  GetPlayerWithMoreMedals (){
		
		int playerIndex = 0;
		float playerMedals = 0;
		
		foreach(JalalacuerdaPlayer player in players)
		{
			if(player.medals>playerMedals)
			{
				playerIndex = player.playerIndex;
				playerMedals = player.medals;
			}
		}
		
		return playerIndex;
	}
	
	/// <summary>
	/// Compares every pair (i, j) and swaps when entry i has the smaller playerIndex, which leaves
	/// the array in ascending playerIndex order; bounds come from players, so it expects the array
	/// passed in to be players.
	/// </summary>
	void  Sort ( JalalacuerdaPlayer[] targets  ){
	    for(int i=0; i<players.Length; i ++) {
	      for(int j=0; j<players.Length; j ++) {
	        if (targets[i].playerIndex < targets[j].playerIndex) {
	          JalalacuerdaPlayer tmp = targets[i];
	          targets[i] = targets[j];
	          targets[j] = tmp;
	        }
	      }
	    }
	}
	
	/// <summary>
	/// Weighs gold as 4, silver as 2 and bronze as 1; for example, 1 gold, 1 silver and 3 bronze
	/// give 4 + 2 + 3 = 9 points. It reads four rows and writes players[0..3], so both need at
	/// least four entries.
	/// </summary>
	void MedalsConverterToBronze(byte[,] medals)
	{	
		int lenghtTable = 4;
		int medalsKindsArrayLength = 3;
		int currentPlayerPoints = 0;
		
		
		for(int i =0; i< lenghtTable; i++)
			{
				currentPlayerPoints = 0;
				for(int j = 0; j < medalsKindsArrayLength; j++)
				{
					switch(j)
					{ 
					case 0 : 
						currentPlayerPoints += medals[i,j]*4; 
						break; 
					case 1 : 
						currentPlayerPoints += medals[i,j]*2; 
						break; 
					case 2 : 
						currentPlayerPoints += medals[i,j]*1; 
						break; 	
					}
				}
				players[i].medals = currentPlayerPoints;
			}
	}
	
	/// <summary>
	/// Splits each player's points back into medals, largest first; for example, 9 points give 2
	/// gold, 0 silver and 1 bronze, so a round trip can regroup the original medals.
	/// </summary>
	byte[,] MedalsConverter(byte[,] medals)
	{
		int humanGoldMedals = 0;
		int humanSilverMedals = 0;
		int humanBronzeMedals = 0;
		
		//The conversion assumes medals are metallic medals ( 1 gold = 2 silver = 4 bronze, 1 silver = 2 bronze, 1 bronze = 1 bronze)
		for(int i=0; i< players.Length; i++)
		{
			humanGoldMedals = players[i].medals/4;
			humanSilverMedals = (players[i].medals%4)/2;
			humanBronzeMedals = (players[i].medals%4)%2;
			
			medals[i,0] = (byte)humanGoldMedals;
			medals[i,1] = (byte)humanSilverMedals;
			medals[i,2] = (byte)humanBronzeMedals;
		}
		
		return medals;
	}
	
	/// <summary>
	/// Each player's force is cleared through its own ResetForce.
	/// </summary>
	void ResetPlayersForce()
	{
		foreach(JalalacuerdaPlayer player in players)
		{
			player.ResetForce();	
		}
	}
}
