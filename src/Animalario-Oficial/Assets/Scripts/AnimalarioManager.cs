/*
 * Runs one timed round for four players as a state machine stepped in Update: camera intro, HUD
 * readiness, enabling each seat's controller, running until the timer expires, then disabling
 * controllers and ranking scores. SetNewFigure spins the head, body and tail wheels.
 * VerifyFaceRepeatedCoroutine waits for them to stop, re-spins the head while it lines up with any
 * player's first wheel, and only then sets isRunning. NextFigure pays points only while isRunning
 * is set, then clears it and spins again. Results go to the tournament manager or to the menu,
 * depending on the game mode.
 */
using UnityEngine;
using System.Collections;

public class AnimalarioManager : MonoBehaviour {
	//Locais para setar os pontos do jogador
	private byte[] playersPlaces = new byte[4];

	//Info sobre resultado do jogador para saber qual é colocado
	public struct playerInfoScore 
	{
		public int playerNumber;
		public int score;
	}
	
	//Vetor de infos do score dos jogadores (no caso 4 jogadores
	private playerInfoScore[] scoreInfo = new playerInfoScore[4];
	
	
	//Resultados do jogo - "Score" final de cada jogador
	private string[] playerPlaces = new string[4];
	
	// Game Managers
	private TournamentManager tournamentManager;
	private Menu menuManager;
	private bool gameEnds;

///////////////

	//Entidade de controle do Cryptex
	[HideInInspector]
	public bool isRunning;
	public AnimalarioMainCryptex head;
	public AnimalarioMainCryptex body;
	public AnimalarioMainCryptex tail;
	
	[HideInInspector]
	public AnimalarioMainCryptex[] mainCryptex;

	public AudioClip audioReward;

	[HideInInspector]
	public TexturePack texturepack;

	/// <summary>
	/// Points added to the scorer's total for each figure won.
	/// </summary>
	public int points;

	[HideInInspector]
	public AnimalarioGameState state;
	[HideInInspector]
	public float timeSinceGameStart;

	public HudManager hudManager;

	// Jogadores
	private AnimalarioPlayer[] players;							// Objeto de dados dos jogadores
	/// <summary>
	/// Indexed by seat together with playersData and playerNumbers, so Start expects four entries.
	/// </summary>
	public GameObject[] playerObjects;							// Objetos dos jogadores
	public Transform[] animalarioPlayersPos;					// Onde os jogadores são instanciados
	/// <summary>
	/// A true entry gets the human controller and a false entry gets the CPU controller.
	/// </summary>
	private bool[] playersData = new bool[4];

	// HUD, controle remoto, dificuldade, tempo, referências e flag do HUD preenchido
	private CommonHUD commonHUD;
	private float waitTime;													// Tempo de espera entre a verificação se o HUD e suas referências terão sido substituídos durante a execução
	public bool filledHUD;													// Flag para verificar se o HUD terá sido recarregado para ser preenchível pelo GameManager
	public TimerManager timeManager;										// Controle do tempo de jogo
	private bool warningTimeDone;											// Flag do aviso de que falta pouco tempo para o fim do jogo
	private selectedPlayer[] masterPlayersData;								// Dados pré-carregados dos selectedPlayers armazenados pelo GamestateMaster
	private int[] playerNumbers = new int[] {0, 1, 2, 3};											// Números dos jogadores conforme substituição com dados do servidor

	// Cameras
	private Vector3 finalCameraPos;											// Posição final da câmera
	private bool introFlag;													// Flag de finalização da introdução de câmera

	private CommonRemoteControl playersCursors;								// Controle dos cursores de jogadores
	private GameStateMaster stateMaster;									// StateMaster

	// Som
	public AnimalarioAudioClips audioClips;
	public AudioManager audioManager;

	void Awake ()
	{
		// Awake writes slots 0 to 2 without allocating the array, so mainCryptex must already hold
		// at least three entries.
		mainCryptex[0] = head;
		mainCryptex[1] = body;
		mainCryptex[2] = tail;

		for(byte i = 0; i < mainCryptex.Length; i++)
		{
			mainCryptex[i].manager = this;
		}

		// Random.Range over ints excludes 10 and gives 0 to 9; the five even values pick Pack1, so
		// each pack comes up half the time.
		if(Random.Range(0,10)%2 == 0)
		{
			texturepack = TexturePack.Pack1;
		}
		else
		{
			texturepack = TexturePack.Pack2;
		}

	}

