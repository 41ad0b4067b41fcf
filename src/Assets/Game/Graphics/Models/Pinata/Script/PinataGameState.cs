using UnityEngine;
using System.Collections;

// State para comun para todos las mini aplicaciones (GameStateMaster)
public class PinataGameState : MonoBehaviour
{
	public Transform[] characterPrefabs;
	public CommonHUD commonHUD;
	public HudManager hudManager;
	public AudioManager audioManager;
	public Transform playerHolder;
	public AudioClip musicIntro;
	public AudioClip musicLoop;
	public AudioClip[] pointSound;
	
	PinataSpawner pinataSpawner;
	CommonRemoteControl remoteController;
	
	public float gameLenght = 60.0f; // En segundos
	
	float initTime;
	bool timeWarning = false;
	/// <summary>
	/// Read in pairs by PinataSpawner.GetNewPosition: [0] and [1] bound X, and [2] and [3] bound Z.
	/// </summary>
	public float[] playArea = new float[4];	// +X, -X, +Z, -Z
	bool gameOver = false;
	
	GameStateMaster master;

	// Source asociado a clip de musica
	AudioSource musicSource;
	
	// Only for Pinata game
	// Scores...
	public int[] 				playerScores = new int[4];
	private byte[] 				playerPlaces = new byte[4];
	private string[]			scoreData = new string[4]{"","","",""};
	
	// Invokers
	TournamentManager	tournamentManager;
	Menu				menuManager;

	void Awake()
	{
		// Levantamos segun la gamemaster lo indique...
		master = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		// With no GameStateMaster, no input component or character model is added to any player.
		if(!master)
			return;
		
		// Archivamos tabla de jugadores actuales
		selectedPlayer[] selectedPlayer = master.getSelectedPlayers();
		
		// Creamos los personajes
		for(short i=0; i<playerHolder.childCount; i++)
		{
			PinataPlayerActions action = playerHolder.GetChild(i).GetComponent(typeof(PinataPlayerActions)) as PinataPlayerActions;
			if(action && action.playerNumber > 0)
			{
				// playerNumber is 1-based, so player 1 reads selectedPlayer[0]; children with
				// playerNumber 0 are skipped.
				action.character = selectedPlayer[action.playerNumber-1].characterNumber;	// set up character to display in hud
				
				if(selectedPlayer[action.playerNumber-1].npcPlayer)
					playerHolder.GetChild(i).gameObject.AddComponent(typeof(PinataHumanInput));
				else
					playerHolder.GetChild(i).gameObject.AddComponent(typeof(PinataAIInput));
				
				// The character number indexes characterPrefabs directly, so the prefab order must
				// follow the Characters numbering.
				Transform character = Instantiate(characterPrefabs[(int)selectedPlayer[action.playerNumber-1].characterNumber]) as Transform;
				character.parent = playerHolder.GetChild(i);
				character.localPosition = Vector3.zero;
				character.localRotation = Quaternion.identity;
			}
		}
	}
	
	void Start ()
	{
		// Invocamos el manager para actualizar las posiciones finales...
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		menuManager = FindObjectOfType(typeof(Menu)) as Menu;

		initTime = Time.time;
			
		remoteController = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		
		if(remoteController)
			remoteController.DisableCursors();
		
		// Levantamos las referencias necesarias
		pinataSpawner = gameObject.GetComponent(typeof(PinataSpawner)) as PinataSpawner;
		
		// Arrancamos el juego con una division de responsabilidad, y levantamos en diferido las rutinas
		StartCoroutine(StartGame());
	}

