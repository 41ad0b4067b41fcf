/*
 * Runs one round of a balloon game as a state machine stepped from Update: camera intro, HUD
 * ready, music, enabling player controllers, a timed play phase, shutdown, and ranking. Start
 * attaches a GGlobosHumanPlayer or GGlobosCPUPlayer to each of four players, assigns player
 * numbers and balloon materials, and caches the starting base positions and materials. Two states
 * wait on flags set elsewhere: the iTween callback finalCameraPosition sets introFlag, and
 * DoWaitForGameEnds sets gameEnds. During play, DoMoveBases periodically rotates the player bases.
 * AddPoint adds to points, which the Stop state sorts into places and reports to the tournament or
 * menu manager.
 */
using UnityEngine;
using System.Collections;

public class GGlobosGameState : MonoBehaviour {
	
	public GGlobosState gameState = GGlobosState.CameraIntro;
	/// <summary>
	/// Per-slot flag copied from the selected-player data; true gives the slot a GGlobosHumanPlayer
	/// and false a GGlobosCPUPlayer. Without a GameStateMaster it stays all false, so all four
	/// slots get CPU players.
	/// </summary>
	private bool[] playersData = new bool[4];
	public GameObject hudManagerObj;
	public TimerManager timeManager;
	CommonRemoteControl playersCursors;
	public HudManager hudManagerCtrl;
	public CommonHUD commonHUD;
	public GameObject[] players;
	public MoveController[] pControllers;
	public GameObject[] obstacles;
	
	public AudioClip[] gameMusic;
	
	private selectedPlayer[] masterPlayersData;
	private GameStateMaster stateMaster;
	private int[] playerNumbers = new int[]{0, 1, 2, 3};
	
	private bool coversOpen = false;

	public bool[] damagedPlayers;
	public Transform[] playerBases;
	
	public Transform[] PlayerContainers;
	public Transform[] PlayerBallonsContainers;
	public Animation[] coverBaseContainer;
	public Transform[] ballosSamples;
	
	public Transform indicatorLight;
	public Material lightOn;
	public Material lightOff;
	
	public Material[] ballonMaterial;
	
	private bool warningTimeDone = false;
	
	public int[] points = new int[4];
	public int[] activeBallonCountPlayers = new int[4];
	
	public bool filledHUD = false;
	
	[HideInInspector]
	public GGlobosLoadSoundBundles gGlobosLoadSoundBundles;
	
	
	private float waitTime = 0.0f;
	
	public float snapAngle = 0.0f;

	private float lastBaseMoveTime = 0.0f;
	/// <summary>
	/// Seconds of elapsed timer time between base shuffles.
	/// </summary>
	private float movingBaseTime = 20.0f;
	/// <summary>
	/// Row r lists, for each base i, the index of the cached position it moves to. For example, row
	/// 1 sends base 0 to position 1 and base 3 to position 0.
	/// </summary>
	public int[][] basesPosibilities;
	/// <summary>
	/// Starts at -1 so that the first shuffle never has to reroll.
	/// </summary>
	private int curPosibility = -1;
	Vector3[] basesPositions = new Vector3[4];
	Material[] basesMaterials = new Material[4];
	Material[] ballonMaterials = new Material[4];

	public GGlobosAudioClips audioClips;

	public AudioManager audioManager; 
	AudioSource currentMusic = null;

	public Animation alarmAnimation;

	public GGlobosGameMaster gameMaster;
	private bool gameEnds = false;

	private Vector3 finalCameraPos;
	private bool introFlag = false;
	/// <summary>
	/// One-based place per player number, filled by sortingPlaces. Tied players share a place.
	/// </summary>
	private byte[] playersPlaces = new byte[4];