	void Start ()
	{
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		// Player flags are copied only when a GameStateMaster exists; without one every flag stays
		// false and all four seats get the CPU controller.
		if(stateMaster = (GameStateMaster) FindObjectOfType(typeof(GameStateMaster)))
		{
			masterPlayersData = stateMaster.getSelectedPlayers();
			for(int i = 0; i < masterPlayersData.Length; i++)
			{
				playersData[i] = masterPlayersData[i].npcPlayer;
			}
		}


		menuManager = FindObjectOfType(typeof(Menu)) as Menu;

		for( int i = 0; i < 4; i++ )
		{
			if( playersData[i] )
			{	
				// Controllers are added disabled; the Initialization state enables them and Finish
				// disables them again.
				AnimalarioHumanPlayer humanPlayer = (AnimalarioHumanPlayer) playerObjects[i].AddComponent(typeof(AnimalarioHumanPlayer));			
				humanPlayer.enabled = false;
				((AnimalarioPlayer) playerObjects[i].GetComponent(typeof(AnimalarioPlayer))).isHuman = true;
			}
			else
			{	
				AnimalarioCPUPlayer CPUPlayer = (AnimalarioCPUPlayer) playerObjects[i].AddComponent(typeof(AnimalarioCPUPlayer));
				CPUPlayer.enabled = false;
			}
			
			((AnimalarioPlayer) playerObjects[i].GetComponent(typeof(AnimalarioPlayer))).playerNumber = playerNumbers[i];
			// Each child overwrites character, so the last child of the player object ends up as
			// the character.
			foreach(Transform tr in playerObjects[i].gameObject.transform)
			{
				((AnimalarioPlayer) playerObjects[i].GetComponent(typeof(AnimalarioPlayer))).character = tr;
			}
		}

		commonHUD = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;

		players = FindObjectsOfType(typeof(AnimalarioPlayer)) as AnimalarioPlayer[];
		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		playersCursors.DisableCursors();
		StartCoroutine(DoWaitForHUDReferences());
	}

	// Coroutine para gerenciar a verificação se o HUD terá sido reconstruído durante a execução e como fazer o preenchimento
	private IEnumerator DoWaitForHUDReferences()
	{
		// Each retry starts a new coroutine after waitTime and repeats until the HUD reports its
		// references filled; only then does Initialization show the clock and player HUD.
		yield return new WaitForSeconds(waitTime);
		
		if(commonHUD.filledReferences)
		{
			filledHUD = true;
		}
		else
		{
			StartCoroutine(DoWaitForHUDReferences());
		}
	}

