/*
 * Runs the race's state machine from the intro to the results. Start reads the selected players
 * from GameStateMaster and gives each of the four move controllers humanType for NPC slots and
 * pathType for the rest. It then starts two coroutines: one polls until CommonHUD has filled its
 * references, the other calls hudManager.Ready after half a second and unlocks Update. Update
 * moves gameState forward with ++, so the cases assume BarrilanchaState declares Intro, GamePlay,
 * Finish, Stop and End in that order. BarrilanchaGoal sets gameOver to leave GamePlay, and Stop
 * invokes EndHUD to report places.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using System.Collections;
using Debug=UnityEngine.Debug;
using Random = System.Random;

public class BarrilanchaGameState : MonoBehaviour
{
    #region Variables publicas
    public BarrilanchaState gameState;
    public bool gameOver;
    public HudManager hudManager;
    /// <summary>
    /// Assigned in the inspector; Start uses slots 0 to 3 and expects a BarrilanchaMoveController
    /// on each.
    /// </summary>
    public GameObject[] players = new GameObject[4];
    public bool[] IsNPC = new bool[4];
    public CommonHUD commonHUD;
    /// <summary>
    /// Cleared in the Stop state so that EndHUD is scheduled only once.
    /// </summary>
    public bool gameFinish = true;

    [HideInInspector]public BarrilanchaLoadSoundBundles barrilanchaLoadSoundBundles;
    #endregion

    #region variables privadas
    private GameStateMaster gameStateMaster;
    private BarrilanchaSound barrilanchaSuond;
    private CommonRemoteControl playersCursors;

    public Transform river;
    /// <summary>
    /// Interval in seconds between HUD reference checks.
    /// </summary>
    private float waitTime = 0.1f;
    private bool filledHUD;
    private BarrilanchaEnumMove[] playersType = new BarrilanchaEnumMove[5];
    /// <summary>
    /// Finishing place for each slot, refreshed from BarrilanchaPlace in EndHUD.
    /// </summary>
    private byte[] playersPlaces = new byte[]{1,1,1,1};
    private BarrilanchaPlace barrilanchaPlace;

    private BarrilanchaSound barrilanchaSound;
    private AudioSource loopMusic;
    public AudioSource soundBarrel;

    private string[] textData = new string[]{"","","",""};
    private TournamentManager tournamentManager;
    private Menu menuManager;

    /// <summary>
    /// Update does nothing until DoWaitForHudManager has called hudManager.Ready.
    /// </summary>
    private bool isReadyForReady = false;

    private bool playingIntro = false;
    #endregion

    void Start()
    {
        playingIntro = false;
        tournamentManager = FindObjectOfType(typeof (TournamentManager)) as TournamentManager;
        menuManager =FindObjectOfType(typeof(Menu)) as Menu;
        barrilanchaPlace = FindObjectOfType(typeof(BarrilanchaPlace)) as BarrilanchaPlace;
        barrilanchaLoadSoundBundles = FindObjectOfType(typeof(BarrilanchaLoadSoundBundles)) as BarrilanchaLoadSoundBundles;

        var gameStateGameObject = GameObject.Find("GameStateMaster");

        gameStateMaster = gameStateGameObject.GetComponent(typeof(GameStateMaster)) as GameStateMaster;

        var selectedPlayers = gameStateMaster .getSelectedPlayers ();
        // NPC slots get humanType and the others get pathType; the type decides whether idleHuman
        // or idlePath is toggled later, both here and in BarrilanchaDeadBox.
        for (var i = 0; i < 4; i++) {
            IsNPC[i] = selectedPlayers[i].npcPlayer;
            if (IsNPC[i])
            {
                (players[i].GetComponent(typeof (BarrilanchaMoveController)) as BarrilanchaMoveController).currentMoveType = BarrilanchaEnumMove.humanType;
            }
            else
            {
                (players[i].GetComponent(typeof (BarrilanchaMoveController)) as BarrilanchaMoveController).currentMoveType = BarrilanchaEnumMove.pathType;
            }
            playersType[i] = (players[i].GetComponent(typeof (BarrilanchaMoveController)) as BarrilanchaMoveController).currentMoveType;
        }

        for (var i = 0; i < 4; i++)
        {
            playersType[i] = (players[i].GetComponent(typeof (BarrilanchaMoveController)) as BarrilanchaMoveController).currentMoveType;
        }

        barrilanchaSound = FindObjectOfType(typeof(BarrilanchaSound)) as BarrilanchaSound;

        commonHUD = FindObjectOfType(typeof (CommonHUD)) as CommonHUD;
        StartCoroutine(DoWaitForHUDReferences());
        
        playersCursors = FindObjectOfType(typeof (CommonRemoteControl)) as CommonRemoteControl;
        playersCursors.DisableCursors();
        StartCoroutine(DoWaitForHudManager());
        gameState = BarrilanchaState.Intro;

    }

    IEnumerator DoWaitForHudManager()
    {
        yield return new WaitForSeconds(0.5f);
        hudManager.Ready();
        isReadyForReady = true;
        yield return 0;
    }

    /// <summary>
    /// Checks every waitTime seconds by starting itself again; if filledReferences never turns
    /// true, filledHUD stays false and Intro skips showing the players and glows.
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

    void Update()
    {
        if (!isReadyForReady)
        {
            return;
        }
        switch (gameState)
        {
            case BarrilanchaState.Intro:
                // Leaves Intro once the HUD reports Idle, clearing the idle flag that matches each
                // player's move type.
                if (hudManager.GetState() == HUDState.Idle)
                {
                    if (filledHUD)
                    {
                        commonHUD.DoShowPlayer(true);
                        commonHUD.DoShowGlows(true, false);
                    }
                    gameState++;
                    for (var i = 0; i < players.Length; i++)
                    {
                        if (playersType[i] == BarrilanchaEnumMove.humanType)
                        {
                            (players[i].GetComponent(typeof(BarrilanchaMoveController)) as BarrilanchaMoveController).idleHuman = false;
                        }
                        else
                        {
                            (players[i].GetComponent(typeof(BarrilanchaMoveController)) as BarrilanchaMoveController).idlePath = false;
                        }
                    }
                }
                break;

            case BarrilanchaState.GamePlay:
                // playingIntro makes SundIntro start only once per game.
                if (!playingIntro)
                {
                    playingIntro = true;
                    StartCoroutine(SundIntro());
                }
                // gameOver is set by BarrilanchaGoal's delayed GameOver call.
                if (gameOver)
                {
                    gameState++;
                }
                break;

             // Runs for one frame only: idles every player, finishes the HUD, moves on to Stop and
             // stops both the music loop and the barrel loop.
             case BarrilanchaState.Finish:
                for (var i = 0; i < players.Length; i++)
                {
                    if (playersType[i] == BarrilanchaEnumMove.humanType)
                    {
                        (players[i].GetComponent(typeof (BarrilanchaMoveController)) as BarrilanchaMoveController).idleHuman = true;
                    }
                    else
                    {
                        (players[i].GetComponent(typeof (BarrilanchaMoveController)) as BarrilanchaMoveController).idlePath = true;
                    }
                }
                hudManager.Finish();
                gameState++;
                loopMusic.Stop();
                Destroy(loopMusic);
                soundBarrel.Stop();
                break;

            case BarrilanchaState.Stop:
                // gameFinish keeps EndHUD from being invoked again on every Idle frame during the
                // 1.5 s delay.
                if (hudManager.GetState() == HUDState.Idle && gameFinish)
                {
                    gameFinish = false;
                    Invoke("EndHUD", 1.5f);
                }
                break;

            case BarrilanchaState.End:

                break;
        }
    }

    /// <summary>
    /// Converts BarrilanchaPlace.place into byte places and sends them to the tournament or the
    /// menu, then unloads the sounds and moves Stop on to End.
    /// </summary>
    public void EndHUD()
    {
        for (var i = 0; i < playersPlaces.Length; i++)
        {
            textData[i] = "";
            playersPlaces[i] = (byte)barrilanchaPlace.place[i];
        }

        // When GetGameMode is true, results and scores go to TournamentManager; otherwise Menu
        // receives only results and positions.
        if (menuManager.GetGameMode())
        {
            tournamentManager.SetResult(textData);
            var scores = new byte[4];
            for (byte i = 0; i < 4; i++)
            {
                tournamentManager.UpdatePlayerPosition(playersPlaces[i], i);
                // The score is the place minus one, e.g. place 1 scores 0 and place 4 scores 3.
                scores[i] = (byte) (playersPlaces[i] - 1);
            }
            tournamentManager.UpdateScores(scores);

        }
        else
        {
            menuManager.SetResult(textData);
            for (byte i = 0; i < 4; i++)
            {
                menuManager.UpdatePlayerPosition(playersPlaces[i], i);
            }
        }
        barrilanchaLoadSoundBundles.KillBundle();
        hudManager.End();
        gameState++;
    }

    #region auxliares para valores temporales y pruebas

    /// <summary>
    /// Waits the full length of the intro clip before starting the loop music and the barrel roll,
    /// so loopMusic and soundBarrel are assigned only after that.
    /// </summary>
    IEnumerator SundIntro()
    {
        barrilanchaSound.audioManager.PlayMusic(barrilanchaSound.introMainMusic, Camera.main.transform, 1, 1, false, false);
        yield return new WaitForSeconds(barrilanchaSound.introMainMusic.length);
        loopMusic = barrilanchaSound.audioManager.PlayAndLoopMusic(barrilanchaSound.loopMainMusic, Camera.main.transform);
        StartRolling();
    }

    public void StartRolling()
    {
        // Loops the barrel rolling sound; the Finish state stops it.
        soundBarrel = barrilanchaSound.audioManager.PlayAndLoopMusic(barrilanchaSound.barrel, Camera.main.transform);
    }

    public void RollingTunrUp()
    {
        if (soundBarrel.volume <= 0.75f && barrilanchaSound.audioManager.masterMusicVolume > 0.25f)
        {
            print ("subir volumen");
        }
    }
    public void RollingTunrDown()
    {
        if (soundBarrel.volume >= 0.25f && barrilanchaSound.audioManager.masterMusicVolume > 0.25f)
        {
            print ("bajar voumen");
        }
    }
    #endregion
}
