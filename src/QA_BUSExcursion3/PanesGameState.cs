using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the four-player bread minigame. Update advances gameState one step at a time, and the
/// coroutines below reset breads and rank the players.
/// </summary>
public class PanesGameState : MonoBehaviour
{
    // LISTA DE OBJETOS FISICOS DE LOS JUGADORES, LO MOSTRAN EN LA VENTANA DE OBJETOS
    public GameObject[] players = new GameObject[4];

    // LISTA DE OBJETOS FISICOS DE INGREDIENTES, LO MOSTRAN EN LA VENTANA DE OBJETOS
    public GameObject[] ingredientsPrefabs;

    // APUNTADOR A OBJETO FISICO DEL MASTER BREAD, LO MOSTRAN EN LA VENTANA DE OBJETOS
    public PanesBread masterBread;

    // VARIABLE BOOLEANA PARA DECIR SI YA CORROBORO PAN 
    private bool checking;

    // ARREGLO A CADA UNO DE LOS MARCADORES DE LOS JUGADORES
    public int[] playersScores;

    // CLIP QUE SUENA DURANTE TODA LA JUGABILIDAD
    public AudioClip gameMusic;

    // APUNTADOR AL OBJETO QUE ADMINISTRA EL HUD PECULIAR DE ESTE MICROJUEGO
    public HudManager gameHUDManager;

    // APUNTADOR AL OBJETO QUE CONTIENE LOS HUDS DEL JUEGO
    public CommonHUD commonHUD;

    //APUNTADOR QUE ADMISNITRA EL TIEMPO DE DURACION DEL JUEGO
    public TimerManager gameTimer;

    // ESTADO ACTUAL DEL MICROJUEGO
    public PanesState gameState;

    // ADMINISTRADOR DE TODOS LOS MANDOS DEL JUEGO, CONTABILIZA BOTONES, MOVIMIENTOS... TAMBIEN MANDA RUIDOS Y VIBRACIONES
    private CommonRemoteControl commonRemote;

    // ARREGLO DE APUNTADORES A LOS PREFAB DEL GM
    public GameObject[] gameMasters;

    // VARIABLE DE CONTROL DE CARGA DE HUDS
    private bool filledHUD;

    // VARIABLE DE CONTROL DE PERIODO DE PELIGRO
    private bool dangerTimeDone;

    // SONIDO DE TERMINADO DEL MICROJUEGO
    public AudioClip sndReward;

    // SONIDO DE CUANDO SE TERMINA UN PAN
    public AudioClip[] sndBreadComplete;

    // OBJETO QUE APARECE EN FADE IN
    public GameObject fadeIn;

    // VARIANTE PARA CONTROL DE TIEMPO ENTRE CHEQUEOS DE PAN
    private float lapse;

    // APUNTADOR AL SCRIPT DEL JUGADOR HUMANO
    private PanesHumanPlayer humanPlayer;

    // APUNTADOR AL SCRIPT DEL CPU
    private PanesCPUPlayer cpuPlayer;

    // SISTEMA QUE ADMINISTRA TODOS LOS RUIDOS DEL MICROJUEGO
    private AudioManager sndManager;

    // SISTEMA QUE ADMINISTRA LOS ESTADOS
    private GameStateMaster stateMaster;

    // ARREGLO DE APUNTADORES A LA INFORMACION DE LOS JUGADORES SELECCIONADOS
    private selectedPlayer[] playersSelected;

    // VARIABLE DE CONTROL PARA SABER SI YA SE TIENEN LAS POSICIONES FINALES DE LOS JUGADORES.
    private bool placesReady;

    // AUDIO EN REPRODUCCION CONTINUA
    private AudioSource loopMusic;

    // VARIABLE CON REFERENCIA DEL MANAGER DEL TORNEO
    private TournamentManager tournamentManager;

    // CONTROL DE LOS MODOS DE JUEGO
    private Menu menuManager;

    // SISTEMA DE CONTROL DE CAMARA DEL JUEGO
    private PanesCameraManager cameraManager;

    // TIEMPO QUE SE TIENE QUE ESPERAR ANTES DE REFRESCAR INFO
    private float waitTime = 0.1f;

    // ALMACENAMIENTO DE JUGADORES, SIN IMPORTAR SI ES HUMANO O CPU
    private bool[] playersData = new bool[4];

    // ALMACENAMIENTO TEMPORAL DE LA PUNTUACION DE CADA JUGADOR
    private string[] playersTextScores = new string[4];

