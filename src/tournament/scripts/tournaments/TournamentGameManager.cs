/*
 * Runs the tournament board scene as a state machine in Update that switches on currentState.
 * Coroutines for the medal, toy and transport animations hand control back by setting currentState
 * and lastState. A turn goes through camera focus, a roulette entry, a throw and walking, then
 * ActivateSquare, whose square type picks an event animation, a minigame launch through
 * WaitAndRun, or a move along the transport table. A seat number indexes currentPositions and
 * playerSelection, and playerSelection[seat].characterNumber indexes players and toysObjects. When
 * the tournament manager reports the tournament finished, the scene flies the camera along a path
 * and then loads the ranking level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[AddComponentMenu("Scripts/Tournament/Tournament Game Manager")]
public class TournamentGameManager : MonoBehaviour {
    /// <summary>
    /// Indexed by square number; MoveCharacter and TransportCharacter read destination positions
    /// from it.
    /// </summary>
    public Transform[] gameSquares;
    public TournamentPlayer[] players;
    public TournamentDice dice;
    public TournamentCamera cameraControl;
    /// <summary>
    /// Indexed by seat; used at tournament start and for any seat whose stored square is 0.
    /// </summary>
    public Vector3[] initialPositions;
    public TournamentToy[] toysObjects;
    public GameObject medal;
    public GameObject medalThrow;
    public GameObject medalThrowEffect;
    public TournamentHUD gameHUD;
    public TournamentStartDice startDice;
    public GameObject transportEffect;
    public Transform[] snakeWayPoints;
    public Animation instructions;
    public GUITexture instructionTextures;
    /// <summary>
    /// ShowInstructions shows these in array order and waits for a button press on each one.
    /// </summary>
    public Texture2D[] instructionsInLaguanges = new Texture2D[3];

    //FireWorks Ending
    public InstantiateFireworks fireworks;

    /// <summary>
    /// The ending camera looks at this transform while iTween.PutOnPath moves it along cameraPath
    /// at progress distance.
    /// </summary>
    public Transform target;
    public Transform[] cameraPath;
    public GameObject fadeOut;
    private bool isFinishLuanched = false;
    /// <summary>
    /// Ending progress along cameraPath, from 0 to 1; it grows by deltaTime/8, so the flight takes
    /// about 8 seconds.
    /// </summary>
    private float distance = 0;
    /// <summary>
    /// Seconds counter shared by the WaitingPlayer and WaitingSquare states; coroutines reset it to
    /// 0 so the next wait starts from zero.
    /// </summary>
    private float lapse;
    /// <summary>
    /// Two entries, [group, index] into gameList; they come from LoadNextGame or from the fixed
    /// pairs {5,0} and {5,1} set in ActivateSquare.
    /// </summary>
    private byte[] nextGame;
    private HudManager HUDManager;
    private CommonRemoteControl commonControl;
    public GameStateMaster masterState;
    private TournamentManager tournamentManager;
    /// <summary>
    /// Square number per seat, taken from the tournament manager; TransportCharacter writes the
    /// destination here before MoveCharacter reads it.
    /// </summary>
    private byte[] currentPositions;
    /// <summary>
    /// Maps seat to character: playerSelection[seat].characterNumber is the index into players.
    /// </summary>
    public selectedPlayer[] playerSelection;
    public TournamentGameState currentState;
    /// <summary>
    /// Records which state led to the current one; WaitingRoulette uses it to tell an entry
    /// roulette (SetUp) from a throw (WaitingPlayer), and Idle uses Finish to run the ending
    /// flight.
    /// </summary>
    [HideInInspector]
    public TournamentGameState lastState;
    /// <summary>
    /// Throw value in the range 0..11 sent to the dice; the player is given currentThrown+1 through
    /// NewThrow.
    /// </summary>
    private byte currentThrown;

    //Squares Organization
    private SquareTypes[] SquaresValues = new SquareTypes[] {
        SquareTypes.Medal,//0
        SquareTypes.Neuter,//1
        SquareTypes.Neuter,//2
        SquareTypes.Neuter,//3
        SquareTypes.Neuter,//4
        SquareTypes.Minigame,//5
 
        SquareTypes.Toy,//6
 
        SquareTypes.Neuter, //7
        SquareTypes.Neuter, //8
        SquareTypes.Neuter, // 9
        SquareTypes.Neuter, //10
        SquareTypes.Memory,//11
 
        SquareTypes.Neuter,//12
        SquareTypes.Toy, //13
        SquareTypes.Minigame, //14
        SquareTypes.Neuter, //15
        SquareTypes.Neuter, //16
        SquareTypes.Neuter, //17
        SquareTypes.Minigame, //18
 
        SquareTypes.Neuter,//19
        SquareTypes.Toy,//20
        SquareTypes.Memory,//21
        SquareTypes.Steal,//22
        SquareTypes.Neuter, //23
        SquareTypes.Minigame, //24
 
        SquareTypes.Neuter, //25
        SquareTypes.Neuter, //26
        SquareTypes.Neuter, //27
        SquareTypes.Neuter, //28
        SquareTypes.Minigame, //29
        SquareTypes.Memory, //30
 
        SquareTypes.Neuter, //31
        SquareTypes.Toy, //32
        SquareTypes.Neuter, //33
        SquareTypes.Minigame, //34
        SquareTypes.Steal, //35
        SquareTypes.Neuter, //36
 
        SquareTypes.Toy,//37
        SquareTypes.Minigame,//38
        SquareTypes.Neuter,//39
        SquareTypes.Medal,//40
        SquareTypes.Memory, //41
        SquareTypes.Neuter, //42
 
        SquareTypes.Minigame, //43
        SquareTypes.Toy, //44
        SquareTypes.Neuter, //45
        SquareTypes.Steal, //46
        SquareTypes.Minigame, //47
        SquareTypes.Neuter, //48
 
        SquareTypes.Neuter, // 49
        SquareTypes.Toy, //50
        SquareTypes.Minigame,//51
        SquareTypes.Steal //52
    };

    //Squares for Random Values
    private byte[] squareTypesProb= new byte[]{
        1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1,
        2, 2, 2, 2, 2, 2, 2,
        3, 2,
        4,
        5, 5, 5, 5,//Toy
        6, 6, 6, 6,//Medal
        7, 7, 7, 7//Steal
        };

    //Escaleras y Serpientes
    private byte[,] LeadersAndSerpets = new byte[,] 
    {
      {19,  14,  1},
      {31,  26,  1},
      {36,  28,  1},
      {49,  5,   1},
      {4,   15,  0},
      {39,  47,  0},
      {17,  27,  0}
    };

    /// <summary>
    /// Minigame names addressed as gameList[nextGame[0]][nextGame[1]] and filled in Start; groups 0
    /// to 4 hold six names each, and group 5 holds the two that Memory and Slot squares request
    /// directly.
    /// </summary>
    private string[][] gameList = new string[6][];

    /// <summary>
    /// A value of 0 or more fixes every throw to that value; a negative value draws a random 0..11.
    /// With the initial 1, each throw sends 1 to the dice and 2 to NewThrow.
    /// </summary>
    public int nextThrowCheat = 1;

    /// <summary>
    /// True from the frame a minigame is newly unlocked until the save finishes; WaitAndRun holds
    /// the level load while it is set.
    /// </summary>
    private bool isUnblock=false;

	[HideInInspector]
	public AudioManager audioManager;
	[HideInInspector]
	public TournamentAudioContainer audioContainer;
    TournamentLoadSoundBundles tournamentLSB;
	FaceChanger faceChanger;
	/// <summary>
	/// Set false when a lap medal starts and true one second after it ends; ShowTurnMedalFinish
	/// exposes it for polling.
	/// </summary>
	bool getTurnMedalFinish = false;
    float timeSinceGameFinished = 2f;
    /// <summary>
    /// Seconds an npcPlayer seat may wait before the input alert appears; Starting sets it to 2.
    /// </summary>
    int waitForInput = 0;
    /// <summary>
    /// Pause in WaitingSquare after a square's effect before play moves on.
    /// </summary>
    public float waitTime = 3;
    /// <summary>
    /// ActivateSquare and the round-end branch clear this; WaitAndRun starts its fade only once it
    /// is true, and this class only ever clears it.
    /// </summary>
    [HideInInspector]
    public bool launchMiniGame = false;
    /// <summary>
    /// Seconds between turning fadeOut on and loading the minigame.
    /// </summary>
    float fadeTime = 1.5f;
    bool fadeActive = false;
    bool fadeDone = false;
    float initialFadeTime;
    /// <summary>
    /// Set by MakeThrown so that an npcPlayer seat's A press during the throw roulette is handled
    /// once, setting finishCry and updating the dice.
    /// </summary>
    bool wtf=false;
    /// <summary>
    /// Set when the intro starts and cleared at the end of ShowInstructions; until then
    /// WaitingStartingIntro returns early.
    /// </summary>
    bool areIntructionsShowed=false;
    GameOptions gameOptions;
    /// <summary>
    /// Options data fetched in WaitAndRun, changed by UnBlockGame and written back through
    /// setOptionsData.
    /// </summary>
    OptionsData optionsData;

    /// <summary>
    /// Looks up the scene's managers by type, then reads the saved places and the seat selection.
    /// The tournament manager must be found before GetPlayersPlaces is called. Setting Starting
    /// makes the next Update place the pieces.
    /// </summary>
    void Start () {
        tournamentLSB = (TournamentLoadSoundBundles) FindObjectOfType(typeof(TournamentLoadSoundBundles));
        masterState = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
        HUDManager = FindObjectOfType(typeof(HudManager)) as HudManager;
        commonControl = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
        tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
        audioContainer = FindObjectOfType(typeof(TournamentAudioContainer)) as TournamentAudioContainer;
        audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
		faceChanger = FindObjectOfType(typeof(FaceChanger)) as FaceChanger;
        gameOptions = FindObjectOfType(typeof(GameOptions)) as GameOptions;
        currentPositions = tournamentManager.GetPlayersPlaces();
        commonControl.DisableCursors();
        playerSelection = masterState.getSelectedPlayers();
        gameList[0] = new string[]{ "Aros", "Gallinas","LaTraes", "Porquiza", "Dardos", "Ralnevex"};
        gameList[1] = new string[]{ "Barrilancha", "Sumo", "Vacas", "Globos", "Futbolito", "CazaTesoros"};
        gameList[2] = new string[]{ "GuerraGlobos", "Pinata", "Wakamole", "Sillas", "Dianas", "Avion"};
        gameList[3] = new string[]{ "Animalario", "FrioCerebral","Panes", "Lince", "Tendedero", "Inflado"};
        gameList[4] = new string[]{ "CanonRuso", "Pozole","Pinata2", "EncuentraLaBolita", "Fruits", "SaltaLaCuerda"};
		gameList[5] = new string[]{ "Pares", "SlotMachine"};
		SetHappyFaces();
        currentState = TournamentGameState.Starting;
    }

    void squareTypesShuffle()
    {
        byte i;
        int j,t;
        for (i = 0; i < squareTypesProb.Length; i++)
        {
                //Random Method
            j = (Mathf.RoundToInt(UnityEngine.Random.value*100.0f))%squareTypesProb.Length;
                
            if (j != i)
            {
                t = squareTypesProb[i];
                squareTypesProb[i] = squareTypesProb[j];
                squareTypesProb[j] = (byte)t;
            }
        }
    }

    void Update () {
        // Time.deltaTime is 0 while timeScale is 0, so the whole state machine, its timers and its
        // input checks pause with the game.
        if(Time.deltaTime <= 0f) return;
        int currentPlayer=tournamentManager.CurrentPlayer();
        int rounds=tournamentManager.GetRoundsPlayed();
        switch(currentState){
            // Places pieces fresh for a new tournament or from saved squares for a resumed one.
            // When the tournament is already over, neither placement runs here; the Finish state
            // places pieces at their start positions instead.
            case TournamentGameState.Starting:
                HUDManager.readyDone=false;
                if(!tournamentManager.startedTournament){
                        SetStartingGame();
                }
                else {
                    if(!tournamentManager.FinishTournament()){
                        SetOnGoingGame();
                    }
                }
                if(tournamentManager.FinishTournament()){
                    currentState = TournamentGameState.Finish;
				audioContainer.PlayEndingMusic();
                }else{
                    currentState = TournamentGameState.SetUp;
				audioContainer.PlayMusic();
                }
                waitForInput = 2;
                // Resets the instruction overlay to the first texture and hides it until
                // ShowInstructions enables it.
                instructionTextures.texture = instructionsInLaguanges[0];
                instructionTextures.enabled = false;
                break;
            case TournamentGameState.SetUp:
                // Only the first entry of a fresh tournament plays the intro and holds play for
                // the instructions; a resumed tournament goes straight to the next turn.
                if(!tournamentManager.startedTournament){
                    tournamentManager.startedTournament=true;
                    gameHUD.StartIntro();
                    areIntructionsShowed=true;
                    currentState = TournamentGameState.WaitingStartingIntro;
                }else{
                    currentState = TournamentGameState.NextPlayer;
                }
                break;
            case TournamentGameState.NextPlayer:
                // After four counted turns a round-end minigame runs before the next turn;
                // ResetRounds sets the count back to 0, so the next NextPlayer frame focuses the
                // camera.
                if(rounds == 4){
                    launchMiniGame=false;
                    HUDManager.readyDone=false;
                    tournamentManager.ResetRounds();
                    audioContainer.PlayMiniGameStepSound();						 
                    gameHUD.PlayMessage(Messages.EndOfRound);
                    nextGame = tournamentManager.LoadNextGame();
                    currentState=TournamentGameState.WaitAndRun;
                } else {
                    // Gives the camera the current character, the square number plus one and the
                    // character's position, then clears the teleporting flag that MoveCharacter
                    // sets.
                    cameraControl.SetTarget(players[(int)playerSelection[currentPlayer].characterNumber].transform, (byte)(players[(int)playerSelection[currentPlayer].characterNumber].currentSquare+1), players[(int)playerSelection[currentPlayer].characterNumber].characterObject.transform.position);
                    currentState = TournamentGameState.WaitingCamera;
                    players[(int)playerSelection[currentPlayer].characterNumber].characterObject.teleporting=false;
                }
                
                break;

            case TournamentGameState.Moving:
                // Once walking ends, the places are saved before ActivateSquare runs. The state is
                // set to Idle first because ActivateSquare may replace it with WaitAndRun or
                // WaitingSquare, and the event coroutines set it later.
                if(players[(int)playerSelection[currentPlayer].characterNumber].PlayerIdle()){
                    byte currentSquare =(byte)players[(int)playerSelection[currentPlayer].characterNumber].currentSquare;
                    tournamentManager.UpdatePlayerPlaces(currentSquare,(byte) currentPlayer);
                    currentPositions = tournamentManager.GetPlayersPlaces();
                    currentState = TournamentGameState.Idle;
                    ActivateSquare(currentPlayer,currentSquare);
                }
                break;

            case TournamentGameState.WaitingPlayer:
                // A seat flagged npcPlayer waits for an A release and gets the input alert every
                // waitForInput seconds (2 s after Starting); any other seat throws on the first
                // frame.
                if(playerSelection[currentPlayer].npcPlayer){
                    lapse += Time.deltaTime;
                    if(lapse >= waitForInput){
                        lapse = 0;
                        gameHUD.ActivateInputAlert(true);
                    }
                     
                    if(commonControl.GetButtonUp(currentPlayer,WiiButton.A)){
                        gameHUD.ActivateInputAlert(false);
                        MakeThrown(Time.time, (byte)currentPlayer);
                    }
                } else {
                    MakeThrown(Time.time, (byte)currentPlayer);
                }
                break;

            case TournamentGameState.WaitingRoulette:
                // The roulette runs twice per turn. After the entry one (lastState SetUp, set in
                // WaitingCamera), the state becomes WaitingPlayer; after the throw one (lastState
                // WaitingPlayer, set in MakeThrown), the character walks and the camera follows.
                if(dice.IdleRoulette()){
                    if(lastState == TournamentGameState.WaitingPlayer){
                        players[(int)playerSelection[currentPlayer].characterNumber].NewThrow((byte)(currentThrown+1));
                        currentState = TournamentGameState.Moving;
                        cameraControl.SetFollowMode();
                    }
                    if(lastState == TournamentGameState.SetUp){
                        currentState = TournamentGameState.WaitingPlayer;
                        lapse = 0;
                        players[(int)playerSelection[currentPlayer].characterNumber].DoCry(3);
                    }
                }
                // Lets an npcPlayer seat cut the throw animation short with A; clearing wtf makes
                // this happen once per throw.
                if(lastState == TournamentGameState.WaitingPlayer && wtf && playerSelection[currentPlayer].npcPlayer)
				{
                    if(commonControl.GetButtonUp((int)currentPlayer,WiiButton.A))
					{
                        wtf=false;
                        players[(int)playerSelection[currentPlayer].characterNumber].finishCry=true;
						dice.UptadeTypeAndNumPlayer();
                    }
                }
                break;

            case TournamentGameState.Finish:
                // Runs for one frame: it starts the fireworks and end HUD, moves pieces to their
                // start spots, and switches to Idle with lastState Finish, which drives the camera
                // flight.
                fireworks.gameObject.active = true;
                gameHUD.StartFinish();
                SetStartingGame();                    
                timeSinceGameFinished += Time.deltaTime;
                currentState = TournamentGameState.Idle;
                lastState = TournamentGameState.Finish;
                HUDManager.readyDone=false;
                break;
            case TournamentGameState.WaitingCamera:
                // Setting lastState to SetUp marks the next roulette as the turn's entry roulette.
                if(cameraControl.IdleCamera())
				{
					audioContainer.PlayInterfasStartSound();
                    dice.EnterRoulette();
                    currentState = TournamentGameState.WaitingRoulette;
                    lastState = TournamentGameState.SetUp;
                }
                break;
            case TournamentGameState.WaitAndRun:
                // The minigame load has three steps: wait for launchMiniGame, run the fade for
                // fadeTime seconds, then load. fadeActive and fadeDone keep the fade from
                // restarting on later frames.
                if(launchMiniGame && !fadeActive)
                {
                    fadeActive = true;
                    fadeOut.active = true;
                    initialFadeTime = Time.time;
                }
                if(fadeActive && !fadeDone && Time.time - initialFadeTime > fadeTime)
                {
                    fadeDone = true;
                }
                if(fadeDone){
                   

                    if(launchMiniGame){
                        launchMiniGame = false;
                        cameraControl.ResetCamera();
                        // The square's chosen game name; "Pares" skips unlocking.
                        string test = gameList[nextGame[0]][nextGame[1]];
                        isUnblock=false;
                        if(test!="Pares"){
                            // A name ending in "Loading" is cut at that suffix; "SumoLoading"
                            // gives IndexOf 4 and so "Sumo".
                            int hax=test.IndexOf("Loading");
                            string xam=test;
                            if(xam.EndsWith("Loading"))xam=test.Substring(0, hax);
                            masterState.levelToBeLoaded=xam;
                            optionsData = gameOptions.getOptionsData();
                            // True only when this game was still locked and has now been flagged
                            // as unlocked in optionsData.
                            isUnblock=UnBlockGame(xam);    
                        }
                        // A newly unlocked game is saved first, and the load happens on a later
                        // frame in the branch below once saving reports done; otherwise the scene
                        // loads now.
                        if(isUnblock){
                            gameOptions.setOptionsData(optionsData);
                        }else{
                            DestroyScene();
                            masterState.levelToBeLoaded = gameList[nextGame[0]][nextGame[1]];
                            masterState.iWillBeLoadingALevel();
                            // "Pares" has its own scene; every other game loads GenericINS, with
                            // the game name stored in masterState.levelToBeLoaded beforehand.
                            if(gameList[nextGame[0]][nextGame[1]]=="Pares"){
                                Application.LoadLevel("Pares");
                            }else{
                                Application.LoadLevel("GenericINS");
                            }
                        }
                    } else if(isUnblock && gameOptions.isDataSavedFinish()){
                        DestroyScene();
                        masterState.levelToBeLoaded = gameList[nextGame[0]][nextGame[1]];
                        masterState.iWillBeLoadingALevel();
                        if(gameList[nextGame[0]][nextGame[1]]=="Pares"){
                            Application.LoadLevel("Pares");
                        }else{
                            Application.LoadLevel("GenericINS");
                        }
                        isUnblock=false;
                    }
                }
                break;
            case TournamentGameState.WaitingSquare:
                // Pauses waitTime seconds after a square's effect; every caller shown sets
                // lastState to Idle, which leads to NextPlayer.
                lapse += Time.deltaTime;
                if(lapse >= waitTime){
                    audioContainer.PlayCompleteRoundSound(); 	
                    lapse = 0;
                    if(lastState != TournamentGameState.Moving){
                        currentState = TournamentGameState.NextPlayer;
                    }else{
                        currentState = lastState;
                    }
                }
                break;

            case TournamentGameState.WaitingStartingDice:
                // When the start dice stops, its result becomes the first player.
                if(startDice.GetState() == DiceState.Idle){
                    tournamentManager.SetInitialPlayer(startDice.StartingPlayer());
                    currentState = TournamentGameState.NextPlayer;
                }
                break;
            
            case TournamentGameState.WaitingStartingIntro:
                // Returning here ends this Update early while ShowInstructions is still running.
                if(areIntructionsShowed) return;
                if(gameHUD.IntroFinished()){
                    startDice.StartRolling();
                    currentState = TournamentGameState.WaitingStartingDice;
                }
                break;
            case TournamentGameState.Idle:
                // Runs only after Finish and only until the ending is launched.
                if(lastState == TournamentGameState.Finish && !isFinishLuanched){
                    distance += Time.deltaTime/8f;
                    if(distance >= 1.0f){
                        distance = 1f;
                        gameHUD.EnableHUD(false);
                        gameHUD.showEndMessage = false;
                        isFinishLuanched = true;
                        // Fade Out
                        fadeOut.active = true;
                        // The ranking level loads 4 seconds after the fade object is turned on.
                        Invoke("LaunchEnding",4.0f);
                    }
                    else if(distance < 0){
                        distance = 0f;
                    }
                    else if(distance > 0.4){
                        // Fireworks size follows distance from 0.4 until it reaches 0.75; at
                        // distance 0.5 the size is 0.5, and after passing 0.75 it is no longer
                        // updated.
                        if(fireworks.fireworksSizePercent < 0.75f)
                            fireworks.fireworksSizePercent = distance;
                    }
                    // The end message shows while distance is between 0.7 and 1 and is hidden at
                    // the final step.
                    if(distance > 0.7 && distance != 1){
                        gameHUD.showEndMessage = true;
                    }
                    iTween.PutOnPath(Camera.main.gameObject, cameraPath, distance);
                    Camera.main.transform.LookAt(target.position);
                }
                break;
        }

    }

    void LaunchEnding()
    {
        // Bundles are released before the ranking level loads.
        DestroyScene();
        masterState.iWillBeLoadingALevel();
        Application.LoadLevel("RankingLoading");
    }

    public void LaunchInstructions()
    {
        // Started from outside this class; it clears areIntructionsShowed when done, which lets
        // the intro state proceed.
        StartCoroutine(ShowInstructions());
    }

   IEnumerator ShowInstructions()
   {
       // For each instruction texture it plays Intro, shows the texture, waits for the current
       // player to hold A or Plus, then plays Out and waits one extra second. With three textures
       // the player confirms three times.
       yield return new WaitForSeconds(2);
        int currentPlayer=tournamentManager.CurrentPlayer();
        bool buttonPushed = false;
        for(int i = 0; i<instructionsInLaguanges.Length; i ++)
        {
            instructions.Play("Intro");
 
            audioContainer.PlayTableStartInstructionSound();
 
            yield return new WaitForSeconds(instructions["Intro"].length);
 
            instructionTextures.enabled = true;
            buttonPushed = false;
            instructionTextures.texture = instructionsInLaguanges[i];
            while(!buttonPushed) 
            {
                if (commonControl.GetButton (currentPlayer, WiiButton.A) || commonControl.GetButton (currentPlayer, WiiButton.Plus)){
                    buttonPushed = true;
					audioContainer.PlayTableStartInstructionSound();
				}
                // Waits one frame between button checks.
                yield return new WaitForSeconds(0);
            }

            instructionTextures.enabled = false;
            instructions.Play("Out");
            yield return new WaitForSeconds(instructions["Out"].length+1);
        }
         // These three steps release WaitingStartingIntro and make the HUD ready.
         areIntructionsShowed=false;
         HUDManager.readyDone=true;
         gameHUD.StartGame();
   }
  
    void SetStartingGame(){
        // Assumes playerSelection and initialPositions each have at least as many entries as
        // currentPositions; seat i goes to initialPositions[i].
        for(byte i = 0 ; i < currentPositions.Length; i ++){
            int playerPos =(int) playerSelection[i].characterNumber;
            players[playerPos].playerNumber = i;
            players[playerPos].transform.position = initialPositions[i];
            players[playerPos].FixCharaPosition();
        }
    }

    void SetOnGoingGame(){
        for(byte i = 0 ; i < currentPositions.Length; i ++){
            int playerPos =(int) playerSelection[i].characterNumber;
            players[playerPos].playerNumber = i;
            // Square 0 means the seat never left the start, so it goes to its start spot; any
            // other square is placed directly by MoveCharacter.
            if(currentPositions[i] == 0){
                players[playerPos].transform.position = initialPositions[i];
                players[playerPos].FixCharaPosition();
            }else{
                MoveCharacter((byte)playerPos,i);
            }
        }
        if(!tournamentManager.FinishTournament()){
            gameHUD.StartData();
        }
        HUDManager.readyDone=true;
    }

    private void MakeThrown(float seed, byte nextPlayer){
        // seed is not read. The throw value comes from nextThrowCheat or from a random 0..11, and
        // lastState keeps WaitingPlayer so the roulette knows this is the throw.
        squareTypesShuffle();
        if(nextThrowCheat< 0)
        {
            currentThrown =(byte) UnityEngine.Random.Range(0, 12);
        }
        else
        {
            currentThrown=(byte)nextThrowCheat;
        }
        dice.GetDiceThrown(currentThrown);
        lastState = currentState;
        currentState = TournamentGameState.WaitingRoulette;
        wtf=true;
    }

    private void ActivateSquare(int currentPlayer, byte activeSquare){
        // SquaresValues holds one type per square for squares 0 to 52; a higher square number
        // would index past the end.
        switch(SquaresValues[activeSquare])
        {
            case SquareTypes.Neuter:
                CheckLeadersAndSerpents(activeSquare,(byte)currentPlayer);
                break;
            case SquareTypes.Minigame:
                // Minigame and Memory squares clear launchMiniGame and switch to WaitAndRun; Toy,
                // Medal and Steal start coroutines that set WaitingSquare when they finish.
                launchMiniGame=false;
                HUDManager.readyDone=false;
                audioContainer.PlayMiniGameStepSound();
                gameHUD.PlayMessage(Messages.Play);
                nextGame = tournamentManager.LoadNextGame();
                currentState = TournamentGameState.WaitAndRun;
                break;
            case SquareTypes.Toy:
                audioContainer.PlayToyGetSound();
                StartCoroutine("ShowToy", (byte) currentPlayer);
                break;
            case SquareTypes.Medal:
                audioContainer.PlayMedalStepSound();
                gameHUD.PlayMessage(Messages.YouWonAMedal);
                StartCoroutine("ShowMedal",(byte) currentPlayer);
                break;
            case SquareTypes.Steal:
                audioContainer.PlayThiefStepSound();
                gameHUD.PlayMessage(Messages.YouLostAMedal);
                StartCoroutine("ThrowMedal",(byte) currentPlayer);
                break;
            case SquareTypes.Memory:
                launchMiniGame=false;
                HUDManager.readyDone=false;
                audioContainer.PlayMicroStepSound();
                gameHUD.PlayMessage(Messages.FindThePairs);
                tournamentManager.MinigamePlayer=(byte)currentPlayer;
                // {5,0} selects the "Pares" entry of gameList, and {5,1} below selects
                // "SlotMachine".
                nextGame = new byte[2]{5,0};
                currentState=TournamentGameState.WaitAndRun;
                break;
            case SquareTypes.Slot:
                launchMiniGame=false;
                HUDManager.readyDone=false;
                audioContainer.PlayMicroStepSound();
                gameHUD.PlayMessage(Messages.Play);
                tournamentManager.MinigamePlayer=(byte)currentPlayer;
                nextGame = new byte[2]{5,1};
                currentState=TournamentGameState.WaitAndRun;
                break;
        }
        // Non-Neuter squares advance the turn here. Neuter squares advance it in
        // CheckLeadersAndSerpents, and only when no transport starts; a transport advances it when
        // ActivateSquare runs for its destination. Landing on 4 moves the player to 15 (Neuter),
        // which has no row of its own, so the turn advances once.
        if(SquaresValues[activeSquare]!= SquareTypes.Neuter){
            tournamentManager.NextPlayer();
            tournamentManager.UpdateRounds();
        }

    }
    
    /// <summary>
    /// Each row of LeadersAndSerpets is {from square, to square, type}. Type 0 glides forward, as
    /// with 4 to 15, and type 1 follows snake waypoints back, as with 49 to 5. Every source square
    /// is Neuter, and no destination is a source, so a transport never chains.
    /// </summary>
    private void CheckLeadersAndSerpents(byte activeSquare, byte player)
    {
        
        for(byte i = 0; i<7; i++)
        {
            
            if(LeadersAndSerpets[i,0] == activeSquare)
            {

                byte type = LeadersAndSerpets[i,2];
                // StartCoroutine by name passes a single argument, so seat, row index and type
                // travel in one byte array.
                byte[] parameters= new byte[3]{player, i,type};
                StartCoroutine("TransportCharacter",parameters);
                return ;
            }
        }
        
        if(SquaresValues[activeSquare]== SquareTypes.Neuter){
            tournamentManager.NextPlayer();
            tournamentManager.UpdateRounds();
        }
        // With no transport, WaitingSquare pauses and then leads to NextPlayer.
        lastState = TournamentGameState.Idle;
        currentState = TournamentGameState.WaitingSquare;
        lapse = 0;
    }

    void MoveCharacter(byte characterNumber, byte player)
    {
        // characterNumber indexes players, and player (a seat) indexes currentPositions; the piece
        // is snapped to that square and offset into its spot with SetPositionInSquare.
        var target = gameSquares[currentPositions[player]].position;
        
        players[characterNumber].SetSquare(currentPositions[player]);
        players[characterNumber].transform.position = target;
        players[characterNumber].characterObject.setPosition(target);
        players[characterNumber].characterObject.teleporting=true;
        players[characterNumber].characterObject.transform.position=players[characterNumber].SetPositionInSquare(target);
    }

    IEnumerator ShowMedal(byte currentPlayer){
        // Waits for the whole medal animation and scoring before releasing the turn.
        yield return StartCoroutine("ShowTurnMedal", currentPlayer);
        currentState = TournamentGameState.WaitingSquare;
        lastState = TournamentGameState.Idle;
        yield return (0);
    }

    IEnumerator ThrowMedal(byte currentPlayer){
        // The stolen medal rises 0.9 units over 0.5 s; the lerp factor is elapsed seconds divided
        // by 0.5. While timeScale is 0 the elapsed value reads 0, which holds the medal at its
        // start.
        int player = (int)playerSelection[currentPlayer].characterNumber;
        SetSadFace(player);
        Vector3 currentCharaPos =players[player].characterObject.transform.position;
            

        Vector3 target  = currentCharaPos + new Vector3(0f,0.9f,0f);
        GameObject currentMedal = Instantiate(medalThrow, currentCharaPos, Quaternion.identity) as GameObject;
        float startTime=  Time.time;
        float percentage = 0.0f;
        while(percentage < 0.5f){
            percentage = (Time.timeScale>0f)?Time.time- startTime:0.0f;
            currentMedal.transform.position = Vector3.Lerp(currentCharaPos,target,percentage/0.5f);
            yield return new WaitForSeconds(0f);
        }
        lapse = 0;
        yield return new WaitForSeconds(1.0f);
        
        // The burst effect destroys itself after 1.5 s.
        GameObject manyMedalParticlesInst=(GameObject)Instantiate(this.medalThrowEffect,currentMedal.transform.position,Quaternion.identity);
        Destroy(currentMedal);
        Destroy(manyMedalParticlesInst,1.5f);
        players[player].DoCry(2);
        yield return new WaitForSeconds(2.0f);
        // A medal is taken only when the seat has one, so the score never goes below zero here.
        if(tournamentManager.DoPlayerHasMedal(currentPlayer)){
            gameHUD.UpdateScores(currentPlayer, new int[3]{0, 0, -1});
            tournamentManager.PlayerLoseMedal(currentPlayer,0);
        }

        currentState = TournamentGameState.WaitingSquare;
        lastState = TournamentGameState.Idle;
        yield return (0);
        // This runs on the frame after the state change.
        SetHappyFaces();
    }

    IEnumerator ShowToy(byte currentPlayer){
        int player = (int)playerSelection[currentPlayer].characterNumber;
        SetHappiestFace(player);
        Vector3 currentCharaPos =players[player].characterObject.transform.position;
            
        
        // Part index 0 shows the piece message and any other index shows the completed message;
        // part 1 also turns on confetti.
        byte currentPart = gameHUD.GetToyPart(currentPlayer);
        if(currentPart ==0){
            gameHUD.PlayMessage(Messages.ToyPiece);
        }else{
            gameHUD.PlayMessage(Messages.ToyCompleted);
        }
        
        Animation toyAnimation = toysObjects[player].toyPieces[(int)currentPart].GetComponentInChildren(typeof(Animation)) as Animation;
        // The piece is shown 0.75 below and 0.51 in front of the character, then hidden at y -20
        // after 2 seconds.
        Vector3 target  = new Vector3(currentCharaPos.x,currentCharaPos.y-0.75f,currentCharaPos.z+.51f);
        toysObjects[player].toyPieces[(int)currentPart].transform.position =target;
        if(currentPart==1){
            ((TournamentToy)toysObjects[player].GetComponent(typeof(TournamentToy))).myConfetti.ParticlesActivation(true);
        }

        toyAnimation.Play("Intro");

		audioContainer.PlayToyGetSound();

		lapse = 0;
	       
        yield return new WaitForSeconds(2f);
        Vector3 hideposition= new Vector3(0,-20,0);
        toysObjects[player].toyPieces[(int)currentPart].transform.position =hideposition;
        if(currentPart==1){
            ((TournamentToy)toysObjects[player].GetComponent(typeof(TournamentToy))).myConfetti.ParticlesActivation(false);
        }

        // A return of 2 means the toy is complete; ShowMedal then awards a medal and sets
        // WaitingSquare itself.
        if(gameHUD.AddToyPart(currentPlayer) == 2){
            gameHUD.GetToyPart(currentPlayer);
            gameHUD.AddToyPart(currentPlayer);
            audioContainer.PlayCompleteToySound();
            StartCoroutine("ShowMedal", currentPlayer);
            yield return (0);
        } else {
            players[player].DoCry(1);
            currentState = TournamentGameState.WaitingSquare;
            lastState = TournamentGameState.Idle;
            yield return (0);
        }
        
        SetHappyFaces();
    }

// ===============================================================
    IEnumerator TransportCharacter(byte[] parameters){
        // Moves a seat along a transport row. Type 0 glides for 1 second to the destination's
        // attach point. Type 1 walks the snake's numbered child waypoints in 2.5 seconds in total,
        // then slides 0.1 s to the attach point. Either way it snaps the piece with MoveCharacter
        // and runs the destination square.
        int characterNumber = (int)playerSelection[parameters[0]].characterNumber;
        // The stored square changes before the animation so MoveCharacter at the end snaps to the
        // destination.
        currentPositions[parameters[0]] = LeadersAndSerpets[parameters[1],1];
        Vector3 initialPosition = players[characterNumber].transform.position;
        
        Vector3 ThrowFinish = players[characterNumber].characterObject.transform.position;
        ThrowFinish.y +=0.4f;


        float startTime = 0;
        float percentage = 0;
        Vector3 target;
        yield return new WaitForSeconds(1.0f);
        players[characterNumber].characterObject.SetCurrentAnimation("IdleSit");
        cameraControl.SetPanMode();
        if(parameters[2]==0){
            target = gameSquares[LeadersAndSerpets[parameters[1],1]].position;
            audioContainer.PlayStairStepSound(); 	
            gameHUD.PlayMessage(Messages.StepUp);
            SetHappiestFace(characterNumber);
            // The attach point is found by name from the destination square and the seat; for
            // destination 15 and seat 2 the path is "AttachPoints/casillasTop15_AttachPoint02".
            GameObject subTarget = GameObject.Find("AttachPoints/casillasTop"+(LeadersAndSerpets[parameters[1],1])+"_AttachPoint0"+(parameters[0]));
            Vector3 vectorDirection = subTarget.transform.position-target;
            vectorDirection.y=0;
            // The target stops 0.2 units short of the attach point on the horizontal line from the
            // square centre; an attach point 1 unit east of the centre gives a target 0.8 east.
            target=subTarget.transform.position-vectorDirection.normalized*.2f;
            target.y +=0.4f;
            startTime = Time.time;
            percentage = 0;
            while(percentage < 1){
                players[characterNumber].transform.position  =   Vector3.Lerp( initialPosition, target, percentage );
                players[characterNumber].characterObject.setPosition(Vector3.Lerp( ThrowFinish, target, percentage ));
                percentage = (Time.timeScale>0f)?Time.time- startTime:0.0f;
                yield return new WaitForSeconds(0f);
            }
        }else{
            audioContainer.PlaySnakeStepSound();
            gameHUD.PlayMessage(Messages.StepDown);
            SetSadFace(characterNumber);
            // snakeWayPoints is indexed by row, so its order must match the type-1 rows. The 2.5 s
            // walk is split evenly, so 5 waypoints take 0.5 s each.
            int totalLenght=snakeWayPoints[parameters[1]].childCount;
            float timeSpeed = 2.5f/totalLenght;
            for(int i = 1; i <= totalLenght; i ++){
                percentage = 0;
                // Waypoints are child objects named "1" to the child count, visited in that order.
                target = GameObject.Find(snakeWayPoints[parameters[1]].name+"/"+i).transform.position;
                target.y = target.y + .2f;
                initialPosition = players[characterNumber].transform.position;
                ThrowFinish = players[characterNumber].characterObject.transform.position;
                startTime = Time.time;
                while(percentage < timeSpeed){
                    players[characterNumber].transform.position  =   Vector3.Lerp( initialPosition, target, (percentage)/timeSpeed );
                    players[characterNumber].characterObject.setPosition(Vector3.Lerp( ThrowFinish, target, (percentage)/timeSpeed ));
                    percentage = (Time.timeScale>0f)?Time.time- startTime:0.0f;
                    yield return new WaitForSeconds(0f);
                }
            }
            target = gameSquares[LeadersAndSerpets[parameters[1],1]].position;
            GameObject subTarget = GameObject.Find("AttachPoints/casillasTop"+(LeadersAndSerpets[parameters[1],1])+"_AttachPoint0"+(parameters[0]));
            Vector3 vectorDirection = subTarget.transform.position-target;
            vectorDirection.y=0;
            target=subTarget.transform.position-vectorDirection.normalized*.2f;
            target.y +=0.3f;
            percentage = 0;
            initialPosition = players[characterNumber].characterObject.transform.position;
            startTime = Time.time;
            while(percentage < 0.1f){
                players[characterNumber].transform.position  =   Vector3.Lerp( initialPosition, target,percentage/.1f )	;
                percentage = (Time.timeScale>0f)?Time.time- startTime:0.0f;
                yield return new WaitForSeconds(0f);
            }
            lapse=0;
            
        }
        
        MoveCharacter((byte)characterNumber,parameters[0]);

        players[characterNumber].characterObject.SetCurrentAnimation("IdleWait");
        
        
        yield return new WaitForSeconds(1);
        // ActivateSquare on the destination also advances the turn, or schedules it through
        // CheckLeadersAndSerpents.
        ActivateSquare(parameters[0],LeadersAndSerpets[parameters[1],1]);
        yield return 0;
        SetHappyFaces();
    }

	void SetHappyFaces()
	{
		// Resets all four characters to the Sonrisa expression; the animations call it when they
		// finish.
		faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Nono, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Popis, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Quico, Expressions.Sonrisa);
	}

	void SetHappiestFace(int playerNumber)
	{
		// Maps the board character to its FaceChanger entry and sets Festejo.
		switch (players[playerNumber].character)
		{
		case TournamentPlayer.Characters.Chavo:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo, Expressions.Festejo);
			break;
		case TournamentPlayer.Characters.Quico:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Quico, Expressions.Festejo);
			break;
		case TournamentPlayer.Characters.Nhonho:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Nono, Expressions.Festejo);
			break;
		case TournamentPlayer.Characters.Popis:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Popis, Expressions.Festejo);
			break;
		}
	}
	
	void SetSadFace(int playerNumber)
	{
		// Same mapping as SetHappiestFace, using Trizteza.
		switch (players[playerNumber].character)
		{
		case TournamentPlayer.Characters.Chavo:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo, Expressions.Trizteza);
			break;
		case TournamentPlayer.Characters.Quico:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Quico, Expressions.Trizteza);
			break;
		case TournamentPlayer.Characters.Nhonho:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Nono, Expressions.Trizteza);
			break;
		case TournamentPlayer.Characters.Popis:
			faceChanger.ChangeExpressionTo(ChavoCharacters.Popis, Expressions.Trizteza);
			break;
		}
	}

    public void GetBoardTurnMedal(byte playerNumber)
    {
        // Callers poll ShowTurnMedalFinish until it turns true.
        getTurnMedalFinish = false;
        gameHUD.PlayMessage(Messages.LapCompleted);
        StartCoroutine("GiveTurnMedal", playerNumber);
    }

    public bool ShowTurnMedalFinish()
    {
        return getTurnMedalFinish;
    }

    IEnumerator GiveTurnMedal(byte currentPlayer)
    {

        // Waits for the medal animation, then one more second before reporting done.
        yield return StartCoroutine(ShowTurnMedal(currentPlayer));

        yield return new WaitForSeconds(1);

        getTurnMedalFinish = true;

        yield return 0;
    }

    IEnumerator ShowTurnMedal(byte currentPlayer){
        // The medal rises 0.9 units over 1 second while spinning 720 degrees, so elapsed 0.5 s
        // gives 360 degrees. The score changes only after the 2.4 s hold.
        int player = (int)playerSelection[currentPlayer].characterNumber;
        SetHappiestFace(player);
        Vector3 currentCharaPos =players[player].characterObject.transform.position;

        
        Vector3 target  = currentCharaPos + new Vector3(0f,0.9f,0f);
        GameObject currentMedal = Instantiate(medal, currentCharaPos, Quaternion.identity) as GameObject;
        float startTime=  Time.time;
        float percentage = 0.0f;
        while(true){
            percentage = (Time.timeScale>0f)?Time.time- startTime:0.0f;
            currentMedal.transform.position = Vector3.Lerp(currentCharaPos,target,percentage);
            currentMedal.transform.rotation= Quaternion.Euler(0, percentage * 720, 0);
            if(percentage >= 1f) break;
            yield return new WaitForSeconds(0f);
        }
        // This local hides the waitTime field and does not change it.
        float waitTime=2.4f;

        players[player].DoCry(1);
        yield return new WaitForSeconds(waitTime);
        
        
        Destroy(currentMedal);
        gameHUD.UpdateScores(currentPlayer, new int[3]{0, 0, 1});
        tournamentManager.PlayerGetMedal(currentPlayer,0);
        lapse = 0;
        SetHappyFaces();
    }

    //player gets the steps required by a dice throw
    byte GetDistanceToWalk(byte squareType,byte nextPlayer)
    {
        byte result=0;
        SquareTypes currentSquareType = SquareTypes.Neuter;
        switch(squareType)
        {
        case 1:
            currentSquareType= SquareTypes.Minigame;
            break;
        case 2:
            currentSquareType= SquareTypes.Neuter;
            break;
        case 3:
            currentSquareType= SquareTypes.Slot;
            break;
        case 4:
            currentSquareType= SquareTypes.Memory;
            break;
        case 5:
            currentSquareType= SquareTypes.Toy;
            break;
        case 6:
            currentSquareType= SquareTypes.Medal;
            break;
        case 7:
            currentSquareType= SquareTypes.Steal;
            break;
        }
        int currentSquare = (byte)players[(int)playerSelection[nextPlayer].characterNumber].currentSquare;
        for(int i = currentSquare; i < SquaresValues.Length; i ++)
        {
            if( currentSquareType == SquaresValues[i] && i != currentSquare)
            {
                result = (byte)(i-currentSquare);
                if(result > 12)
                {
                    result = 0;
                }
                result = dice.GetDiceValue(result);
                break;
            }
        }

        return result;
    }
    private bool UnBlockGame(string gameName)
    {
        bool result=false;
        // The index comes from SelectIndex; "Sumo" gives 8. The result is true only when the flag
        // was 0 and has just been set to 1.
        byte i =SelectIndex(gameName);
        if(optionsData.gamesUnblock[i]==0){
            optionsData.gamesUnblock[i]=1;
            result=true;
        }

        return result;
    }

    private byte SelectIndex(string entryName)
    {
        string[] referenceName = new string[32]{
            "Animalario",
            "Aros",
            "Barrilancha",
            "Gallinas",
            "Dianas",
            "LaTraes",
            "Pinata",
            "Porquiza",
            "Sumo",
            "Vacas",
            "Avion",
            "Pozole",
            "Dardos",
            "GuerraGlobos",
            "Inflado",
            "FrioCerebral",
            "Globos",
            "Pinata2",
            "Sillas",
            "Wakamole",
            "Ralnevex",
            "CanonRuso",
            "Tendedero",
            "Futbolito",
            "Panes",
            "EncuentraLaBolita",
            "Fruits",
            "Lince",
            "SaltaLaCuerda",
            "CazaTesoros",
            "SlotMachine",
            "Pares"
        };
        // Linear search over the 32 names.
        for (byte i = 0; i < referenceName.Length; i ++)
        {
            if( referenceName[i] == entryName)
            {
                return i;
            }
        }
        // An unknown name returns 0, the same index as the first entry.
        return 0;
    }
    private void DestroyScene()
    {
        // Both bundle owners are checked with Unity's object test, so a missing one is skipped;
        // every level load in this class calls this first.
        if(HUDManager) HUDManager.KillBundle();
        if(tournamentLSB) tournamentLSB.KillBundle();
    }

}
