/*
 * Runs a four-player foosball match as a state machine driven from Update. Start reads the
 * selected players and builds playersOrder, whose first two entries form team 1 and last two team
 * 2. It then gives every player two of the eight player objects and enables human or CPU control
 * on each. Update walks through Preload, Intro, GamePlay and Finish: Intro shows the HUD and
 * starts the timer and music, and GamePlay spawns balls and watches the clock and requiredScore.
 * Finish waits for DoAssignPlaces to rank the players, then reports to Menu or TournamentManager.
 */
#region

using System.Collections;
using UnityEngine;

#endregion

public class FutbolitoGameState : MonoBehaviour
{
    public FutbolitoState gameState;
    public AudioClip[] gameMusic;
    public GameObject[] players;
    public HudManager hudManager;
    public TimerManager timerManager;
    private CommonRemoteControl playersCursors;
    private CommonHUD commonHUD;
    private float waitTime;
    /// <summary>
    /// Holds one flag per player slot, copied from each selected player's npcPlayer; a true entry
    /// gets FutbolitoHumanPlayer enabled in Start and counts towards activePlayers in
    /// DoSelectTeams.
    /// </summary>
    private bool[] playersData = new bool[4];
    private bool alarmClockDone;

    public AudioClip winSnd;
    public AudioClip loseSnd;
    public AudioClip sndCrowd;


    public Material[] indicatorMaterials;

    public FutbolitoBall currentBall;
    /// <summary>
    /// Player number for each team slot: entries 0 and 1 play for team 1 (scoreTeam1) and entries 2
    /// and 3 for team 2. This is also the face order passed to the HUD.
    /// </summary>
    private int[] playersOrder = new int[4];
    private int[][] teamsTemplates;
    public int scoreTeam1;
    public int scoreTeam2;
    private Vector3 ballPosition;
    public FutbolitoBall ballPrefab;
    public int requiredScore;

    /// <summary>
    /// Gives the 1-based finishing place of each player number, shared by tied scores;
    /// DoAssignPlaces fills it.
    /// </summary>
    private int[] playersPlaces = new int[4];
    private string[] playersTextScores = new string[4];
    public int[] playersScores;
    private bool placesReady;
    public bool needANewBall;
    public GameObject fadeIn;
    private byte humansInGame;
    private bool humanSide;
    private TournamentManager tournamentManager;
    private Menu menuManager;
    private AudioManager sndManager;
    private AudioSource loopMusic;
    private FutbolitoCameraManager cameraManager;
    private GameStateMaster stateMaster;
    private selectedPlayer[] masterPlayersData;


    // Use this for initialization
    private void Start()
    {
        ballPosition = ballPrefab.transform.position;
        stateMaster = FindObjectOfType(typeof (GameStateMaster)) as GameStateMaster;
        menuManager = FindObjectOfType(typeof (Menu)) as Menu;
        if (stateMaster)
        {
            masterPlayersData = stateMaster.getSelectedPlayers();
            for (short lp = 0; lp < masterPlayersData.Length; lp++)
            {
                playersData[lp] = masterPlayersData[lp].npcPlayer;
                if (playersData[lp])
                    humansInGame++;
            }
        }
        // Runs after playersData is filled, since the team choice depends on how many flags are
        // true.
        DoSelectTeams();

        for (int lp = 0; lp < 8; lp++)
        {
            var playerScript = (FutbolitoPlayer) players[lp].GetComponent(typeof (FutbolitoPlayer));
            // Both branches equal lp / 2, so objects 2k and 2k+1 belong to slot k; for example, lp
            // 5 gives slot 2.
            int playerPtr = (lp%2 != 0 ? (lp - 1)/2 : lp/2);
            playerScript.playerNumber = playersOrder[playerPtr];
            playerScript.myIndicator.renderer.material = indicatorMaterials[playersOrder[playerPtr]];
            if (playersData[playersOrder[playerPtr]])
            {
                var humanScript = (FutbolitoHumanPlayer) playerScript.GetComponent(typeof (FutbolitoHumanPlayer));
                humanScript.enabled = true;
                // humanSide keeps the side of the latest human object seen in this loop and is
                // false before any, so a CPU object compares against whatever earlier array
                // entries set.
                humanSide = playerScript.side;
            }
            else
            {
                var CPUScript = (FutbolitoCPUPlayer) playerScript.GetComponent(typeof (FutbolitoCPUPlayer));
                CPUScript.enabled = true;
                var me = (FutbolitoPlayer) playerScript.gameObject.GetComponent(typeof (FutbolitoPlayer));
                if (me.side == humanSide)
                {
                    // CPU objects on that side get power 10, and the others get 5.
                    CPUScript.powerValue = 10;
                }
                else
                {
                    CPUScript.powerValue = 5;
                }
            }
        }
        commonHUD = (CommonHUD)FindObjectOfType(typeof(CommonHUD));
        cameraManager = (FutbolitoCameraManager)FindObjectOfType(typeof(FutbolitoCameraManager));
        StartCoroutine(DoWaitForHUDReferences());
        sndManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
        playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
        tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
        if (playersCursors)
        {
            playersCursors.DisableCursors();
        }
        gameState = FutbolitoState.Preload;
    }

