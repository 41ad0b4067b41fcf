/*
 * Runs one round as a state machine in Update. Ready waits for the HUD countdown, StartPlaying
 * starts the timer and the bullet thrower, and Playing and DangerTime award points to whoever
 * holds the flare. Ending punishes the final holder and stops effects, and Finish ranks players
 * and hands results to the tournament or the menu. Awake first gives each numbered player its
 * selected character and an input component, and Start looks up scene objects and shows the Ready
 * HUD. Players are identified by object name, with Player1 to Player4 mapping to playerScore slots
 * 0 to 3.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class LaTraesGameState : MonoBehaviour
{

    public HudManager LTGUI;
    public float goal;
    /// <summary>
    /// Phase lengths are in seconds; the HUD takes them in milliseconds, so 3.4 becomes 3400.
    /// </summary>
    public float readyLenght = 3.4f;
    public float startLenght = 1f;
    public float finishLengt = 2f;
    public int[] playerScore = new int[4];
    public string lastPlayer = "";
    public LaTraesPlayer[] players;
    public Transform playerHolder;
    public ParticleEmitter Smoke;
    public ParticleEmitter Sparcles;
    public GameObject inmuneEffect;
    public GameObject Blink;
    public GameObject FinalExplotion;
    /// <summary>
    /// Points added to the holder's score on each 0.1 second tick.
    /// </summary>
    public int factor = 1;

    public LTGameState currentState;

    public float alertTime = 2f;
    public float hideTime = 1f;
    public float delta = 0;
    private LaTraesVengala vengala;
    private LaTraesGUI LT_GUI;
    private LaTraesSound audioBank;
    private bool rankingShown = false;
    public GameObject burnedCeiling0;
    public Texture Retry;
    public Texture Menu;
    public GUISkin Skin;
    public LaTraesGameMaster gameMaster;
    public TimerManager timer;
    public CommonHUD guiHUD;
    public bool TestingAI;
    public bool enableWiiControl = true;

    private TournamentManager tournamentManager;
    private Menu menuManager;
    private CommonRemoteControl playersCursors;
    private Menu mainMenu;
    [HideInInspector]
    public LaTraesLoadSoundBundles bundleScript;



    void Awake()
    {
        GameStateMaster gameStateMaster = (GameStateMaster)GameObject.Find("/GameStateMaster").GetComponent(typeof(GameStateMaster));
        bundleScript = (LaTraesLoadSoundBundles)FindObjectOfType(typeof(LaTraesLoadSoundBundles));

        // Without the master component, characters and input components stay as placed in the
        // scene.
        if (!gameStateMaster)
            return;

        selectedPlayer[] selectedPlayers = gameStateMaster.getSelectedPlayers();

        for (short i = 0; i < playerHolder.childCount; i++)
        {
            LaTraesPlayerActions player;

            player = (LaTraesPlayerActions)playerHolder.GetChild(i).GetComponent(typeof(LaTraesPlayerActions));

            // playerNumber is 1-based and indexes selectedPlayers; children without
            // LaTraesPlayerActions or with number 0 are skipped.
            if (player && player.playerNumber > 0)
            {
                player.character = selectedPlayers[player.playerNumber - 1].characterNumber;

                if (selectedPlayers[player.playerNumber - 1].npcPlayer)
                    playerHolder.GetChild(i).gameObject.AddComponent(typeof(LaTraesHumanInput));
                else
                    playerHolder.GetChild(i).gameObject.AddComponent(typeof(LaTraesAIInputP1));
            }
        }
    }

    void Start()
    {
        tournamentManager = (TournamentManager)FindObjectOfType(typeof(TournamentManager));
        menuManager = (Menu)FindObjectOfType(typeof(Menu));

        currentState = LTGameState.Loading;
        timer = (TimerManager)FindObjectOfType(typeof(TimerManager));
        vengala = (LaTraesVengala)(GameObject.Find("Props/Vengala").GetComponent(typeof(LaTraesVengala)));
        audioBank = (LaTraesSound)(GameObject.Find("Sound").GetComponent(typeof(LaTraesSound)));

        currentState = LTGameState.Ready;
        LTGUI.totalTime = readyLenght * 1000;
        LTGUI.Ready();

        players = FindObjectsOfType(typeof(LaTraesPlayer)) as LaTraesPlayer[];
        foreach (LaTraesPlayer player in players)
        {
            ((MoveController)player.gameObject.GetComponent(typeof(MoveController))).currentMovementType = MovementType.Idle;
            ((MoveController)player.gameObject.GetComponent(typeof(MoveController))).targetPoint = player.transform.position;
        }

        playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;

        guiHUD = (CommonHUD)FindObjectOfType(typeof(CommonHUD));
        // Starts as the current holder, so the first scoring frame counts as a continued hold and
        // spawns no Blink.
        lastPlayer = vengala.Player.name;

        // Sets every player's ControllerType to AI regardless of the selections read in Awake.
        if (TestingAI)
        {
            foreach (LaTraesPlayer player in players)
            {
                player.ControllerType = LTControllerType.AI;
            }
        }
    }

    void Update()
    {
        switch (currentState)
        {
            case LTGameState.Ready:
                // Leaves Ready only once the HUD has finished its countdown and gone idle.
                if (LTGUI.GetState() == HUDState.Idle)
                {
                    currentState = LTGameState.StartPlaying;

                    guiHUD.DoShowAll(true);

                    foreach (LaTraesPlayer player in players)
                    {
                        ((MoveController)player.gameObject.GetComponent(typeof(MoveController))).currentMovementType = MovementType.Running;
                    }

                    audioBank.PlayIntro();
                }
                break;

            // Lasts a single frame: everything that must happen once at the start of play is done
            // here before moving to Playing.
            case LTGameState.StartPlaying:
                if (playersCursors)
                {
                    playersCursors.DisableCursors();
                }
                timer.startTimer();
                // Broadcasts reach every child of playerHolder, and receivers are optional.
                playerHolder.BroadcastMessage("OnActionComplete", SendMessageOptions.DontRequireReceiver);
                gameMaster.isActive = true;
                vengala.PlaySounds();
                currentState = LTGameState.Playing;
                break;

            case LTGameState.Playing:
                // Switches once to DangerTime when the remaining time drops under DangerTimer,
                // raising smoke, recolouring the sparkles red and starting the flare's danger
                // effects.
                if (timer.getRemainingTime() < timer.DangerTimer)
                {
                    Color[] newColors;
                    
                    guiHUD.DoAlarmClock(true);
                    currentState = LTGameState.DangerTime;
                    Smoke.minEmission = 20;
                    Smoke.maxEmission = 30;

                    audioBank.PlayEnding();
                    playerHolder.BroadcastMessage("OnChangePhase", SendMessageOptions.DontRequireReceiver);
                    vengala.StartDangerEffects();
                    
                    newColors = ((ParticleAnimator)GameObject.Find("Sparcles").GetComponent(typeof(ParticleAnimator))).colorAnimation;
                    
                    // Only the first three colour keys turn red, so the animator needs at least
                    // three.
                    for (int i = 0; i < 3; i++) 
                    {
                        newColors[i] = Color.red;
                    }
                    
                    ((ParticleAnimator)GameObject.Find("Sparcles").GetComponent(typeof(ParticleAnimator))).colorAnimation = newColors;
                    ((ParticleEmitter)GameObject.Find("Sparcles").GetComponent(typeof(ParticleEmitter))).maxSize
                        = 1.8f;
                    // For example, DangerTimer 10 and alertTime 2 give a hideTime of 8.
                    hideTime = timer.DangerTimer - alertTime;
                }

                // Scoring still happens on the frame that enters DangerTime.
                DoScoreAndUpdateGUI();
                break;

            case LTGameState.DangerTime:
                DoScoreAndUpdateGUI();
                // Stays in DangerTime until the timer reaches zero; Ending then runs on the next
                // frame.
                currentState = (timer.getRemainingTime() <= 0)
                    ? LTGameState.Ending
                    : currentState;
                break;

            case LTGameState.Ending:
                // Both branches set End, but the steps below still run in this same frame and
                // replace it with WaitTiFinish; only a holder not named Nun hides the clock and
                // idles the players.
                if (vengala.Player.name == "Nun")
                {
                    currentState = LTGameState.End;
                }
                else
                {
                    guiHUD.DoShowClock(false);
                    foreach (LaTraesPlayer player in players)
                    {
                        ((MoveController)player.gameObject.GetComponent(typeof(MoveController))).currentMovementType = MovementType.Idle;
                    }
                }
                currentState = LTGameState.End;

                ((LaTraesVengala)vengala.GetComponent(typeof(LaTraesVengala))).Actived = false;
                Instantiate(FinalExplotion, vengala.Player.position, vengala.Player.rotation);
                vengala.Player.SendMessage("OnFlareExplosion", SendMessageOptions.DontRequireReceiver);
                // The player holding the flare at the end loses all points; a holder with any
                // other name leaves every score intact.
                switch (vengala.Player.name){
                    case "Player1":
                        guiHUD.DoUpdateScore(0, 0);
                        playerScore[0] = 0;
                    break;
                    case "Player2":
                        guiHUD.DoUpdateScore(1, 0);
                        playerScore[1] = 0;
                    break;
                    case "Player3":
                        guiHUD.DoUpdateScore(2, 0);
                        playerScore[2] = 0;
                    break;
                    case "Player4":
                        guiHUD.DoUpdateScore(3, 0);
                        playerScore[3] = 0;
                    break;
                }
                playerHolder.BroadcastMessage("OnGameOver", SendMessageOptions.DontRequireReceiver);

                audioBank.StopSounds();
                Smoke.emit = false;
                Sparcles.emit = false;
                vengala.StopSounds();
                vengala.StopDangerEffects();
                // finishLengt 2 gives a 2000 ms finish display; WaitTiFinish then waits for the
                // HUD to go idle.
                LTGUI.totalTime = (finishLengt * 1000);
                LTGUI.Finish();
                currentState = LTGameState.WaitTiFinish;

                gameMaster.isActive = false;
                break;

            case LTGameState.WaitTiFinish:
                if (LTGUI.GetState() == HUDState.Idle)
                {
                    currentState = LTGameState.Finish;
                }
                break;

            case LTGameState.Finish:
                rankingShown = (rankingShown) ? false : true;
                // Runs once: EndGame follows one second later, and the scores and places are
                // computed and sent immediately.
                Invoke("EndGame", 1.0f);

                FillScores();
                FillRanking();

                currentState = LTGameState.End;
                break;
            case LTGameState.End:
                break;
        }
    }

    //Updates the GUI and the score depending on the active player
    private void DoScoreAndUpdateGUI()
    {
        // delta accumulates only while the same player keeps the flare and is not reset on a
        // handover. Each time it passes 0.1 seconds the holder gains factor and delta restarts at
        // zero, dropping the overshoot. At 60 frames per second that happens every 7th frame,
        // about 8.6 points per second with factor 1.
        if (lastPlayer == vengala.Player.name)
        {
            delta = delta + Time.deltaTime;		//we can update the score only every 0.1 seconds
            if (delta > 0.1f)
            {
                // Holders not named Player1 to Player4 earn nothing.
                switch (lastPlayer)
                {
                    case "Player1":
                        playerScore[0] += factor;
                        break;
                    case "Player2":
                        playerScore[1] += factor;
                        break;
                    case "Player3":
                        playerScore[2] += factor;
                        break;
                    case "Player4":
                        playerScore[3] += factor;
                        break;
                }
                delta = 0;
            }
        }
        else	//another player got the flare
        {
            // Marks the handover with a Blink effect at the new holder.
            Instantiate(Blink, vengala.Player.transform.position, vengala.Player.transform.rotation);
        }

        lastPlayer = vengala.Player.name;
        UpdateLaTraesGUI();
    }

    //Updates the values in the GUI
    private void UpdateLaTraesGUI()
    {
        // Elapsed fraction of the round: Limit 60 with 45 seconds remaining gives 0.25.
        guiHUD.clockPercent = (timer.Limit - timer.getRemainingTime()) / timer.Limit;
        guiHUD.DoUpdateScore(0, playerScore[0]);
        guiHUD.DoUpdateScore(1, playerScore[1]);
        guiHUD.DoUpdateScore(2, playerScore[2]);
        guiHUD.DoUpdateScore(3, playerScore[3]);
    }


    /// <summary>
    /// Filled by FillScores with score strings and 1-based places, both indexed by player.
    /// </summary>
    string[] scoreData = new string[] { "", "", "", "" };
    byte[] playerPlaces = new byte[4];



    void FillScores()
    {
        byte i;
        for (i = 0; i < scoreData.Length; i++)
        {
            scoreData[i] = playerScore[i].ToString();
        }

        // Each score is packed with its player number as the decimal part, so player index 2 with
        // 37 points becomes 37.3; sorting these floats orders them by score, then by player.
        System.Collections.ArrayList temp = new System.Collections.ArrayList(playerScore.Length);

        for (i = 0; i < playerScore.Length; i++)
            temp.Add(float.Parse(playerScore[i].ToString() + "." + (i + 1), CultureInfo.InvariantCulture));

        temp.Sort();

        int lastScore = -1;
        int currentPlace = 0;

        // Walks from the highest value down, splitting each back into player and score. Equal
        // scores share a place and the next distinct score takes the following place, so scores
        // 10, 25, 25, 5 give places 2, 1, 1, 3.
        for (byte j = 0; j < playerPlaces.Length; j++)
        {
            string str = ((float)temp[playerScore.Length - 1 - j]).ToString(CultureInfo.InvariantCulture);

            int playerNumber = int.Parse(str.Substring(str.IndexOf('.') + 1, 1)) - 1;
            int score = int.Parse(str.Substring(0, str.IndexOf('.')));

            if (score != lastScore)
            {
                currentPlace++;
                lastScore = score;
            }

            playerPlaces[playerNumber] = (byte)currentPlace;
        }
    }


    void FillRanking()
    {
        // In tournament mode the results go to TournamentManager, with 0-based places as new
        // scores; otherwise the menu receives the score strings and 1-based places.
        if (menuManager.GetGameMode())
        {
            tournamentManager.SetResult(scoreData);
            byte[] newScores = new byte[4];

            for (byte i = 0; i < 4; i++)
            {
                tournamentManager.UpdatePlayerPosition(playerPlaces[i], i);
                newScores[i] = (byte)(playerPlaces[i] - 1);
            }
            tournamentManager.UpdateScores(newScores);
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


    /// <summary>
    /// Invoked one second after Finish: releases the loaded sound bundle, then tells the HUD the
    /// game has ended.
    /// </summary>
    void EndGame()
    {
        bundleScript.KillBundle();
        LTGUI.End();
    }
}
