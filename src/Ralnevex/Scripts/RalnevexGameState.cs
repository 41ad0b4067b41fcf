/*
 * Runs the match flow for this minigame as two polled state machines: the global game state
 * (loading, playing, game over) and a per-round victim state (initial, finish, change). Other
 * scripts only assign gameStateID or ralnevexPlayerState. Update notices the change on the next
 * frame and runs the matching handler once. A round ends when the hit target sets FinishPlayer,
 * after which delayed Invoke calls step through ChangePlayer and back to InitialPlayer for the
 * next victim. After the fourth round the game moves to game over, where the scores in
 * playersScore become places and go either to the tournament manager or to the menu.
 */
using UnityEngine;
using System.Collections;

public class RalnevexGameState : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Other scripts, such as the hit target, reach this instance through it, so they
    /// must not read it before this Awake has run.
    /// </summary>
    public static RalnevexGameState current;
    public CommonRemoteControl remoteControl;
    public HudManager hudManager;
    public RalnevexSelection selection;
    public GameStateID gameStateID;
    /// <summary>
    /// Last game state handled, which Update compares with gameStateID. It starts at
    /// InvalidStateID, so the Loading handler fires on the first Update.
    /// </summary>
    private GameStateID gameStateIDAux;
    public RalnevexPlayerState ralnevexPlayerState;
    /// <summary>
    /// Last round state handled. Awake sets it equal to ralnevexPlayerState, so the InitialPlayer
    /// handler does not run at startup, only when a later change returns to it.
    /// </summary>
    private RalnevexPlayerState ralnevexPlayerStateAux;
    /// <summary>
    /// One-based number of the current victim, cycling 1 to 4. Other scripts build names like
    /// PlayerAsset plus this number and subtract one to index per-player arrays.
    /// </summary>
    public int currentPlayerVictim;
    [HideInInspector]
    public AudioManager audioManager;
    public RalnevexLaunchProjectile[] ralnevexLaunchProjectile;
    public RalnevexPlayer[] ralnevexPlayer;
    public GameObject chair;
    public RalnevexHitTarget ralnevexHitTarget;


    public Material[] buttons;
    public Material[] hornBalls;
    public Material[] chairs;
    public AudioClip musicClip;
    public AudioClip intro;
    public int currentTurn;
    private bool isFirstPlaying;
    public RalnevexGameHud ralnevexGameHud;
    [HideInInspector]
    public int currentCountPlayer;
    private TournamentManager tournamentManager;
    private Menu menuManager;
    public GameStateMaster gameStateMaster;

    //Sonidos
    public AudioClip[] chavoLose;
    public AudioClip[] quicoLose;
    public AudioClip[] nonoLose;
    public AudioClip[] popisLose;
    public AudioClip loseSPK, snd_tumba_target_fall, snd_ralnevex_bell, rewardSPK, generalRewardSPK;
    public AudioClip[] snd_globos_splash;

    [HideInInspector]
    public RalnevexLoadSoundBundles ralnevexLoadSoundBundles;

    //Resultados
    [HideInInspector]
    public int[] playersScore = new int[4];
    /// <summary>
    /// Place of each player by index, filled by GetPlaces: 1 is best and tied scores share a place.
    /// </summary>
    private byte[] playersPlaces = new byte[4];

    /// <summary>
    /// Scores as strings in player order, passed to whichever result screen SetRanking picks.
    /// </summary>
    string[] textData = new string[] { "0", "0", "0", "0" };

    void Awake()
    {
        gameStateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
        ralnevexLoadSoundBundles = (RalnevexLoadSoundBundles)FindObjectOfType(typeof(RalnevexLoadSoundBundles));
        menuManager = (Menu)FindObjectOfType(typeof(Menu));
        tournamentManager = (TournamentManager)FindObjectOfType(typeof(TournamentManager));
        currentCountPlayer = 1;
        int numProjectiles = 3;
        int numPlayers = 4;
        audioManager = GameObject.Find("AudioManager").GetComponent(typeof(AudioManager)) as AudioManager;
        ralnevexLaunchProjectile = new RalnevexLaunchProjectile[numProjectiles];
        // Scene objects Gun1 to Gun3 fill slots 0 to 2, and Player1 to Player4 fill slots 0 to 3
        // below. A missing name makes the GetComponent call throw.
        for (int count = 1; count < (numProjectiles + 1); count++)
        {
            ralnevexLaunchProjectile[count - 1] = GameObject.Find("Gun" + count).GetComponent(typeof(RalnevexLaunchProjectile)) as RalnevexLaunchProjectile;
        }

        ralnevexPlayer = new RalnevexPlayer[numPlayers];
        for (int count = 1; count < (numPlayers + 1); count++)
        {
            ralnevexPlayer[count - 1] = GameObject.Find("Player" + count).GetComponent(typeof(RalnevexPlayer)) as RalnevexPlayer;
        }
        ralnevexHitTarget = GameObject.Find("ColliderTarget").GetComponent(typeof(RalnevexHitTarget)) as RalnevexHitTarget;

        gameStateIDAux = GameStateID.InvalidStateID;
        gameStateID = GameStateID.LoadingStateID;

        ralnevexPlayerState = RalnevexPlayerState.InitialPlayer;
        ralnevexPlayerStateAux = RalnevexPlayerState.InitialPlayer;
        current = this;

        remoteControl = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
        selection = GetComponent("RalnevexSelection") as RalnevexSelection;
        
        isFirstPlaying = true;
        
        ralnevexGameHud = GameObject.Find("GameHud").GetComponent(typeof(RalnevexGameHud)) as RalnevexGameHud;
        audioManager.Play(intro, Camera.main.transform, 0.8f);
    }
    void Update()
    {

        // Each handler first copies the state into its aux field, so it runs once per change. If a
        // state is assigned twice within one frame, only the last value is handled.
        if (gameStateIDAux != gameStateID)
        {
            ChangeGameState();
        }
        if (ralnevexPlayerStateAux != ralnevexPlayerState)
        {
            ChangeLocalGameState();
        }
    }
    void ChangeLocalGameState()
    {
        ralnevexPlayerStateAux = ralnevexPlayerState;
        switch (ralnevexPlayerState)
        {
            case RalnevexPlayerState.InitialPlayer:
                remoteControl.EnableCursors();
                ralnevexGameHud.InitialSecuencePlayer();
                break;
            case RalnevexPlayerState.ChangePlayer:
                ralnevexGameHud.MidleFade();
                ralnevexHitTarget.ActivatePlayer();
                for (int i = 0; i < ralnevexPlayer.Length; i++)
                {
                    ralnevexPlayer[i].ValidateIsVictim();
                }
                break;
            case RalnevexPlayerState.FinishPlayer:
               
				// currentCountPlayer still holds this round's number here; it is increased at the
				// end of the case for both branches.
				if(currentCountPlayer == 4)
				{
					// Game over is delayed so that it comes after the last victim's fall sound.
					StartCoroutine(GoToFinalState());
				}
				else
				{
                    remoteControl.DisableCursors();
				
				    ralnevexGameHud.DisableHUD();

                    // Victims cycle 1, 2, 3, 4, 1, and currentTurn increases only on steps that do
                    // not wrap.
                    if (currentPlayerVictim == 4)
                    {
                        currentPlayerVictim = 1;
                    }
                    else
                    {
                        currentPlayerVictim += 1;
                        currentTurn += 1;
                    }
                
                    // Starts the handover chain. After 1 s the state becomes ChangePlayer, which
                    // resets the target for the new victim, and 2.5 s later InitialPlayer
                    // re-enables cursors and the HUD sequence.
                    Invoke("ChangeStateProvisionigChangePlayer", 1f);
				}
                
                currentCountPlayer += 1;
                break;
        }
    }
    void ChangeStateProvisionigChangePlayer()
    {
        ralnevexPlayerState = RalnevexPlayerState.ChangePlayer;
        Invoke("ChangeStateProvisionigInitialPlayer", 2.5f);
    }
    void ChangeStateProvisionigInitialPlayer()
    {
        ralnevexPlayerState = RalnevexPlayerState.InitialPlayer;
    }


    IEnumerator GoToFinalState()
    {
        // The hit target plays this clip 0.5 s after the hit. Waiting its length plus 1 s
        // therefore ends about 0.5 s after the clip finishes.
        yield return new WaitForSeconds(snd_tumba_target_fall.length + 1);
		gameStateID = GameStateID.GameOverStateID;
    }
	

    void ChangeGameState()
    {
        gameStateIDAux = gameStateID;
        switch (gameStateID)
        {
            case GameStateID.InvalidStateID:
                break;

            case GameStateID.LoadingStateID:

                ralnevexGameHud.InitialSecuence();

                break;

            case GameStateID.PlayingStateID:
                if (isFirstPlaying)
                {
                    // Only the first entry into Playing starts the looping music and enables
                    // cursors. Later entries, for example after a pause, start nothing.
                    AudioSource tempMusic = audioManager.PlayAndLoopMusic(musicClip, Camera.main.transform);
                    tempMusic.volume *= 0.8f;
                    remoteControl.EnableCursors();
                    isFirstPlaying = false;
                }
                break;

            case GameStateID.PausedStateID:
                break;

            case GameStateID.GameOverStateID:
                ralnevexGameHud.FinishHUD();
                ralnevexLoadSoundBundles.KillBundle();
                StartCoroutine(SetRanking());
                break;
            case GameStateID.VictoryStateID:
                break;

            case GameStateID.DefeatStateID:
                break;

            case GameStateID.DrawStateID:
                break;
        }
    }
    /// <summary>
    /// Sorts player indexes by descending score with a bubble sort, then walks them in that order
    /// and assigns dense places. The place rises by one each time the score drops, so ties share a
    /// place and no place is skipped. Example: scores 3,1,3,0 sort to indexes 0,2,1,3 and give
    /// places 1,2,1,3.
    /// </summary>
    public void GetPlaces()
    {
        byte[] tempIndexes = new byte[4] { 0, 1, 2, 3 };
        int currentPlace = 1;
        int tempScore = 0;
        bool swap = true;
        while (swap)
        {
            swap = false;
            for (byte i = 0; i < 3; i++)
            {
                // The strict comparison leaves tied players in index order, so a pass with equal
                // scores makes no swap and the loop ends.
                if (playersScore[tempIndexes[i]] < playersScore[tempIndexes[i + 1]])
                {
                    byte aux = tempIndexes[i];
                    tempIndexes[i] = tempIndexes[i + 1];
                    tempIndexes[i + 1] = aux;
                    swap = true;
                }
            }
        }

        tempScore = playersScore[tempIndexes[0]];
        for (byte i = 0; i < 4; i++)
        {
            if (playersScore[tempIndexes[i]] < tempScore)
            {
                tempScore = playersScore[tempIndexes[i]];
                currentPlace++;


            }
            playersPlaces[tempIndexes[i]] = (byte)currentPlace;


        }
        for (int i = 0; i < 4; i++)
        {
            textData[i] = playersScore[i].ToString();
        }

    }
    /// <summary>
    /// Places and text are computed before the one-frame wait. GetGameMode then picks which manager
    /// receives them.
    /// </summary>
    IEnumerator SetRanking()
    {
        GetPlaces();

        yield return new WaitForEndOfFrame();

        if (menuManager.GetGameMode())
        {
            tournamentManager.SetResult(textData);

            byte[] puestos = new byte[4];
            for (byte i = 0; i < 4; i++)
            {
                tournamentManager.UpdatePlayerPosition(playersPlaces[i], i);
                // UpdateScores gets zero-based places, while UpdatePlayerPosition above gets the
                // one-based place.
                puestos[i] = (byte)(playersPlaces[i] - 1);
            }
            tournamentManager.UpdateScores(puestos);
        }
        else
        {
            menuManager.SetResult(textData);
            for (byte i = 0; i < 4; i++)
            {
                menuManager.UpdatePlayerPosition(playersPlaces[i], i);
            }
        }
    }

}
