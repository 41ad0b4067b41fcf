using UnityEngine;

[AddComponentMenu("Scripts/Aros/Aros Game State")]
public class ArosGameState : MonoBehaviour {
	public Color[] PlayersColors = new Color[4] ;	//Arreglo de colores para cada uno de los jugadores.
	public int[] PlayersScore = new int[4];	//Arreglo con los puntajes de cada Jugador
	private byte[] playersPlaces = new byte[4] ;	//Arreglo con los primeros cuatro lugares de los jugadores.
	
	public struct playerInfoScore {
		public int playerNumber;
		public int score;
	}
	private playerInfoScore[] scoreInfo = new playerInfoScore[4];
	
	private string[] playerPlaces = new string[] {"","","",""};	//Arreglo con los primeros cuatro lugares de los jugadores.
	
	private GameObject[] playersObjects = new GameObject[4];	//Arreglo de los objetos que representan los jugadores
	private ArosPlayer[] playerScripts = new ArosPlayer[4];	//Arreglo de los Scripts de los objetos jugador.
	
	
	//Referencia a los audios:
	public AudioClip[] Music;
	
	public AudioClip barrigaSound;
	public AudioClip[] endMenuSounds;
	//Script para optener la camara:
	public ArosCamera cameraScript;
	
	//Referencia del AudioManager:
	public AudioManager audioManager;
	private float startSound;
	private float elapsedStartSound;
	[HideInInspector]
	public ArosLoadSoundBundles bundleScript;
	
	//Script que se encarga de crear el torneo
	private TournamentManager tournamentManager;
	//Referencia al Script de Menu:
	private Menu menuManager;
	
	//Referencia al manager del GUI, HUD.
	private GameObject managerGUI;
	public ArosGameMaster gameMaster;
	//Referencia a los scripts de HUD y de Timer:
	private HudManager managerHUD;
	private TimerManager timer;
	
	//Referencia al script que maneja la mesa.
	private ArosTable gameTable;
	
	//Referencia al script de control remoto comun.
	private CommonRemoteControl playersCursors;
	
	//Tiempo de espera.
	private float callPlayers;
	
	private string[] characters = new string[] {"santiago", "jania", "julio", "maria"};
	
	//Estado del juego actual.
	private ArosState gameState;
	private GameStateMaster masterState;
	
	//Estados de los jugadores (Humano o CPU).
	private selectedPlayer[] playerSettings;
	
	//Indice de musica.
	private int CurrentClipIndex = -1;
	private AudioSource currentAudio;
	
	public CommonHUD commonHUD;
	
	private int callSide = 7;
	
	// Use this for initialization
	void Start () {
		
		//Referencia al estado de jugadores (cpu o humano)
		masterState = GameObject.Find("GameStateMaster").GetComponent(typeof(GameStateMaster)) as GameStateMaster;
		
		menuManager = (Menu)GameObject.FindObjectOfType(typeof(Menu));
		
		bundleScript = (ArosLoadSoundBundles)GameObject.FindObjectOfType(typeof(ArosLoadSoundBundles));
		
		if (tournamentManager == null)
		{
			tournamentManager = (TournamentManager) GameObject.FindObjectOfType(typeof(TournamentManager));
		}
		
		//Cargar los datos de los jugadores (Referencias y crear scripts):
		playerSettings = masterState.getSelectedPlayers();
		
		// Runs from 1 to 4 because the scene objects are named Player1..Player4 and CreatePlayer
		// takes the 1-based number.
		for (int i=1; i<5; i++) {
			playersObjects[(i-1)] = GameObject.Find("Player" + i);
			playerScripts[(i-1)] = (ArosPlayer)playersObjects[(i-1)].GetComponent(typeof(ArosPlayer));

			// A true npcPlayer flag is paired with ArosHumanPlayer, false with ArosCPUPlayer. Both
			// are added disabled; ArosPlayer.Start enables the one matching playerType.
			if(playerSettings[(i-1)].npcPlayer) {
				ArosHumanPlayer hmnTmp = (ArosHumanPlayer)playersObjects[(i-1)].AddComponent(typeof(ArosHumanPlayer));
				hmnTmp.enabled = false;
				playerScripts[(i-1)].CreatePlayer(i, PlayersColors[(i-1)], true, characters[(i-1)]);
			}else {
				ArosCPUPlayer cpuTmp = (ArosCPUPlayer)playersObjects[(i-1)].AddComponent(typeof(ArosCPUPlayer));
				cpuTmp.setValues(2.0f, 0.85f);
				cpuTmp.enabled = false;
				playerScripts[(i-1)].CreatePlayer(i, PlayersColors[(i-1)], false, characters[(i-1)]);
			}

		}

		GameObject managerHUDObject = GameObject.Find("HUDManager");
		managerHUD = (HudManager)managerHUDObject.GetComponent(typeof(HudManager));
		timer = (TimerManager)managerHUDObject.GetComponent(typeof(TimerManager));
		
		gameTable = (ArosTable)GameObject.Find("Scene/ArosTable").GetComponent(typeof(ArosTable));
		playersCursors = GameObject.FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		if(playersCursors) {
			playersCursors.DisableCursors();
		}

		gameTable.StartTable();

		audioManager.Play(barrigaSound, Camera.main.transform);
	}