	void Update ()
	{	
		switch(state)
		{
		case AnimalarioGameState.CameraIntro:
			{
				// The camera glides to finalCameraPos over 3 s after a 0.5 s delay, then iTween
				// calls finalCameraPosition on this object, which sets the introFlag polled by the
				// next state.
				iTween.MoveTo(Camera.main.gameObject,iTween.Hash(
					"position", finalCameraPos,
					"oncomplete", "finalCameraPosition",
					"oncompletetarget", gameObject, 
					"time", 3f,
					"delay", 0.5f)); // 0.5f default

				// state++ moves to the next enum member, so these cases rely on
				// AnimalarioGameState declaring the phases in this sequence.
				state++;

				SetNewFigure();
				break;
			}

		case AnimalarioGameState.CameraIntroProcess:
			{
				if(!introFlag)
					return;

				hudManager.Ready();
				state++;
				break;
			}
		case AnimalarioGameState.Preload:
			{
				if(hudManager.GetState() == HUDState.Idle)
					state++;

				break;
			}
		case AnimalarioGameState.Initialization:
			{
				timeSinceGameStart = Time.time;

				// Starts another wait for idle, non-matching wheels, which ends by setting
				// isRunning.
				StartCoroutine(VerifyFaceRepeatedCoroutine());
				audioManager.PlayAndLoopMusic(audioClips.audioClips[0], transform);

				for(byte i = 0; i < playerObjects.Length; i++)
				{
					if(playersData[i])
					{
						AnimalarioHumanPlayer humanPlayer = (AnimalarioHumanPlayer) playerObjects[i].GetComponent(typeof(AnimalarioHumanPlayer));
						humanPlayer.enabled = true;
					}
					else
					{
						AnimalarioCPUPlayer CPUPlayer = (AnimalarioCPUPlayer) playerObjects[i].GetComponent(typeof(AnimalarioCPUPlayer));
						CPUPlayer.enabled = true;
					}
				}
				if(filledHUD)
				{
					commonHUD.DoShowClock(true);
					commonHUD.DoShowPlayer(true);
					commonHUD.DoShowGlows(true, false);
				}

				timeManager.startTimer();
				state++;
				break;
			}
		case AnimalarioGameState.Running:
			{
				if (timeManager.getRemainingTime() > 0)
				{
					commonHUD.clockPercent = ((timeManager.Limit - timeManager.getRemainingTime())/(timeManager.Limit));
					
					// warningTimeDone keeps the alarm from being restarted on every later frame of
					// danger time.
					if (timeManager.isDangerTime() && !warningTimeDone)
					{
						commonHUD.DoAlarmClock(true);
						warningTimeDone = true;
					}
				}
				else
				{
					state++;
				}
				break;
			}
		case AnimalarioGameState.Finish:
			{
				for(byte i = 0; i < players.Length; i++)
				{
					if(playersData[i])
					{
						AnimalarioHumanPlayer humanPlayer = (AnimalarioHumanPlayer) playerObjects[i].GetComponent(typeof(AnimalarioHumanPlayer));
						humanPlayer.enabled = false;
					}
					else
					{
						AnimalarioCPUPlayer CPUPlayer = (AnimalarioCPUPlayer) playerObjects[i].GetComponent(typeof(AnimalarioCPUPlayer));
						CPUPlayer.enabled = false;
					}
				}
				
				commonHUD.DoAlarmClock(false);
				commonHUD.DoShowClock(false);
				hudManager.Finish();

				state++;
				// The state is now Stop, which idles until this coroutine sets gameEnds 2.6 s
				// later.
				StartCoroutine(DoWaitForGameEnds());

				break;
			}
		case AnimalarioGameState.Stop:
			{
				if(gameEnds)
				{
					for (int i = 0; i < 4; i++)
					{
						scoreInfo[i].playerNumber = ((AnimalarioPlayer) playerObjects[i].GetComponent(typeof(AnimalarioPlayer))).playerNumber;				
						scoreInfo[i].score = ((AnimalarioPlayer) playerObjects[i].GetComponent(typeof(AnimalarioPlayer))).GetScore();					
					}
					
					for(int i = 0; i < playersPlaces.Length; i++)
					{
						// playerPlaces gets the raw scores in seat order before sorting;
						// sortingPlaces reorders scoreInfo and fills playersPlaces but leaves
						// these strings unchanged.
						playerPlaces[i] = scoreInfo[i].score.ToString();
					}
					sortingPlaces();
					
					if(menuManager.GetGameMode())
					{
						tournamentManager.SetResult(playerPlaces);
						
						byte[] score = new byte[4];
						for (byte i = 0; i < 4; i++)
						{
							tournamentManager.UpdatePlayerPosition(playersPlaces[i], i);
							// Place 1 becomes score 0, place 2 becomes score 1, and so on.
							score[i] = (byte)(playersPlaces[i] - 1);
						}
						tournamentManager.UpdateScores(score);
					}
					else
					{
						menuManager.SetResult(playerPlaces);
						for(byte i = 0; i < 4; i++)
						{
							menuManager.UpdatePlayerPosition(playersPlaces[i],i);
						}
					}
					
					hudManager.End();
					state++;
				}
				break;
			}
		case AnimalarioGameState.End:
			{
				break;
			}
		}
	}	
	
	private void finalCameraPosition()
	{
		introFlag = true;
	}