    private void DoSelectTeams()
    {
        int activePlayers = 0;
        for (int lp = 0; lp < playersData.Length; lp++)
        {
            if (playersData[lp])
                activePlayers++;
        }
        // With three or four true flags the order is a random permutation: each pass picks a
        // random remaining key from the SortedList and removes it, so every player number 0–3
        // appears once.
        if (activePlayers > 2)
        {
            var sorted = new SortedList();

            for (int lp = 0; lp < playersOrder.Length; lp++)
            {
                sorted.Add(lp, lp);
            }
            for (int lp = 0; lp < playersOrder.Length; lp++)
            {
                int lp1 = Random.Range(0, sorted.Count);
                int iter = (int)(sorted.GetKey(lp1));
                sorted.RemoveAt(lp1);
                playersOrder[lp] = iter;
            }
        }
        else
        {
            int[][] templates =
            {
                new[] {2, 0, 1, 3},
                new[] {3, 0, 1, 2},
                new[] {3, 1, 0, 2},
                new[] {2, 1, 0, 3}
            };
            // With fewer than three, a fixed template is used: exactly one flag takes template 1,
            // otherwise one of the four is picked at random. In every template, players 0 and 1
            // end up on opposite teams.
            int templateNo = 1;
            if (activePlayers != 1)
                templateNo = Random.Range(0, templates.Length);
            for (short lp = 0; lp < playersOrder.Length; lp++)
            {
                playersOrder[lp] = templates[templateNo][lp];
            }
        }
    }

    /// <summary>
    /// Waits waitTime seconds and restarts itself until commonHUD.filledReferences is true; it
    /// changes no state.
    /// </summary>
    private IEnumerator DoWaitForHUDReferences()
    {
        yield return new WaitForSeconds(waitTime);
        if (!commonHUD.filledReferences)
        {
            StartCoroutine(DoWaitForHUDReferences());
        }
    }