	void Start () {
		gGlobosLoadSoundBundles= (GGlobosLoadSoundBundles)FindObjectOfType(typeof(GGlobosLoadSoundBundles));
		for(byte i = 0; i < 4; i++){
			pControllers[i] = players[i].GetComponent(typeof(MoveController)) as MoveController;
		}
		tournamentManager = (TournamentManager)FindObjectOfType(typeof(TournamentManager));
		stateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		menuManager = (Menu)FindObjectOfType(typeof(Menu));
		if(stateMaster){
			masterPlayersData = stateMaster.getSelectedPlayers();
			// masterPlayersData must hold at most four entries, the size of playersData.
			for(int i = 0; i < masterPlayersData.Length; i++){
				playersData[i] = masterPlayersData[i].npcPlayer;
			}
		}
		
		for(int i = 0; i < 4; i++ ){
			if(playersData[i]){
				GGlobosHumanPlayer hPlayer = (GGlobosHumanPlayer)players[i].AddComponent(typeof(GGlobosHumanPlayer));
				hPlayer.enabled = false;
				((GGlobosPlayer)players[i].GetComponent(typeof(GGlobosPlayer))).isHuman = true;
			}
			else{
				GGlobosCPUPlayer cPlayer = (GGlobosCPUPlayer)players[i].AddComponent(typeof(GGlobosCPUPlayer));
				cPlayer.enabled = false;	
				int counter = 0;
				((GGlobosPlayer)players[i].GetComponent(typeof(GGlobosPlayer))).isHuman = false;
				// Packs every obstacle except this player's own object into the front of the CPU
				// obstacle array, which must be large enough to hold them.
				for(int j = 0; j < obstacles.Length; j++){
					if(obstacles[j] != cPlayer.gameObject){
						cPlayer.obstacles[counter] = obstacles[j];
						counter++;
					}
				}
			}
			((GGlobosPlayer)players[i].GetComponent(typeof(GGlobosPlayer))).playerNumber = playerNumbers[i];
			((GGlobosPlayer)players[i].GetComponent(typeof(GGlobosPlayer))).ballonMaterial = this.ballonMaterial[playerNumbers[i]];
			((GGlobosPlayer)players[i].GetComponent(typeof(GGlobosPlayer))).materialAssigned = true;
		}
		int counterND = 0;
		
		// Same packing for the game master, skipping its own object.
		for(int j = 0; j < obstacles.Length; j++){
			if(obstacles[j] != gameMaster.gameObject){
				gameMaster.obstacles[counterND] = obstacles[j];
				counterND++;
			}
		}
		basesPosibilities = new int[4][];
		basesPosibilities[0] = new int[]{0, 1, 2, 3};
		basesPosibilities[1] = new int[]{1, 2, 3, 0};
		basesPosibilities[2] = new int[]{2, 3, 0, 1};
		basesPosibilities[3] = new int[]{3, 0, 1, 2};

		// Caches the starting layout once. DoMoveBases always indexes these cached values, so each
		// shuffle is a rotation of the original layout, not of the previous one.
		for(int i = 0; i < playerBases.Length; i++){
			basesPositions[i] = playerBases[i].position;
			basesMaterials[i] = PlayerContainers[i].renderer.material;
			ballonMaterials[i] = PlayerBallonsContainers[i].renderer.material;
		}

		commonHUD = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		playersCursors.DisableCursors();
		// Keeps polling until the HUD reports its references filled, then sets filledHUD.
		StartCoroutine(DoWaitForHUDReferences());

	}
	
