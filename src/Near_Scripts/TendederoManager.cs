/*
 * Runs one round of the clothesline minigame as a state machine: Start spawns each selected
 * character under its TendederoPlayer slot and gives each slot a human or CPU controller,
 * StartGame and Finish move the round from Preload to Initialization and from Running to Finish,
 * and Update waits on the HudManager before each next step. When the round ends it ranks players
 * by score, hands places and scores to either the TournamentManager or the Menu, and closes the
 * HUD a second later. Pausing is detected from Time.timeScale, and the state to return to is
 * remembered.
 */
using UnityEngine;

public class TendederoManager : MonoBehaviour
{
	//Variables privadas
	[HideInInspector]
	public State state = State.Preload;
	/// <summary>
	/// Per-slot place, score text and controller flag, indexed like the sorted players array and
	/// fixed at four entries.
	/// </summary>
	private int[] playersPlaces = new int[4];
	private string[] playersScores = new string[4];
	private bool[] playersData = new bool[]{true,true,true,true};

	[HideInInspector]
	public bool isRunning = false;

	/// <summary>
	/// Segundos que estuvo corriendo el temporizador.
	/// </summary>
	public float timeSinceGameStart = 0;
	public GameObject GUIManager;
	/// <summary>
	/// Administrador del HUD
	/// </summary>
	private HudManager hudManager;

	private TendederoPlayer[] players;
	private TendederoManager.State lastState;
	private TendederoAudioContainer audioContainer;
	private CommonRemoteControl playersCursors;
	public Transform chavo;
	public Transform quico;
	public Transform nono;
	public Transform popis;
	private TournamentManager tournamentManager;
	private Menu menuManager;
	public GameStateMaster stateMaster;
	private selectedPlayer[] masterPlayersData;
	private selectedPlayer[] currentPlayers;
	[HideInInspector]
	public TendederoLoadSoundBundles tendederoLSB;

	private void Start()
	{
		tendederoLSB = (TendederoLoadSoundBundles)FindObjectOfType(typeof(TendederoLoadSoundBundles));
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		menuManager = FindObjectOfType(typeof(Menu)) as Menu;
		players = FindObjectsOfType(typeof(TendederoPlayer)) as TendederoPlayer[];
		stateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		currentPlayers = stateMaster.getSelectedPlayers();
		// Sorting by playerNumber before the loop below makes players[i] line up with
		// selected-player slot i, which both the character spawn and the controller choice rely
		// on.
		Sort(players);
		masterPlayersData = stateMaster.getSelectedPlayers();

		for (int i = 0; i < masterPlayersData.Length; i++)
		{
			// A true entry later gets a TendederoHumanPlayer and a false one a TendederoCPUPlayer;
			// slots past the end of the selected list keep the default true.
			playersData [i] = masterPlayersData [i].npcPlayer;

			Transform auxTransform = null;

			switch (currentPlayers [i].characterNumber)
			{
				case Characters.Chavo:
				auxTransform = Instantiate(chavo, players[i].playerPointPosition.position, chavo.rotation) as Transform;
				auxTransform.parent = players [i].transform;
				break;
				
				case Characters.Quico:
				auxTransform = Instantiate(quico, players[i].playerPointPosition.position, quico.rotation) as Transform;
				auxTransform.parent = players [i].transform;
				break;
				
				case Characters.Nhonho:
				auxTransform = Instantiate(nono, players[i].playerPointPosition.position, nono.rotation) as Transform;
				auxTransform.parent = players [i].transform;
				break;
				
				case Characters.Popis:
				auxTransform = Instantiate(popis, players[i].playerPointPosition.position, popis.rotation) as Transform;
				auxTransform.parent = players [i].transform;
				break;
			}

		}
		for(int i = 0; i < players.Length; i++)
		{
			if(playersData[i])
				players[i].gameObject.AddComponent(typeof(TendederoHumanPlayer));
			else
				players[i].gameObject.AddComponent(typeof(TendederoCPUPlayer));
			
		}
		audioContainer = FindObjectOfType(typeof(TendederoAudioContainer)) as TendederoAudioContainer;
		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		playersCursors.DisableCursors();
		audioContainer.PlayMusic();
		state = State.Preload;
		//Obtengo el Administrador de HUD
		hudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
	}
	