	// Update is called once per frame
	void Update () {
		// Flow is Intro, Running, Finish, End, Stop. Finish lasts a single frame.
		switch (gameState) {
		case ArosState.Intro:	//Aqui comienza el juego
			//Cuando termina la animacion,
			if (managerHUD.GetState() == HUDState.Idle) {
				//Comenzar a contar tiempo del juego:
				timer.startTimer();
				
				//Comenzar a leer entradas de los jugadores:
				for(int i=0; i<4; i++) {
					playerScripts[i].enabled = true;
				}
				
				//Comenzar a leer entradas de la mesa:
				gameTable.enabled = true;
				
				//Se optiene la longitud del audio del inicio
				startSound = Music[0].length;
				
				//Comenzar a tocar la musica de acuerdo al inicio del juego
				playMusic(0, false);
				
				//El tiempo transcurrido a partir de ahora menos la longitud del audio sera el 
				//tiempo en que se pone a tocar el loop del mismo.
				elapsedStartSound = Time.time + startSound; 
				
				//Cambiar al estado de corriendo.
				gameState = ArosState.Running;
			}
			break;
		case ArosState.Running:
			// While paused (timeScale 0) the end check, music switch and call timer all freeze.
			if(Time.timeScale != 0) {
				if(timer.getRemainingTime()<=0.0f) {
					gameState = ArosState.Finish;
				}
				
				// -1 means no loop is playing yet. The intro clip was one-shot, so the loop starts
				// once its length has elapsed.
				if (CurrentClipIndex == -1 && Time.time >= elapsedStartSound) {
					playMusic(1, true);
				}
				
				//Hacer que los jugadores se quejen.
				callPlayers += Time.deltaTime;
				// Every 4 s the call side alternates between 7 (left) and 8 (right). The game
				// master ignores the call while bottles are moving.
				if(callPlayers >= 4.0f)
				{
					gameMaster.SetState(callSide);
					callPlayers = 0.0f;
					
					if(callSide == 7)
						callSide = 8;
					else
						callSide = 7;
				}
			}
			break;
		case ArosState.Finish:	//Aqui comienza a salir del juego
			for(int i=0; i<4; i++) {
				playerScripts[i].enabled = false;
			}
			
			managerHUD.Finish();
			gameTable.enabled = false;
			
			playMusic(2, false);
			
			for(int i=0; i<4; i++) {
				// Pairs each score with its player number, so the sorted order still says whose
				// score it is.
				scoreInfo[i].playerNumber = ((ArosPlayer)playersObjects[i].GetComponent(typeof(ArosPlayer))).GetPlayerNumber();
				scoreInfo[i].score = PlayersScore[(scoreInfo[i].playerNumber-1)];
			}
			
			sortingPlaces();
			
			for(int i=0;i<playersPlaces.Length;i++) {
				// playersPlaces[i] is the 1-based place of player i+1, so this stores that
				// player's own score as text. Scores {10,30,20,5} give places {3,1,2,4} and texts
				// "10","30","20","5".
				playerPlaces[i] = scoreInfo[(playersPlaces[i]-1)].score.ToString();
			}
			
			gameState = ArosState.End;
		
			break;
		case ArosState.End://Aqui termina
			if (managerHUD.GetState() == HUDState.Idle) {
				if(menuManager.GetGameMode())
				{
					tournamentManager.SetResult(playerPlaces); ;
					byte[] scores = new byte[4];
					for(byte i = 0; i < 4 ; i ++)
					{
						tournamentManager.UpdatePlayerPosition(playersPlaces[i],i);
						// Zero-based place per player: places {3,1,2,4} give {2,0,1,3}.
						scores[i] = (byte) (playersPlaces[i]-1);
					}
					tournamentManager.UpdateScores(scores);
				}
				else
				{
					menuManager.SetResult(playerPlaces);
					for(byte i = 0; i < 4 ; i ++)
					{
						menuManager.UpdatePlayerPosition(playersPlaces[i],i);
					}
				}
				
				// The sound bundle is released only after the results have been handed to the menu
				// or tournament.
				bundleScript.KillBundle();
				
				managerHUD.End();
				
				gameState = ArosState.Stop;
			}
			break;
		}
	}
	
