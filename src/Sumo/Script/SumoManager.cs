/*
 * Runs a sumo match. Start spawns the chosen character models under the SumoPlayer objects, sorted
 * by playerNumber, adds human or CPU controllers, sorts the fields by tableNumber and enables the
 * first one. Update then steps a state machine: Preload waits for StartGame, and Initialization
 * waits for the HUD to go idle before starting the ring. Running pauses when timeScale is 0,
 * shrinks the ring after timeRemining seconds and finishes once numberOfPlayers drops to 1 or
 * below. Finish waits for the HUD, ranks the players and reports their places to the tournament or
 * the menu.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Sumo/SumoManager")]
public class SumoManager : MonoBehaviour {
	
	[HideInInspector]
	public SumoField[]			fields;
	[HideInInspector]
	public float				currentTime;
	[HideInInspector]
	public int					currentLevel;
	[HideInInspector]
	public int					numberOfPlayers;
	[HideInInspector]
	public bool					nextRound;
	[HideInInspector]
	public float				timeSinceGameStart;	
	/// <summary>
	/// This is the next place to hand out. It starts at players.Length and is counted down by
	/// SumoPlayer.Lose through GetPlayerRanking and SetPlayerRanking.
	/// </summary>
	[HideInInspector]
	public int					ranking;
	
	public GameObject 			GUIManager;
	public Transform 			center;
	public Transform			edge;
	
	/// <summary>
	/// The values start at 100.
	/// </summary>
	public enum State {
		Preload	= 100,
		Initialization,
		Running,
		Pause,
		Finish,
		Ending
	}
	
	[HideInInspector]
	public State				state	= State.Preload;
	private SumoPlayer[]		players;
	
	private HudManager			hudManager;
	
	private UnityEngine.WiiRemote	remote;
	
	private int					levels;
	State						lastState;
	
	public GameObject			fadeOut;
	
	/// <summary>
	/// The number of seconds after StartRing before NextStep shrinks the ring.
	/// </summary>
	public float				timeRemining;
	
	
	
	
	private CommonRemoteControl				playersCursors;
	private FaceChanger						faceChanger;
	private SumoAudioContainer				audioContainer;
	
	public Transform 						chavo;
	public Transform 						quico;
	public Transform 						nono;
	public Transform 						popis;
	
	public Color[]							playersColors;
	
	private SkinnedMeshRenderer				mesh;
	
	/// <summary>
	/// Indexed by player slot after sorting by playerNumber. The fixed size of four assumes four
	/// players.
	/// </summary>
	private int[]							playersPlaces = new int[4];
	private string[]						playersScores = new string[4];
	
	private TournamentManager				tournamentManager;
	private Menu							menuManager;
	
	public GameStateMaster 					stateMaster;
	private selectedPlayer[]				masterPlayersData;
	/// <summary>
	/// A true entry adds SumoHumanPlayer and a false entry adds SumoCPUPlayer. Entries are
	/// overwritten from npcPlayer for each selected player, and unselected slots stay true.
	/// </summary>
	private bool[]							playersData = new bool[4] {true, true, true, true};
	private selectedPlayer[]				currentPlayers;
	
	void Awake()
	{
		fadeOut.active = false;
	}
	
	
	// Use this for initialization
	void Start() 
	{
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		audioContainer	= FindObjectOfType(typeof(SumoAudioContainer)) as SumoAudioContainer;
		
		menuManager		= FindObjectOfType(typeof(Menu)) as Menu;
		
		faceChanger		= FindObjectOfType(typeof(FaceChanger)) as FaceChanger;
		players 		= FindObjectsOfType(typeof(SumoPlayer)) as SumoPlayer[];
		
		stateMaster		= FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		
		currentPlayers	= stateMaster.getSelectedPlayers();
		
		// Sorting by playerNumber makes index i line up with selection slot i in the loop below.
		Sort(players);
		
		masterPlayersData	= stateMaster.getSelectedPlayers();
		
		// Both players and playersData must have at least as many entries as there are selected
		// players.
		for(int i = 0; i<masterPlayersData.Length; i++){
			
			playersData[i]	= masterPlayersData[i].npcPlayer;
			
			Transform newItem	= null;
			
			
			// Each model is parented to its SumoPlayer so it moves with it. SumoPlayer later finds
			// the model's Animation among its children.
			switch(currentPlayers[i].characterNumber){
			case Characters.Chavo:
				newItem	= Instantiate(chavo, players[i].transform.position, chavo.rotation )	as Transform;
				newItem.parent	= players[i].transform;
				break;
			case Characters.Quico:
				newItem	= Instantiate(quico, players[i].transform.position, quico.rotation )	as Transform;
				newItem.parent	= players[i].transform;
				break;
			case Characters.Nhonho:
				newItem	= Instantiate(nono, players[i].transform.position, nono.rotation )		as Transform;
				newItem.parent	= players[i].transform;
				break;
			case Characters.Popis:
				newItem	= Instantiate(popis, players[i].transform.position, popis.rotation )	as Transform;
				newItem.parent	= players[i].transform;
				break;
			default:
				break;
			}
			
			
		}
		
		
		
		for(int i=0; i<players.Length; i++){
			
			if(playersData[i]==true){
				players[i].gameObject.AddComponent(typeof(SumoHumanPlayer));
			}
			else{
				players[i].gameObject.AddComponent(typeof(SumoCPUPlayer));		
			}
		}
		
		
		
		
		playersCursors	= FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		
		playersCursors.DisableCursors();
		
		fields 			= FindObjectsOfType(typeof(SumoField)) as SumoField[];
		
		hudManager 		= FindObjectOfType(typeof(HudManager)) as HudManager;
		
		currentLevel	= 0;
		
		nextRound 		= true;
		
		// The levels count must be set before Sort(fields), which uses it as its loop bound.
		levels 			= fields.Length;
		
		numberOfPlayers = players.Length;
		
		for(int i=0; i<levels; i++){
			
			fields[i].manager = this;
		}
		
		faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Nono, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Popis, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Quico, Expressions.Sonrisa);
		
		
		// The match stays in Preload until StartGame is called.
		state 			= State.Preload;
		
		Sort(fields);
		
		ranking			= players.Length;
		
		// Here currentLevel is 0, and StartRing raises it to 1. From then on
		// fields[currentLevel-1] is the active field and fields[currentLevel] is the next one.
		fields[currentLevel].enable = true;
	}
	
	private bool				startDone;
	
	// Update is called once per frame
	void Update()
	{
		// Starts the music once, on the first frame.
		if(!startDone){
			startDone	= true;
			audioContainer.PlayMusic();
		}
		
		switch(state){
			
		case State.Preload:
			break;
		case State.Initialization:
			
			if(hudManager.GetState() == HUDState.Idle){
				timeSinceGameStart = Time.time;
				Instantiate(GUIManager);
				StartRing();
				state = State.Running;
			}
			break;
		case State.Running:
			
			if(Time.timeScale == 0){
				Pause();
			}
			// Example with three fields and timeRemining 20: twenty seconds after StartRing,
			// NextStep retires field 0 and enables field 1. It also clears nextRound, which stops
			// further steps until StartRing sets it again.
			if(Time.time - currentTime > timeRemining && nextRound == true && currentLevel != fields.Length){
				NextStep();
			}
			
			if(numberOfPlayers <= 1){
				Finish();
			}
			
			
			break;
			
		case State.Pause:
			
			if(Time.timeScale == 1){
				UnPause();
			}
			break;
			
		case State.Finish:
			if(hudManager.GetState() == HUDState.Idle){
				state = State.Ending;
				
				// After this call the players are back in playerNumber order and each playerScore
				// holds a place, so playersPlaces[i] is the place of slot i.
				SortPlaces(players);
				
				fadeOut.AddComponent("BoxCollider");
				
				for(int i = 0; i < players.Length; i++){
					playersPlaces[i] = players[i].playerScore;
					playersScores[i] = "";
				}
				
				
				if(menuManager.GetGameMode()) {
					tournamentManager.SetResult (playersScores);
					// The tournament receives zero-based places, so first place is sent as 0. Both
					// loops assume exactly four players.
					byte[] array = new byte[4];
					for(byte i = 0; i < 4; i++){
						tournamentManager.UpdatePlayerPosition((byte)playersPlaces[i],i);
						array[i] = (byte)(playersPlaces[i] - 1);
					}
					tournamentManager.UpdateScores(array);
				}
				else {
					menuManager.SetResult (playersScores);
					
					for(byte i = 0; i < 4; i++){
						menuManager.UpdatePlayerPosition((byte)playersPlaces[i],i);
						
					}
				}
				
				LaunchRanking();
			}
			break;
		}
	}
	
	void LaunchRanking()
	{
		hudManager.End();
	}
	
	
	
	public void StartGame()
	{
		state = State.Initialization;
		
		hudManager.Ready();
	}
	
	void Pause()
	{
		// The state is saved so that UnPause can restore it.
		lastState = state;
		state = State.Pause;
	}
	
	void UnPause()
	{
		state = lastState;
	}
	
	public void Finish()
	{
		audioContainer.StopMusic();
		
		hudManager.Finish();
		
		state = State.Finish;
		
	}
	
	/// <summary>
	/// First sorts the players by playerScore in ascending order. The second loop groups equal
	/// scores and gives each group the next place in turn. For example, sorted scores 1,1,3,4
	/// become places 1,1,2,3, and 1,2,3,4 stay as they are.
	/// </summary>
	void SortPlaces(SumoPlayer[] targets)
	{
		SumoPlayer temp;
		
		int[] places = new int[4] {1,2,3,4};
		
		bool[] flags = new bool[4];
		
		int count = 0;
		
		int current = 1;
		
		
		
		
		
		for(int i=0; i<players.Length; i++)
		{
			for(int j=0; j<players.Length; j++)
			{
				if(targets[i].playerScore < targets[j].playerScore)
				{
					temp			= targets[i];
					targets[i]		= targets[j];
					targets[j]		= temp;
				}
			}
		}
		
		for(int i=0; i<players.Length;){
			
			if(players[i].playerScore != current){
				count++;
			}
			
			int oldI = i;
			
			for(int j=i; j<players.Length; j++){
				
				// Equal scores sit next to each other after the sort, so oldI ends on the last
				// member of the group and the loop jumps past the whole group.
				if(players[j].playerScore == players[i].playerScore){
					
					flags[j] = true;
					oldI = j;
					
				}
			}
			
			for(int j = i; j < players.Length; j++){
				if(flags[j]){
					players[j].playerScore = places[count];
				}
			}
			
			
			current		= players[i].playerScore;
			
			i			= oldI;
			i++;
			
		}
		
		// Restores playerNumber order so that slot indices match the selection again.
		Sort (players);
	}
	
	/// <summary>
	/// An exchange sort that leaves the players in ascending playerNumber order. It takes its bound
	/// from players.Length, not from the length of targets.
	/// </summary>
	void Sort(SumoPlayer[]	targets)
	{
		for(int i=0; i<players.Length; i++)
		{
			for(int j=0; j<players.Length; j++)
			{
				if(targets[i].playerNumber < targets[j].playerNumber)
				{
					SumoPlayer		temp		= targets[i];
					targets[i]					= targets[j];
					targets[j]					= temp;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Gives the radius of the active ring as the difference between the distances from the world
	/// origin to center and to the first block of the active field. This equals the true radius
	/// when center sits at the origin. Once currentLevel reaches fields.Length, edge is used
	/// instead.
	/// </summary>
	public float GetRatio() 
	{
		if(currentLevel != fields.Length){
			Vector3 temp = center.transform.position;
			
			return Mathf.Abs(temp.magnitude - fields[currentLevel-1].blocks[0].transform.position.magnitude);
		}
		else{
			Vector3 temp = center.transform.position;
			return Mathf.Abs(temp.magnitude - edge.transform.position.magnitude);
		}
	}
	
	public float GetCurrentDistance(Vector3 player)
	{
		return Vector3.Distance(center.transform.position, player);
	}
	
	/// <summary>
	/// Update only calls this while currentLevel is below fields.Length, so the next field always
	/// exists.
	/// </summary>
	void NextStep()
	{
		fields[currentLevel-1].DestructBlock();
		
		fields[currentLevel-1].enable	= false;
		fields[currentLevel].enable = true;
		nextRound = false;
		
		for(byte i = 0; i < players.Length; i++){
			// Each player's danger distance shrinks by 2 to match the smaller ring.
			players[i].UpdateDangerZone();
		}
	}
	
	public void StartRing()
	{
		// This moves the active field index forward and restarts the shrink timer.
		currentLevel 	+= 1;
		nextRound 		= true;
		currentTime 	= Time.time;
	}
	
	public int GetPlayerRanking()
	{
		return ranking;
	}
	
	public void SetPlayerRanking(int nextValue)
	{
		ranking = nextValue;
	}
	
	/// <summary>
	/// The same exchange sort, here by tableNumber, bounded by levels.
	/// </summary>
	void Sort(SumoField[] targets)
	{
		for(int i=0; i<levels; i++)
		{
			for(int j=0; j<levels; j++)
			{
				if(targets[i].tableNumber < targets[j].tableNumber)
				{
					SumoField temp	= targets[i];
					targets[i]		= targets[j];
					targets[j]		= temp;
				}
			}
		}
	}
}