    private void Update()
    {
        // Manage the main states to trigger worker states
        switch (gameState)
        {
            case FutbolitoState.Preload:
                // Update itself never leaves Waiting; gameState must be set from outside, for
                // example through SetGameState, to reach Intro.
                gameState = FutbolitoState.Waiting;
                break;

            case FutbolitoState.Intro:
                // Waits for the HUD to go idle before making players alive, showing the score,
                // face and clock HUD, and starting the timer and looping music.
                if (hudManager.GetState() == HUDState.Idle)
                {
                    for (int lp = 0; lp < 8; lp++)
                    {
                        var playerScript = (FutbolitoPlayer)players[lp].GetComponent(typeof(FutbolitoPlayer));
                        playerScript.isAlive = true;
                    }
                    commonHUD.DoChangeFace(playersOrder);
                    needANewBall = true;
                    timerManager.startTimer();
                    commonHUD.DoShowScore(0, true);
                    commonHUD.DoShowScore(2, true);
                    commonHUD.DoShowFace(true);
                    commonHUD.DoShowBackGround(0, true);
                    commonHUD.DoShowBackGround(2, true);
                    commonHUD.DoShowCOM(true);
                    commonHUD.DoShowFaceBG(true);
                    commonHUD.DoShowClock(true);
                    cameraManager.enabled = false;
                    // gameState++ relies on FutbolitoState declaring the next phase directly after
                    // this one; the same holds for the later increments.
                    gameState++;
                    // Start Music
                    playMusic(0, true);
                }
                break;
            case FutbolitoState.GamePlay:
                bool goalState = false;
                // The match is decided once either team reaches requiredScore exactly, and from
                // then on no new ball is spawned.
                if ((scoreTeam1 == requiredScore) || (scoreTeam2 == requiredScore))
                {
                    goalState = true;
                }
                if (needANewBall && !goalState)
                {
                    currentBall =
                        (FutbolitoBall) Instantiate(ballPrefab, ballPosition, Quaternion.identity);
                    needANewBall = false;
                }
                if (timerManager.getRemainingTime() > 0)
                {
                    // Gives the elapsed fraction of the clock; for example, Limit 60 with 15 s
                    // remaining gives 0.75. alarmClockDone keeps the alarm from firing more than
                    // once.
                    commonHUD.clockPercent = (timerManager.Limit - timerManager.getRemainingTime())/timerManager.Limit;
                    if (timerManager.isDangerTime() && !alarmClockDone)
                    {
                        alarmClockDone = true;
                        commonHUD.DoAlarmClock(true);
                    }
                }
                // After a winning goal, waiting for needANewBall lets the goal banner finish
                // before the match ends. Incrementing gameState here keeps DoAssignPlaces from
                // being started twice.
                if ((timerManager.getRemainingTime() <= 0) || ((goalState) && needANewBall))
                {
                    gameState++;
                    StartCoroutine(DoAssignPlaces());
                    Destroy(loopMusic);
                    hudManager.Finish();
                }
                break;
            case FutbolitoState.Finish:
                // Runs every frame in Finish until results are ready, keeping all players inactive
                // and the clock hidden.
                for (int lp = 0; lp < 8; lp++)
                {
                    var playerScript = (FutbolitoPlayer)players[lp].GetComponent(typeof(FutbolitoPlayer));
                    playerScript.isAlive = false;
                }
                commonHUD.DoAlarmClock(false);
                commonHUD.DoShowClock(false);
                // placesReady is set only at the end of DoAssignPlaces, so results are reported
                // only after ranking completes.
                if ((hudManager.GetState() == HUDState.Idle) && placesReady)
                {
                    // GetGameMode false sends results to Menu, and true sends them to
                    // TournamentManager.
                    if (!menuManager.GetGameMode())
                    {
                        menuManager.SetResult(playersTextScores);

                        for (byte lp = 0; lp < 4; lp++)
                        {
                            menuManager.UpdatePlayerPosition((byte)playersPlaces[lp], lp);
                        }
                    }
                    else
                    {
                        tournamentManager.SetResult(playersTextScores);
                        //Esta es la forma pino de avisar al tournament 
                        //el orden en elcual van quedando las rondas
                        var pointList = new byte[4];
                        for (byte lp = 0; lp < 4; lp ++ )
                        {
                            tournamentManager.UpdatePlayerPosition((byte)playersPlaces[lp], lp);
                            // Tournament points are the place minus one, so first place gives 0
                            // and a shared second place gives 1 to both.
                            pointList[lp] = (byte)(playersPlaces[lp] - 1);
                        }
                        tournamentManager.UpdateScores(pointList);
                    }
                    playersCursors.DisableCursors();
                    commonHUD.transform.position = new Vector3(100, 0, 0);
                    StartCoroutine(WaitAndCallEnd());
                    // Moving past Finish makes this block run once.
                    gameState++;
                }
                break;
        }
    }

    private IEnumerator WaitAndCallEnd()
    {
        sndManager.Play(sndCrowd, Camera.main.transform);
        // The fade object is activated 0.8 s before the crowd clip ends, and hudManager.End
        // follows 1.5 s later.
        yield return new WaitForSeconds(sndCrowd.length - .8f);
        if (fadeIn)
        {
            fadeIn.active = true;
        }
        yield return new WaitForSeconds(1.5f);
        hudManager.End();
    }