	// Coroutine para gerenciar o delay pra ganhar da finalização do jogo
	private IEnumerator DoWaitForGameEnds()
	{
		yield return new WaitForSeconds(2.6f);
		
		gameEnds = true;
	}
	
	public void NextFigure(AnimalarioPlayer player)
	{
		if(!gameEnds)
		{
			audioManager.Play(audioClips.audioClips[3], Camera.main.transform);
		}

		// isRunning is set only once the wheels settle, so a second call before then plays no
		// reward and adds no points.
		if(isRunning)
		{
			// audio is this object's own AudioSource, so the object needs one.
			audio.clip = audioReward;
			audio.loop = false;
			audio.Play();
			player.AddPoints(points);
			commonHUD.DoUpdateScore(player.playerNumber, player.GetScore());
			commonHUD.DoAnimateGlow(player.playerNumber);
		}

		isRunning = false;

		SetNewFigure();
	}

	private void SetNewFigure()
	{
		for(byte i = 0; i < mainCryptex.Length; i++)
		{
			// times falls in 1 to 5 faces; head and tail (even indexes) turn up and body turns
			// down.
			int times = Random.Range(1,6);
			if(i%2==0)
			{
				mainCryptex[i].MovementUp(times);
			}
			else
			{
				mainCryptex[i].MovementDown(times);
			}
		}
		StartCoroutine(VerifyFaceRepeatedCoroutine());
	}
	
	public void SetVelocityOfMainCryptex(int value)
	{
		for(byte i = 0; i < mainCryptex.Length; i++)
		{
			// Speed is the number of degrees per 0.2 s step, so raising it shortens each face
			// turn.
			mainCryptex[i].cryptexSpeed += value;
		}
	}

	private IEnumerator VerifyFaceRepeatedCoroutine()
	{
		// Polls every 0.05 s until all three wheels have finished turning.
		while(head.isMoving || body.isMoving || tail.isMoving)
		{
			yield return new WaitForSeconds(0.05f);
		}
		
		while(IsFaceRepeated())
		{
			// The head moves one face at a time until its Euler angles lie at least 1 unit away
			// from every player's first wheel.
			head.MovementUp(1);
			
			while(head.isMoving)
			{
				yield return new WaitForSeconds(0.05f);
			}
		}
		
		isRunning = true;
	}
	
	private bool IsFaceRepeated()
	{
		for(int i = 0; i < players.Length; i++)
		{
			// Compares whole Euler vectors, each refreshed by its wheel's own Update.
			if( (players[i].cryptex[0].currentAngle - head.currentAngle).magnitude < 1f )
			{
				return true;
			}
		}

		return false;
	}
	
	public enum TexturePack
	{
		Pack1 = 200,
		Pack2 = 201
	};
	
	public void Finish()
	{
		// hudManager.Finish runs here and runs again when the Finish state is handled.
		hudManager.Finish();
		state = AnimalarioGameState.Finish;
	}
	
	// Metodo que classifica e sorteia de forma ordenada
	private void sortingPlaces()
	{
		int numOfPlayers = scoreInfo.Length;
		playerInfoScore swap;
		
		// Bubble sort by descending score; the strict comparison never swaps equal scores, so ties
		// keep seat order.
		for(int i = 1; i < numOfPlayers; i++)
		{
			for(int j = numOfPlayers -1; j >= i; j--)
			{
				if(scoreInfo[j].score > scoreInfo[j-1].score)
				{
					swap = scoreInfo[j];
					scoreInfo[j] = scoreInfo[j-1];
					scoreInfo[j-1] = swap;
				}
			}
		}
		
		// Tied scores share a place and the next distinct score takes the next number, so scores
		// 10, 8, 8, 5 give places 1, 2, 2, 3. Places are stored by playerNumber, so player numbers
		// must lie in 0 to 3.
		byte size = 1;
		int currentValue = scoreInfo[0].score;
		for(byte i = 0; i < 4; i++)
		{
			if(scoreInfo[i].score != currentValue)
			{
				currentValue = scoreInfo[i].score;
				size++;
			}

			playersPlaces[scoreInfo[i].playerNumber] = size;
		}
	}
}