	public void UpdatePlayerScore (int playerNumber, int increment) {
		PlayersScore[(playerNumber-1)] += increment;
	}
	
	private void playMusic (int CurrentClip, bool isLoop) {
		//Detener el audio, si se esta tocando algo:
		if (CurrentClipIndex>=0) {
			currentAudio.Stop();
			Destroy(currentAudio);
		}
		
		if (isLoop) {
			currentAudio = audioManager.PlayAndLoopMusic(Music[CurrentClip], Camera.main.transform);
			CurrentClipIndex = CurrentClip;
		}else {
			audioManager.Play(Music[CurrentClip], Camera.main.transform);
			CurrentClipIndex = -1;
		}
	}
	
	public void startGame () {
		gameState = ArosState.Intro;
	}
	
	/// <summary>
	/// Takes a zero-based index, unlike UpdatePlayerScore, which takes the 1-based player number.
	/// </summary>
	public void RumbleForPlayer(byte playerNumber)
	{
		ArosHumanPlayer humanControll = playersObjects[playerNumber].GetComponent(typeof(ArosHumanPlayer)) as ArosHumanPlayer;
		if(humanControll != null)
		{
			humanControll.RumbleController(8);
		}
	}
	
	/// <summary>
	/// Bubble sort, highest score first. The strict comparison never swaps equal scores, so ties
	/// keep the lower player number ahead.
	/// </summary>
	private void sortingPlaces() {
		int N = scoreInfo.Length;
		for (int outer = 1; outer < N; outer++) {
			for (int inn = N-1; inn >= outer; inn--) {
				if (scoreInfo[inn].score > (scoreInfo[inn-1].score)) {	//Orden descendente
					playerInfoScore tmp = scoreInfo[inn];
					scoreInfo[inn] = scoreInfo[inn-1];
					scoreInfo[inn-1] = tmp;
				}
			}
		}
		
		for(byte i=0; i<4; i++) {
			playersPlaces[(scoreInfo[i].playerNumber-1)] = (byte) (i+1);
		}
	}
	
	public bool EndGame() {
		if(ArosState.End.Equals(gameState)) {
			return true;
		}
		else return false;		
	}
	
	public void playerCoolDown(int pnumber) {
		// Only players whose flag added ArosHumanPlayer have a cooldown to start.
		if(playerSettings[pnumber - 1].npcPlayer) {
			ArosHumanPlayer humanControll = playersObjects[pnumber -1].GetComponent(typeof(ArosHumanPlayer)) as ArosHumanPlayer;
			humanControll.DoCoolDown();
		}
	}
}