	/// <summary>
	/// Each while(true) with a closing break here runs its body once; it only lets the method
	/// yield.
	/// </summary>
	IEnumerator StartGame()
	{
		// Esperamos al primer frame
		while(true)
		{
			// Hide timer & ranking
			hudManager.Ready();
			
			// Esperamos que el estado este habilitado 
			while(hudManager.GetState() != HUDState.Idle)
				yield return new WaitForEndOfFrame();
			
			// Spawneamos los items
			StartCoroutine(WaitForHUD());
			// The spawner starts in the same step that players are released, so pinatas and input
			// begin together.
			pinataSpawner.Activate();
			
			// Enable human input and AI players
			StartPlayers();
			// Reset here so that the time spent waiting for the HUD is not taken from the round.
			initTime = Time.time;
			
			// Arrancamos la musica
			audioManager.Play(musicIntro, Camera.mainCamera.transform, 1.0f, 1.0f, false, false);
			// The loop is scheduled to start when the intro clip ends.
			Invoke("StartMusicLoop", musicIntro.length);
			
			break;
		}
	}

	
	void Update ()
	{
		// El juego esta pausado?
		if(Time.timeScale == 0)
			return;
		
		// Ya termino?
		if(gameOver)
			return;
		
		// Archivamos los puntajes particulares e ir actualizando la barra score
		for(short i=0; i<playerHolder.GetChildCount(); i++)
		{
			// Unlike Awake, every child is used here, so each must have PinataPlayerActions with
			// playerNumber 1 to 4.
			PinataPlayerActions action = playerHolder.GetChild(i).GetComponent(typeof(PinataPlayerActions)) as PinataPlayerActions;
			int points = action.GetPoints();
			commonHUD.DoUpdateScore(action.playerNumber-1, points);			
			playerScores[action.playerNumber-1] = points;
		}
		
		// Actualizamos el tiempo del reloj de arena
		commonHUD.clockPercent = (Time.time - initTime)/gameLenght;
		
		// Ultimo 20% arranca el sonido del reloj de arena
		if(!timeWarning && commonHUD.clockPercent > 0.8)
		{
			// Arrancamos el sonido
			timeWarning = true;
			(FindObjectOfType(typeof(TimerManager)) as TimerManager).playWarningSound();
			commonHUD.DoAlarmClock(true);
		}
		
		// Se acabo el tiempo del reloj de arena, terminamos con esta instancia de juego
		if(commonHUD.clockPercent >= 1.0f)
		{
			// gameOver is set in the same frame, so EndGame starts only once.
			StartCoroutine(EndGame());
			gameOver = true;
			
			// Avisamos a los jugadores para que se paren
			playerHolder.BroadcastMessage("OnGameOver", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// OnActionComplete clears isActive in PinataPlayerActions, which is what lets players act.
	/// </summary>
	void StartPlayers()
	{
		// Avisamos que los jugadores pueden volver abrir.
		playerHolder.BroadcastMessage("OnActionComplete", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// OnActionStart sets isActive in PinataPlayerActions, which blocks walking and hitting.
	/// </summary>
	void StopPlayers()
	{
		// Avisamos que los jugadores pueden volver abrir.
		playerHolder.BroadcastMessage("OnActionStart", SendMessageOptions.DontRequireReceiver);
	}
	
	void FillScores()
	{
		byte i;
		
		// Copiamos a la clase helper los puntajes de cada jugador
		for(i=0; i<scoreData.Length; i++)
			scoreData[i] = playerScores[i].ToString();
		
		// El IndexOf retorna primero el indice mas bajo, si es tie siempre gana el player mas arriba...
		// Por ende, se puede utilizar este metodo sin ningun problema.
		ArrayList scoreSorted = new ArrayList(playerScores.Length);
		// Packs score and 1-based player number into one float, e.g. player 3 with 12 points
		// becomes 12.3. The player number must stay a single digit.
		for(i=0; i<playerScores.Length; i++)
			scoreSorted.Add(float.Parse(playerScores[i].ToString() + "." + (i+1)));
		scoreSorted.Sort();
		
		int prePoints = -1;
		int place = 0;
		// Reads the sorted list from the end, so the highest score comes first.
		for(byte j=0; j<playerPlaces.Length; j++)
		{
			// Checkeamos flotante para separar lugar de puntaje
			string score = scoreSorted[playerScores.Length-1-j].ToString();
			
			// Numero player
			int playerNumber = int.Parse(score.Substring(score.IndexOf('.')+1,1))-1;
			
			// Tomamos el numero entero y comparamos si tienen puntaje igual...
			int points = int.Parse(score.Substring(0,score.IndexOf('.')));
			// Equal points share a place, and place only grows by one. Scores 10, 10, 5 give
			// places 1, 1, 2.
			if(points != prePoints)
			{
				place++;
				prePoints = points;
			}
			
			// El primero que debemos sacar es el menor. Lo guardamos en su lugar.
			playerPlaces[playerNumber] = (byte)place;
		}
	}
	
	// Coordinamos update de ranking, tournamentmanager o univermanager
	void FillRanking()
	{
		// TournamentManager.cs 
		if(menuManager.GetGameMode())
		{
			tournamentManager.SetResult(scoreData);
			
			byte[] players2scores = new byte[4];
			
			for(byte i=0; i<4; i++)
			{
				tournamentManager.UpdatePlayerPosition(playerPlaces[i], i);
				// players2scores holds the same places, 0-based.
				players2scores[i] = (byte)(playerPlaces[i]-1);
			}
			
			tournamentManager.UpdateScores(players2scores);
		}
		else
		{
			menuManager.SetResult(scoreData);
			
			for(byte i=0; i<4; i++)
				menuManager.UpdatePlayerPosition(playerPlaces[i], i);
		}
	}

	/// <summary>
	/// Players, clock, spawner and music stop before the HUD finishes. Scores are filled only after
	/// the HUD is back to Idle, and FillRanking needs FillScores to run first.
	/// </summary>
	IEnumerator EndGame()
	{
		// Esperamos al primer frame
		while(true)
		{
			// Bloqueamos a los jugadores
			StopPlayers();
			
			// Evitamos que se parpadee y disminuzca el hud game state cuando el tiempo se acaba
			// Ocultamos el tiempo restante cuando termina y destruyes los objetos
			commonHUD.DoAlarmClock(false);
			commonHUD.DoShowClock(false);
			
			// Detenemos el spawner
			pinataSpawner.Deactivate();
			
			// Frenamos la musica con un fade
			audioManager.Stop(musicSource);
			
			// Escondemos el HUD
			hudManager.Finish();
			
			// Esperamos que el estado este habilitado 
			while(hudManager.GetState() != HUDState.Idle)
				yield return new WaitForEndOfFrame();
			
			// Archivamos los puntajes
			FillScores();
				
			// Invocamos el managar de torneos
			FillRanking();
			
			// Mostramos el HUD
			hudManager.End();
			
			break;
		}
	}
	
	// Sincronizacion entre rutina de juego y hud
	IEnumerator WaitForHUD()
	{
		// Esperamos al primer frame
		while(true)
		{
			// Esperamos que se termine de filer
			while(!commonHUD.filledReferences)
				yield return new WaitForEndOfFrame();
			
			// Mostramos hud de inicio
			commonHUD.DoShowAll(true);
			commonHUD.DoShowGlows(true, false);
			break;
		}
	}

	// Utilitarios de vario tipo
	void StartMusicLoop()
	{
		// musicSource is set only here, once the intro has ended.
		musicSource = audioManager.PlayAndLoopMusic(musicLoop, Camera.mainCamera.transform);
	}

}