	// Update is called once per frame
	void Update () {
		switch(gameState){
		case GGlobosState.CameraIntro:
			// Runs only once, because the state changes in the same frame. When the tween
			// completes it calls finalCameraPosition on this object.
			iTween.MoveTo(Camera.main.gameObject,iTween.Hash("position",finalCameraPos,"oncomplete","finalCameraPosition","oncompletetarget", this.gameObject,"time",3.0f,"delay",2.0f));
			gameState = GGlobosState.CameraIntroEnd;
			break;
		case GGlobosState.CameraIntroEnd:
			// Stays in this state until introFlag is set; then it calls Ready and moves to Preload
			// in the same frame.
			if(introFlag) gameState = GGlobosState.Preload;	
			else break;		
			hudManagerCtrl.Ready();
			break;
		case GGlobosState.Preload:
			if(hudManagerCtrl.GetState() == HUDState.Idle){
				
				// currentMusic is still null here; playMusic stops the current track only for clip
				// indexes above 0.
				playMusic(0, true);
				gameState = GGlobosState.Intro;	
			}
			break;
		case GGlobosState.Intro:
			StartCoroutine(DoVoiceIntroVoices());
			for(byte i = 0; i < players.Length; i++){
				if(playersData[i]){
					GGlobosHumanPlayer hP = (GGlobosHumanPlayer)players[i].GetComponent(typeof(GGlobosHumanPlayer));
					hP.enabled = true;
				}
				else{
					GGlobosCPUPlayer cPlayer = (GGlobosCPUPlayer)players[i].GetComponent(typeof(GGlobosCPUPlayer));
					cPlayer.enabled = true;
				}
			}
			// filledHUD is checked only at this single moment. If the HUD references arrive later,
			// the HUD is not shown or scored here.
			if(filledHUD){
				commonHUD.DoShowPlayer(true);
				commonHUD.DoShowAll(true);
				commonHUD.DoShowGlows(true, false);	
				UpdatePoints();
			}
			timeManager.startTimer();
			lastBaseMoveTime = 0.0f;
			gameState = GGlobosState.GamePlay;	
			break;
		case GGlobosState.GamePlay:
			if(timeManager.getRemainingTime()>0){
				// Elapsed time is Limit minus remaining. With Limit 120 and 95 remaining, elapsed
				// is 25. Since 25 - 0 > 20, a shuffle starts and 25 is recorded, so the next one
				// comes after 45.
				if(timeManager.Limit - timeManager.getRemainingTime() - lastBaseMoveTime > movingBaseTime){
					StartCoroutine(DoMoveBases(curPosibility));
					lastBaseMoveTime = timeManager.Limit - timeManager.getRemainingTime();
				}
				// Fraction of time elapsed, from 0 to 1. For example, 25/120 is about 0.21.
				commonHUD.clockPercent = (timeManager.Limit - timeManager.getRemainingTime())/timeManager.Limit;
				// warningTimeDone makes the alarm clock start only once per round.
				if(timeManager.isDangerTime()&& !warningTimeDone){
					commonHUD.DoAlarmClock(true);
					warningTimeDone = true;
				}
			}
			else{
				gameState = GGlobosState.Finish;	
			}
			break;
		case GGlobosState.Finish:
			for(byte i = 0; i < players.Length; i++){
				if(playersData[i]){
					GGlobosHumanPlayer hPlayer = (GGlobosHumanPlayer)players[i].GetComponent(typeof(GGlobosHumanPlayer));
					hPlayer.enabled = false;
				}
				else{
					GGlobosCPUPlayer cPlayer = (GGlobosCPUPlayer)players[i].GetComponent(typeof(GGlobosCPUPlayer));
					cPlayer.enabled = false;
				}
			}
			// Second pass stops CPU movement and forces any enabled move controller to Idle, so no
			// player keeps moving after time runs out.
			for(short i = 0; i < 4; i++){
				if(playersData[i]){
					(((GGlobosHumanPlayer)players[i].GetComponent(typeof(GGlobosHumanPlayer)))).enabled = false;
				}
				else{
					((GGlobosCPUPlayer)players[i].GetComponent(typeof(GGlobosCPUPlayer))).Stop();
					((GGlobosCPUPlayer)players[i].GetComponent(typeof(GGlobosCPUPlayer))).enabled = false;
				}
				if(pControllers[i].enableMoveController){
					pControllers[i].currentMovementType = MovementType.Idle;
				}
			}
			commonHUD.DoAlarmClock(false);
			commonHUD.DoShowClock(false);
			
			hudManagerCtrl.Finish();
			gGlobosLoadSoundBundles.KillBundle();
			gameState = GGlobosState.Stop;	
			// Stop waits for gameEnds, which this coroutine sets after 2.5 seconds.
			StartCoroutine(DoWaitForGameEnds());
			break;
		case GGlobosState.Stop:
			if(gameEnds)
			{
				for(int i = 0; i < 4; i++){
					scoreInfo[i].playerNumber =((GGlobosPlayer)players[i].GetComponent(typeof(GGlobosPlayer))).playerNumber;
					scoreInfo[i].score = points[i];
				}
				// The raw scores are turned into strings in slot order, before sortingPlaces
				// reorders scoreInfo.
				for(int i = 0; i < playersPlaces.Length; i++){
					playerPlaces[i] = scoreInfo[i].score.ToString();
				}
				sortingPlaces();
				// True selects tournament reporting. The tournament also receives zero-based
				// places (tmp).
				if(menuManager.GetGameMode()){
					tournamentManager.SetResult(playerPlaces);
					byte[] tmp = new byte[4];
					for(byte i = 0; i < 4; i++){
						tournamentManager.UpdatePlayerPosition(playersPlaces[i],i);
						tmp[i] = (byte)(playersPlaces[i] - 1);
					}
					tournamentManager.UpdateScores(tmp);
				}
				else{
					menuManager.SetResult(playerPlaces);
					for(byte i = 0; i < 4; i++){
						menuManager.UpdatePlayerPosition(playersPlaces[i],i);
					}	
				}
				hudManagerCtrl.End();	
				
				gameState = GGlobosState.End;	
			}
			break;
		case GGlobosState.End:
			break;
		}
	}