	private void Update()
	{
		// A frozen time scale drops into Pause from whatever state is current; the check against
		// Pause keeps lastState from being overwritten with Pause itself.
		if(Time.timeScale == 0f && state != State.Pause)
		{
			Pause();
		}

		switch(state)
		{
			case State.Initialization:
				// The switch to Running waits until the HUD is idle again; timeSinceGameStart then
				// holds the Time.time of that moment.
				if(hudManager.GetState() == HUDState.Idle)
				{
					state = State.Running;
					Instantiate(this.GUIManager);
					timeSinceGameStart = Time.time;
				}
				break;
			
			case State.Running:
				break;
			
			case State.Pause:
				if(Time.timeScale == 1.0f)
				{
					UnPause();
				}
				break;
			
			case State.Finish:
				if(hudManager.GetState() == HUDState.Idle)
				{
					// Moving to Ending straight away makes this block run only once, even while
					// the delayed LaunchRanking call is pending.
					state = State.Ending;
					SortPlaces();
					for(int i = 0; i<players.Length;i++)
					{
						playersPlaces[i] = players[i].playerPosition;
						playersScores[i] = "" + players[i].score;
					}
					if(menuManager.GetGameMode())
					{
						tournamentManager.SetResult(playersScores);
						byte[] scoresBytes = new byte[4];
						for(byte iter = 0;iter<4;iter++)
						{
							tournamentManager.UpdatePlayerPosition((byte)playersPlaces[iter],iter);
							// Places are 1-based, so place 1 is stored as score byte 0.
							scoresBytes[iter] = (byte)(playersPlaces[iter] -1);
						}
						tournamentManager.UpdateScores(scoresBytes);
					}
					else
					{
						menuManager.SetResult(playersScores);
						for(byte iter = 0;iter<4;iter++)
						{
							menuManager.UpdatePlayerPosition((byte)playersPlaces[iter],iter);
						}
					}
					Invoke("LaunchRanking",1f);
				}
				break;
		}
	}
	
	private void LaunchRanking()
	{
		this.hudManager.End();
		this.tendederoLSB.KillBundle();

	}
	
	/// <summary>
	/// Indica al administrador que puede empezar el juego.
	/// </summary>
	public void StartGame()
	{
		state = State.Initialization;
		hudManager.Ready();
	}
	
	/// <summary>
	/// Remembers the interrupted state so UnPause can return to it once Time.timeScale is back at
	/// 1.
	/// </summary>
	private void Pause()
	{
		lastState = state;
		state = State.Pause;
	}
	
	private void UnPause()
	{
		state = lastState;
	}
	
	/// <summary>
	/// Finaliza el juego.
	/// </summary>
	public void Finish()
	{
		audioContainer.PlayMusicEnd();
		hudManager.Finish();
		state = State.Finish;
	}
	
	/// <summary>
	/// Ordena por position los players.
	/// </summary>
	/// <param name="targets">Objetivos antes de ordenar.</param>
	private void Sort(TendederoPlayer[] targets)
	{
		// Compares every pair and swaps when targets[i] is not greater, which leaves the array
		// ascending by playerNumber.
		TendederoPlayer aux;
		for(int i=0;i<players.Length;i++)
		{
			for(int j=0;j<players.Length;j++)
			{
				if(targets[i].playerNumber <= targets[j].playerNumber)
				{
					aux = targets[i];
					targets[i] = targets[j];
					targets[j] = aux;
				}
			}
		}
	}
	
	/// <summary>
	/// Asigna las posiciones a los jugadores del 1 al 4.
	/// </summary>
	private void SortPlaces()
	{
		// orders holds player indices that get bubble-sorted by descending score; places ends up
		// as a rank per player index.
		byte[] orders = {0,1,2,3};
		int[] places = {1,1,1,1};
		int place = 1;
		
		int min = 0;
		bool change = true;
		while(change)
		{
			change = false;
			for(byte i = 0; i < 3; i++)
			{
				if(players[orders[i]].score < players[orders[i+1]].score)
				{
					byte temp = orders[i];
					orders[i] = orders[i+1];
					orders[i+1] = temp;
					change = true;
				}
			}
		}
		min = players[orders[0]].score;
		// Tied scores share a place and the next lower score takes the next number. Example:
		// scores 5, 8, 8, 3 sort to indices 1, 2, 0, 3 and give places 2, 1, 1, 3 by index.
		for(byte i = 0; i < 4; i++)
		{
			if(players[orders[i]].score < min)
			{
				min = players[orders[i]].score;
				place++;
			}
			places[orders[i]] = place;
		}
		for(int i=0;i<players.Length;i++)
		{
			players[i].playerPosition = places[(byte)i];
			
		}
	}
	
	/// <summary>
	/// Estados de la máquina de estados.
	/// </summary>
	public enum State
	{
		Preload      = 100,
		Initialization       = 101,
		Running      = 102,
		Pause        = 103,
		Finish       = 104,
		Ending       = 105
	}
	
	
}