    // ESTABLECE AL JUGADOR QUE GANO
    private float winnerIndex = -1;
    /// <summary>
    /// Final place of each player, from 1 up. Tied scores share a place. Filled by DoAssignPlaces.
    /// </summary>
    private int[] playersPlaces = new int[4];

    // Use this for initialization
    void Start()
    {
        playersScores = new int[4];
        stateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
        tournamentManager = (TournamentManager)FindObjectOfType(typeof(TournamentManager));
        cameraManager = (PanesCameraManager)FindObjectOfType(typeof(PanesCameraManager));
        sndManager = (AudioManager)FindObjectOfType(typeof(AudioManager));

        menuManager = (Menu)FindObjectOfType(typeof(Menu));

        if (stateMaster)
        {
            playersSelected = stateMaster.getSelectedPlayers();

            // The game always assumes exactly four player slots, so players and the selection list
            // need at least four entries.
            for (byte i = 0; i < 4; i++)
            {
                playersData[i] = playersSelected[i].npcPlayer;
            }
        }

        // Without a GameStateMaster, playersData stays all false and every slot gets a CPU
        // component.
        for (byte i = 0; i < 4; i++)
        {
            if (playersData[i])
            {
                PanesHumanPlayer h = (PanesHumanPlayer)players[i].AddComponent(typeof(PanesHumanPlayer));
                // Controller scripts start disabled. Intro turns them on once the HUD is idle.
                h.enabled = false;

                // Pointer input is enabled only in a real build, not in the editor.
                if (!Application.isEditor)
                    WiiInput.EnableDPD(i);
            }
            else
            {
                PanesCPUPlayer c = (PanesCPUPlayer)players[i].AddComponent(typeof(PanesCPUPlayer));
                c.enabled = false;
            }
        }

        // LLAMA AL AREGLO DE APUNTADORES, SI NO TIENE NINGUNO, ES DECIR QUE SE FALTA INCLUIR EL GameState EN LA ESCENA

        commonRemote = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
        if (commonRemote) commonRemote.DisableCursors();

        for (byte i = 0; i < 4; i++)
        {
            if (commonRemote) commonRemote.humanPlayer[i] = playersData[i];
        }
        
        StartCoroutine(DoWaitForHUDReferences());
    }

    // PERMITE QUE SE COMPRUEBE SI EN EL MENU IN GAME SE TIENEN LAS REFERENCIAS DE LOS HUDS