	void finalCameraPosition()
	{
		((GGlobosCameraController)Camera.main.gameObject.GetComponent(typeof(GGlobosCameraController))).enabled = true;
		introFlag = true;
	}
	#region Enumerator
	System.Collections.IEnumerator DoVoiceIntroVoices(){
		audioManager.Play(audioClips.audioClipGameMasterVoices[0],Camera.main.transform);
		yield return new WaitForSeconds(2.5f);
		audioManager.Play(audioClips.audioClipNinosVoices[0],Camera.main.transform);
	}
	System.Collections.IEnumerator DoWaitForGameEnds(){
		yield return new WaitForSeconds(2.5f);
		gameEnds = true;

	}
	System.Collections.IEnumerator DoMoveBases(int posibilityUsed){

		// An integer range of 0 to 4; both 0 and 1 map to row 0, so row 0 is twice as likely as
		// rows 1 to 3.
		int randomValue = Random.Range(0,5);
		randomValue = (randomValue == 0)?0:randomValue-1;
		audioManager.Play(audioClips.audioClipArray[1],Camera.main.transform);
		StartCoroutine(DoClaxon());
		for(int j = 0; j < coverBaseContainer.Length; j++){
			coverBaseContainer[j].CrossFade("CloseCoverBase");
		}
		for(byte i = 0; i < players.Length; i++){
			if(playersData[i]){
				GGlobosHumanPlayer hP = (GGlobosHumanPlayer)players[i].GetComponent(typeof(GGlobosHumanPlayer));
				hP.canTakeAmmunition = false;
			}
		}
		// Ammunition pickup by human players is blocked while the covers close.
		yield return new WaitForSeconds(3.0f);
		for(int i = 0; i < players.Length; i++){
			if(playersData[i]){
				GGlobosHumanPlayer hP = (GGlobosHumanPlayer)players[i].GetComponent(typeof(GGlobosHumanPlayer));
				hP.canTakeAmmunition = true;	
			}
		}
		
		coversOpen = false;
		// The reroll range is 0 to 2, so a reroll never picks row 3.
		while(randomValue == posibilityUsed)
			randomValue = Random.Range(0,3);
		for(int i = 0; i < basesPositions.Length; i++){
			playerBases[i].position = basesPositions[basesPosibilities[randomValue][i]];
			// The fifth character of the base's name is read as its one-based number. Each base
			// name needs a digit from 1 to 4 at index 4, or the parse or the material lookup
			// fails.
			string tmp = playerBases[i].gameObject.name.Substring(4,1);
			
			int intTmp = int.Parse(tmp);
			// The container at the destination position takes the material originally belonging to
			// base number intTmp.
			PlayerContainers[basesPosibilities[randomValue][i]].renderer.material = basesMaterials[intTmp-1];
			PlayerBallonsContainers[basesPosibilities[randomValue][i]].renderer.material = ballonMaterials[intTmp-1];
			// ballosSamples holds two samples per position, at 2k and 2k+1. Destination 2 uses
			// samples 4 and 5.
			ballosSamples[basesPosibilities[randomValue][i]+basesPosibilities[randomValue][i]].renderer.material = ballonMaterials[intTmp-1];
			ballosSamples[basesPosibilities[randomValue][i]+basesPosibilities[randomValue][i]+1].renderer.material = ballonMaterials[intTmp-1];
		}	
		curPosibility = randomValue;
		yield return new WaitForSeconds(0.5f);
		audioManager.Play(audioClips.audioClipArray[1],Camera.main.transform);
		for(int j = 0; j < coverBaseContainer.Length; j++){
			coverBaseContainer[j].CrossFade("OpenCoverBase");
		}
		coversOpen = true;
	}
	System.Collections.IEnumerator DoClaxon(){
		bool soundPlayed = false;
		alarmAnimation.CrossFade("alarma");
		// Checked every frame; the sounds fire once, when the alarm animation passes its halfway
		// point.
		while(alarmAnimation.isPlaying){
			
			if(alarmAnimation["alarma"].normalizedTime >= 0.5f && soundPlayed == false){
				audioManager.Play(audioClips.audioClipArray[0],Camera.main.transform);
				// Rounding Random.value*2 yields 0, 1 or 2, so audioClipSFXStealing needs at least
				// three clips.
				audioManager.Play(audioClips.audioClipSFXStealing[Mathf.RoundToInt(Random.value*2.0f)],Camera.main.transform);
				soundPlayed = true;
			}
			yield return new WaitForSeconds(0.0f);	
		}
		yield return 0;
	}