    private IEnumerator DoAssignPlaces()
    {
        for (int lp = 0; lp < 4; lp ++ )
        {
            // Scores are taken per team: player numbers in the first two order slots get
            // scoreTeam1, and the rest get scoreTeam2. playersScores must hold at least four
            // entries.
            if (lp == playersOrder[0] || lp == playersOrder[1])
            {
                playersScores[lp] = scoreTeam1;
            }
            else
            {
                playersScores[lp] = scoreTeam2;
            }
            yield return new WaitForEndOfFrame();
        }
        bool evaluatePositions = true;
        var playersPtr = new[] {0, 1, 2, 3};
        // Bubble-sorts player numbers by descending score, yielding a frame after every comparison
        // so the ranking is spread over frames; it stops after a pass with no swaps.
        while (evaluatePositions)
        {
            evaluatePositions = false;
            for (int lp = 0; lp < 3; lp ++ )
            {
                if (playersScores[playersPtr[lp]] < playersScores[playersPtr[lp + 1]])
                {
                    int tempPlace = playersPtr[lp];
                    playersPtr[lp] = playersPtr[lp + 1];
                    playersPtr[lp + 1] = tempPlace;
                    evaluatePositions = true;
                }
                yield return new WaitForEndOfFrame();
            }
        }
        var currentPlace = 1;
        var currentScore = playersScores[playersPtr[0]];

        // Uses dense ranking: a player shares the place of the one before on an equal score,
        // otherwise takes the next place. For example, scores 3,3,1,1 give places 1,1,2,2.
        for (int lp = 0; lp < 4; lp ++ )
        {
            if (playersScores[playersPtr[lp]] != currentScore)
            {
                currentPlace++;
                currentScore = playersScores[playersPtr[lp]];
            }
            playersPlaces[playersPtr[lp]] = currentPlace;
            playersTextScores[playersPtr[lp]] = currentScore.ToString();
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        placesReady = true;
    }

    public void DoUpdateScores(bool teamSide)
    {
        commonHUD.DoUpdateScore(0, scoreTeam1);
        commonHUD.DoUpdateScore(2, scoreTeam2);
        // Even indices 0, 2, 4 and 6 pick one object per slot, and lp / 2 is the HUD slot,
        // matching the face order given from playersOrder.
        for (int lp = 0; lp < 8; lp += 2)
        {
            var playerScript = (FutbolitoPlayer) players[lp].GetComponent(typeof (FutbolitoPlayer));
            // teamSide is the scoring side: its players glow with the first flag set, while the
            // others rumble their controller through playerNumber and glow with the second flag.
            if (playerScript.side == teamSide)
            {
                commonHUD.DoShowIndividualGlow(lp/2, true, false);
                commonHUD.DoAnimateGlow(lp/2);
            }
            else
            {
                playersCursors.DoWiimoteRumble(playerScript.playerNumber, 1.0f);
                commonHUD.DoShowIndividualGlow(lp/2, false, true);
                commonHUD.DoAnimateGlow(lp/2);
            }
        }
    }

    public void DoUpdateScores()
    {
        // HUD score slots 0 and 2 are the two teams, as in Intro.
        commonHUD.DoUpdateScore(0, scoreTeam1);
        commonHUD.DoUpdateScore(2, scoreTeam2);
    }
    public void SetGameState(int newState)
    {
        // Uses the int directly as the FutbolitoState value.
        gameState = (FutbolitoState) newState;
    }

    private void playMusic(int CurrentClip, bool isLoop)
    {
        if (isLoop)
        {
            loopMusic = sndManager.PlayAndLoopMusic(gameMusic[CurrentClip], Camera.main.transform);
            // Looped music plays at 0.8 times the AudioManager's master music volume. Only the
            // looped source is kept, so GamePlay can destroy it when the match ends.
            loopMusic.volume = 0.8f*sndManager.masterMusicVolume;
        }
        else
        {
            sndManager.Play(gameMusic[CurrentClip], Camera.main.transform);
        }
    }
}