    IEnumerator DoWaitForHUDReferences()
    {
        // Polls every waitTime seconds, 0.1 by default, by starting a fresh coroutine until the
        // HUD reports its references. filledHUD gates every HUD call below.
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


    // MAQUINA DE ESTADOS
    void Update()
    {
        // Nothing advances until the camera has zoomed out, and nothing runs while the game is
        // paused.
        if (!cameraManager.zoomOutFinished || Time.timeScale == 0) return;

        switch (gameState)
        {
            case PanesState.Preload:
                gameHUDManager.Ready();
                // gameState++ moves to the next enum member, so PanesState must stay declared in
                // the same order as these cases.
                gameState++;
                break;
            case PanesState.Intro:

                if (gameHUDManager.GetState() == HUDState.Idle)
                {
                    for (byte i = 0; i < 4; i++)
                    {
                        if (playersData[i])
                        {
                            humanPlayer = (PanesHumanPlayer)players[i].GetComponent(typeof(PanesHumanPlayer));
                            humanPlayer.playerNumber = i;
                            humanPlayer.enabled = true;
                        }
                        else
                        {
                            cpuPlayer = (PanesCPUPlayer)players[i].GetComponent(typeof(PanesCPUPlayer));
                            cpuPlayer.playerNumber = i;
                            cpuPlayer.enabled = true;
                        }
                    }
                    checking = true;
                    // First call runs with winnerIndex at -1, so no player glow or game master is
                    // shown.
                    StartCoroutine(DoChangeBread());

                    if (commonRemote) commonRemote.EnableCursors();

                    gameTimer.startTimer();

                    if (filledHUD)
                    {
                        commonHUD.DoShowAll(true);

                        for (short i = 0; i < 4; i++)
                        {
                            commonHUD.DoUpdateScore(i, playersScores[i]);
                        }
                    }

                    gameState++;
                    loopMusic = sndManager.PlayAndLoopMusic(gameMusic, Camera.main.camera.transform);
                }
                break;

            // AQUI LOS JUGADORES ARMAN LOS PANES
            case PanesState.GamePlay:
                // Fraction of time used, for example Limit 60 and 45 left gives 0.25. Limit must
                // be nonzero.
                commonHUD.clockPercent = (gameTimer.Limit - gameTimer.getRemainingTime()) / gameTimer.Limit;

                if (gameTimer.getRemainingTime() <= 0)
                    gameState++;

                if (gameTimer.isDangerTime() && !dangerTimeDone)
                {
                    commonHUD.DoAlarmClock(true);
                    dangerTimeDone = true;
                }

                // CONTROL DE TIEMPOS DE CHEQUEO DE PAN YA ARMADO
                lapse += Time.deltaTime;
                // Breads are compared at most every 0.3 seconds, and not while a bread change is
                // in progress.
                if (lapse >= 0.3f && !checking)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        PanesPlayer tempPlayer = (PanesPlayer)players[i].GetComponent(typeof(PanesPlayer));

                        if (tempPlayer.myBread.CompareWithMasterBread(masterBread))
                        {
                            checking = true;
                            playersScores[i]++;
                            // Read by DoChangeBread to highlight this player.
                            winnerIndex = i;

                            commonHUD.DoUpdateScore(i, playersScores[i]);

                            PanesPlayer tempScript = (PanesPlayer)players[i].GetComponent(typeof(PanesPlayer));

                            Instantiate(tempScript.checkParticles[0], tempScript.myBread.transform.position, Quaternion.identity);

                            StartCoroutine(DoChangeBread());
                        }
                    }
                    lapse = 0;
                }

                break;

            // LISTO AL TERMINAR ESTAS EN ESTE ESTADO

            case PanesState.Finish:
                // Runs for a single frame, because the state advances at the end of the case.
                for (int i = 0; i < 4; i++)
                {
                    PanesPlayer tempPlayer = (PanesPlayer)players[i].GetComponent(typeof(PanesPlayer));

                    tempPlayer.activated = false;
                    tempPlayer.DoResetPlayer();

                    if (playersData[i])
                    {
                        humanPlayer = (PanesHumanPlayer)players[i].GetComponent(typeof(PanesHumanPlayer));
                        humanPlayer.enabled = false;
                    }
                    else
                    {
                        cpuPlayer = (PanesCPUPlayer)players[i].GetComponent(typeof(PanesCPUPlayer));
                        cpuPlayer.Stop();
                        cpuPlayer.enabled = false;
                    }
                }

                if (filledHUD)
                {
                    commonHUD.DoAlarmClock(false); 
                    commonHUD.DoShowClock(false);
                }

                Destroy(loopMusic);
                gameHUDManager.Finish();

                StartCoroutine(DoAssignPlaces());

                if (commonRemote) commonRemote.DisableCursors();

                gameState++;
                break;

            case PanesState.End:

                // Keeps every player deactivated while waiting for the HUD and the ranking.
                for (int i = 0; i < 4; i++)
                {
                    PanesPlayer tempPlayer = (PanesPlayer)players[i].GetComponent(typeof(PanesPlayer));

                    if (tempPlayer.activated)
                    {
                        tempPlayer.activated = false;
                    }

                }

                // placesReady is set one frame after DoAssignPlaces sorts, so results are sent
                // only after the ranking exists.
                if (gameHUDManager.GetState() == HUDState.Idle && placesReady)
                {
                    if (menuManager.GetGameMode())
                    {
                        tournamentManager.SetResult(playersTextScores);
                        // SE LE RESTA 1, POR QUE LOS ARREGLOS VAN DE 0 a 3 Y LA POSICION OSCILA ENTRE 1-4
                        byte[] tempArray = new byte[4];
                        for (byte i = 0; i < 4; i++)
                        {
                            tournamentManager.UpdatePlayerPosition((byte)playersPlaces[i], i);
                            // Places run from 1 to 4, so subtracting 1 gives 0 to 3.
                            tempArray[i] = (byte)(playersPlaces[i] - 1);
                        }

                        tournamentManager.UpdateScores(tempArray);

                    }
                    else
                    {
                        menuManager.SetResult(playersTextScores);

                        for (byte i = 0; i < 4; i++)
                        {
                            menuManager.UpdatePlayerPosition((byte)playersPlaces[i], i);
                        }
                    }

                    if (fadeIn) fadeIn.active = true;

                    commonHUD.transform.position = new Vector3(100, 0, 0);
                    commonRemote.humanPlayer[0] = true;
                    StartCoroutine(WaitAndCallEnd());
                    gameState++;
                }

                break;

            case PanesState.Stop:
                break;
        }
    }

    IEnumerator WaitAndCallEnd()
    {
        yield return new WaitForSeconds(3.0f);

        gameHUDManager.End();
    }

    // EN ESTE ESTADO CHECAN SI SE HIZO UN PAN... AQUI CAMBIAN LOS PANES
    IEnumerator DoChangeBread()
    {
        // The body ends with break, so each call performs exactly one bread change.
        for (;;)
        {
            // Everything is reset before the winner is shown, so a stale bread cannot match the
            // next master bread.
            masterBread.DoReset();
            sndManager.PlayRandomBox(sndBreadComplete, Camera.main.transform, 1f, 1f,
                false, false);

            for (int i = 0; i < 4; i++)
            {
                PanesPlayer tempPlayer = (PanesPlayer)players[i].GetComponent(typeof(PanesPlayer));

                tempPlayer.myBread.DoReset();
                tempPlayer.activated = false;
                tempPlayer.DoResetPlayer();
            }

            // YA QUE SE HIZO PAN SE MUESTRA AL GANADOR
            for (short i = 0; i < 4; i++)
            {
                PanesPlayer tempObj = (PanesPlayer)players[i].GetComponent(typeof(PanesPlayer));

                if (i == winnerIndex)
                {
                    tempObj.myGameMaster.DoShowGameMaster(true);
                    commonHUD.DoShowIndividualGlow(i, true, false);
                    commonHUD.DoAnimateGlow(i);
                }
                else if (winnerIndex != -1)
                {
                    commonHUD.DoShowIndividualGlow(i, false, true);
                    commonHUD.DoAnimateGlow(i);
                    tempObj.myGameMaster.DoShowGameMaster(false);
                }
            }

            // Gives the winner highlight one second before the new order appears.
            yield return new WaitForSeconds(1);

            #region WINNER PARTICLES
            // Particles always come from player 0's checkParticles.
            PanesPlayer tempScript = (PanesPlayer)players[0].GetComponent(typeof(PanesPlayer));
            Instantiate(tempScript.checkParticles[1], masterBread.transform.position, tempScript.checkParticles[1].transform.rotation);
            #endregion

            // Adds one random ingredient per prefab, and repeats are allowed.
            // masterBread.colliders needs at least ingredientsPrefabs.Length entries.
            for (int i = 0; i < ingredientsPrefabs.Length; i++)
            {
                int tempNumber = Random.Range(0, ingredientsPrefabs.Length);

                tempNumber = tempNumber < ingredientsPrefabs.Length ? tempNumber : ingredientsPrefabs.Length - 1;

                GameObject tempPrefab = Instantiate(ingredientsPrefabs[tempNumber])
                    as GameObject;

                masterBread.SetAnIngredient(tempPrefab, masterBread.colliders[i]);

            }

            // Players are activated and checking is cleared only after the new master bread is
            // complete, so Update resumes checks against it.
            for(int i = 0; i < 4; i++)
            {
                PanesPlayer tempScript4 = (PanesPlayer)players[i].GetComponent(typeof(PanesPlayer));
                tempScript4.activated = true;
            }
            checking = false;
            break;
        }
    }

    // PARA DETERMINAR LAS POSICIONES QUE LOS JUGADORES OBTUVIERON
    IEnumerator DoAssignPlaces()
    {
        // Bubble sort of player indices by score, highest first. It swaps only on a strict
        // less-than, so tied players keep their slot order.
        bool swapped = true;
        int[] tempArray = new int[] { 0, 1, 2, 3 };

        while (swapped)
        {
            swapped = false;
            for (int i = 0; i < 3; i++)
            {
                if (playersScores[tempArray[i]] < playersScores[tempArray[i + 1]])
                {
                    int temp = tempArray[i];

                    tempArray[i] = tempArray[i + 1];
                    tempArray[i + 1] = temp;
                    swapped = true;
                }
            }
        }

        // Dense ranking: scores 5, 3, 3, 1 give places 1, 2, 2, 3.
        int actual_position = 1;
        int temporalScore = playersScores[tempArray[0]];

        for (int i = 0; i < 4; i++)
        {
            if (playersScores[tempArray[i]] != temporalScore)
            {
                actual_position++;
                temporalScore = playersScores[tempArray[i]];
            }
            playersPlaces[tempArray[i]] = actual_position;
            playersTextScores[tempArray[i]] = temporalScore.ToString();
        }

        yield return new WaitForEndOfFrame();
        placesReady = true;
        yield break;

    }

}