	public bool isCoversOpen ()
	{
		return coversOpen;
	}
	/// <summary>
	/// Each retry starts a new coroutine after waitTime, and the chain stops once filledReferences
	/// is true.
	/// </summary>
	System.Collections.IEnumerator DoWaitForHUDReferences(){
		yield return new WaitForSeconds(waitTime);
		if(commonHUD.filledReferences){
			filledHUD = true;
		}
		else StartCoroutine(DoWaitForHUDReferences());
	}
	#endregion
	void UpdatePoints(){
		// Refreshes all four HUD scores, not only the one that changed.
		for(byte i = 0; i < points.Length; i++){
			commonHUD.DoUpdateScore(i,points[i]);
		}
	}

	void playMusic (int currentClip, bool isLoop)
	{
		if(currentClip>0)currentMusic.Stop();
		currentMusic = audioManager.PlayAndLoopMusic(gameMusic[currentClip],transform);
		currentMusic.loop = true;
	}
	
	/// <summary>
	/// player is used directly as an index into points, so it must be 0 to 3.
	/// </summary>
	public void AddPoint(short player){
		points[player]++;
		UpdatePoints();	
	}

	void OnGUI()
	{
		if(gameState != GGlobosState.Stop || hudManagerCtrl.GetState() != HUDState.Idle)return;
	}

	public struct playerInfoScore{
		public int playerNumber;
		public int score;
	}
	private playerInfoScore[] scoreInfo = new playerInfoScore[4];

	private string[] playerPlaces = new string[4];

	/// <summary>
	/// Bubble sort in descending score order. It swaps only on strictly greater scores, so tied
	/// players keep their slot order.
	/// </summary>
	void sortingPlaces(){
		int length = scoreInfo.Length;

		for(int i = 1; i < length; i++)
		{
			for(int j = length - 1; j >= i; j--)
			{
				if(scoreInfo[j].score > scoreInfo[j-1].score)
				{
					playerInfoScore tmp = scoreInfo[j];
					scoreInfo[j] = scoreInfo[j-1];
					scoreInfo[j - 1] = tmp;
				}
			}
		}
		// Dense ranking: scores 5, 5, 3, 1 give places 1, 1, 2, 3.
		byte currentPlace = 1;
		int currentScore = scoreInfo[0].score;
		for(byte i = 0; i < 4; i++)
		{	
			if(scoreInfo[i].score != currentScore)
			{
				currentScore = scoreInfo[i].score;
				currentPlace++;
			}

			// Indexed by playerNumber, which must be 0 to 3.
			playersPlaces[scoreInfo[i].playerNumber] = currentPlace;
		}
	}

	private TournamentManager tournamentManager;
	private Menu menuManager;
}
