/*
 * Runs one rope-jumping round. On start it orders the scene's player slots by playerNumber, spawns
 * each selected character model under its slot and gives each slot a human or CPU controller.
 * Update then steps a state machine from Introduction through Initialization and Running to Finish
 * and Ending, and switches to Pause whenever Time.timeScale is 0. SaltaLaCuerdaPlayer lowers
 * numberOfPlayers as players fall. Once one or fewer remain, Finish ranks players by playerScore
 * in a coroutine. When the HUD is idle, the places go to the tournament or menu manager before the
 * ranking screen is launched.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/SaltaLaCuerda/SaltaLaCuerdaManager")]
public class SaltaLaCuerdaManager : MonoBehaviour {
	
	public enum State{
		Preload = 100,
		Initialization = 101,
		Running = 102,
		Pause = 103,
		Finish = 104, 
		Ending = 105,
		Introduction = 106
	}
	
	[HideInInspector]
	public float timeSinceGameStart;
	[HideInInspector]
	public int numberOfPlayers;
	
	/// <summary>
	/// Place per player index, where 1 is best, filled by DoAssignPlaces.
	/// </summary>
	private int[] playersPlaces = new int[4];
	private string[] playersScores = new string[4];
	/// <summary>
	/// True gives a slot a human controller; slots beyond the selected players list keep the
	/// default true.
	/// </summary>
	private bool[] playersData = new bool[] {true, true, true, true};
	
	public GameObject GUIManager;
	private SaltaLaCuerdaPlayer[] players;
	private HudManager hudManager;
	
	private State lastState;
	[HideInInspector]
	public State state = State.Preload;
	private SaltaLaCuerdaAudioContainer audioContainer;
	
	public Transform chavo;
	public Transform quico;
	public Transform nono;
	public Transform popis;
	private TournamentManager	tournamentManager;
	private Menu	menuManager;
	private CommonRemoteControl	playersCursors;
	private FaceChanger faceChanger;
	private GameStateMaster	stateMaster;
	private selectedPlayer[] masterPlayersData;
	private selectedPlayer[] currentPlayers;
	
	[HideInInspector]
	public bool falling;
	[HideInInspector]
	public SaltaLaCuerdaLoadSoundBundles saltaLaCuerdaLoadSoundBundles;
	/// <summary>
	/// Holds the Finish state until DoAssignPlaces has filled playersPlaces.
	/// </summary>
	private bool placesReady=false;
	public CommonHUD	commonHUD;
	
	// Use this for initialization
	void Start () {
		audioContainer = FindObjectOfType( typeof( SaltaLaCuerdaAudioContainer ) ) as SaltaLaCuerdaAudioContainer;
		saltaLaCuerdaLoadSoundBundles = FindObjectOfType( typeof( SaltaLaCuerdaLoadSoundBundles ) ) as SaltaLaCuerdaLoadSoundBundles;
		tournamentManager = FindObjectOfType( typeof( TournamentManager ) ) as TournamentManager;
		menuManager = FindObjectOfType( typeof( Menu ) ) as Menu;
		players = FindObjectsOfType( typeof( SaltaLaCuerdaPlayer ) ) as SaltaLaCuerdaPlayer[];
		stateMaster = FindObjectOfType( typeof( GameStateMaster ) ) as GameStateMaster;
		faceChanger = FindObjectOfType( typeof( FaceChanger ) ) as FaceChanger;
		
		currentPlayers=stateMaster.getSelectedPlayers();
		// FindObjectsOfType gives no set order, so sorting makes players[p] line up with the p-th
		// selected entry used below.
		Sort(players);
		/////////
		// Adjust players properties on Game Scene Start
		/////////
		masterPlayersData = stateMaster.getSelectedPlayers();
		
		for (int p=0; p<masterPlayersData.Length; p++){
			
			playersData[p]=masterPlayersData[p].npcPlayer;
			switch (currentPlayers[p].characterNumber){
			case Characters.Chavo:
				// The clone is parented to the slot so it moves with it; SaltaLaCuerdaPlayer finds
				// its Animation among the slot's children.
				Transform chavoClone=Instantiate(chavo, players[p].transform.position, chavo.rotation) as Transform;
				players[p].character = SaltaLaCuerdaPlayer.Characters.Chavo;
				chavoClone.parent=players[p].transform;
				break;
			case Characters.Quico:
				Transform quicoClone=Instantiate(quico, players[p].transform.position, quico.rotation) as Transform;
				players[p].character = SaltaLaCuerdaPlayer.Characters.Quico;
				quicoClone.parent=players[p].transform;
				break;
			case Characters.Nhonho:
				Transform nhonhoClone=Instantiate(nono, players[p].transform.position, nono.rotation) as Transform;
				players[p].character = SaltaLaCuerdaPlayer.Characters.Nhonho;
				nhonhoClone.parent=players[p].transform;
				break;
			case Characters.Popis:
				Transform popisClone=Instantiate(popis, players[p].transform.position, popis.rotation) as Transform;
				players[p].character = SaltaLaCuerdaPlayer.Characters.Popis;
				popisClone.parent=players[p].transform;
				break;
			}
        }
		
		// Add HumanPlayerControllers and CPU
		for (int a=0;a<players.Length;a++) {
			if (playersData[a]) {
      			players[a].gameObject.AddComponent(typeof(SaltaLaCuerdaHumanPlayer));
			} else {
				players[a].gameObject.AddComponent(typeof(SaltaLaCuerdaCPUPlayer));
			}
		}
		
		playersCursors = FindObjectOfType( typeof( CommonRemoteControl ) ) as CommonRemoteControl;
		playersCursors.DisableCursors();
		
		faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Nono, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Popis, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Quico, Expressions.Sonrisa);
		
		// Stays in Introduction until StartGame is called.
		state = State.Introduction;
		
		hudManager = FindObjectOfType( typeof( HudManager ) ) as HudManager;
		// Counts every slot; each fall decrements it, and Running ends at 1 or fewer.
		numberOfPlayers = players.Length;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Because the switch below runs in the same frame, the Pause case is already checked right
		// after Pause saves lastState.
		if (Time.timeScale==0 && state!=State.Pause) {
			Pause();
		}
		
		switch (state) {
		case State.Initialization:
			// Waits for the HUD sequence started by hudManager.Ready() in StartGame.
			if(hudManager.GetState() == HUDState.Idle) {
				timeSinceGameStart = Time.time;
				// Replaces the prefab reference with the spawned instance, which Finish later
				// queries to hide the clock.
				GUIManager=Instantiate(GUIManager) as GameObject;
				audioContainer.PlayMusic();
				state = State.Running;
				// From here on, players touching the rope can fall.
				falling = true;
			}
			break;
		case State.Running:
			if (numberOfPlayers <= 1) {
				// Finish moves the state on, so it runs only once per round.
				Finish();
			}
			break;
		case State.Pause:
			if (Time.timeScale==1) {
				UnPause();
			}
			break;
		case State.Finish:
			if (hudManager.GetState() == HUDState.Idle && placesReady) {
				state = State.Ending;
				if (menuManager.GetGameMode()){
					tournamentManager.SetResult(playersScores);
					byte[] playerScores=new byte[4];
					for(byte player=0; player< 4; player++){
						// Places run from 1 upward and the tournament score is place minus one, so
						// place 1 becomes 0.
						tournamentManager.UpdatePlayerPosition((byte)playersPlaces[player], player);
						playerScores[player]=(byte)(playersPlaces[player]-1);
				   	}
				
					tournamentManager.UpdateScores(playerScores);
				
				} else {
					menuManager.SetResult(playersScores);
					for (byte player=0; player<4; player++){
						menuManager.UpdatePlayerPosition((byte)playersPlaces[player], player);
					}
				}
				// The state is already Ending, so this block and the delayed LaunchRanking run
				// once.
				Invoke("LaunchRanking",1);
			}
			break;
		}
		
	}
	
	/// <summary>
	/// Bubble-sorts the indices by ascending playerScore and gives equal scores the same place,
	/// with the next distinct score one place lower. For example, scores 0, 2, 4, 4 give places 1,
	/// 2, 3, 3.
	/// </summary>
	private IEnumerator DoAssignPlaces() {
		int[] order = new int[] {0, 1, 2, 3};
		bool swapped = true;
		while (swapped) {
			swapped = false;
			for (int j=0;j<3;j++) {
				if (players[order[j]].playerScore > players[order[j+1]].playerScore) {
					int temp = order[j];
					order[j] = order[j+1];
					order[j+1] = temp;
					swapped = true;
				}
			}
		}
		
		int place = 1;
		int referer = players[order[0]].playerScore;
		for (int j=0;j<4;j++) {
			
			if (players[order[j]].playerScore != referer) {
				place++;
				referer = players[order[j]].playerScore;
			}
			playersPlaces[order[j]]=place;
			playersScores[j]="";
		}
		// placesReady only turns true a frame after Finish, so the Finish case cannot use
		// half-filled places.
		yield return new WaitForEndOfFrame();
		placesReady=true;
	}
	
	
	
	
	/// <summary>
	/// Called from outside to leave Introduction; Update then waits for the HUD to go idle.
	/// </summary>
	public void StartGame() {
		state = State.Initialization;
		hudManager.Ready();
	}
	
	private void LaunchRanking () {
		faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Nono, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Popis, Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Quico, Expressions.Sonrisa);
		hudManager.End();
		saltaLaCuerdaLoadSoundBundles.KillBundle();
	}
	
	private void Pause () {
		lastState = state;
		state = State.Pause;
	}
	
	private void UnPause () {
		state = lastState;
	}
	
	public void Finish () {
		for (int a=0;a<players.Length;a++) {
			// Every slot is flagged, but only a player still standing can fall afterwards, and it
			// then takes the winner branch in DoFalling.
			players[a].winner = true;
		}
		hudManager.Finish();
		state = State.Finish;
		StartCoroutine(DoAssignPlaces());
		(GUIManager.GetComponent( typeof( SaltaLaCuerdaGUIManager ) ) as SaltaLaCuerdaGUIManager).HideClock();
	}
	
	/// <summary>
	/// Compares each slot with every slot and swaps when the outer one has the smaller number,
	/// which leaves the array ascending. For example, 3,1,2 becomes 1,3,2 at index 1 and 1,2,3 at
	/// index 2.
	/// </summary>
	private void Sort (SaltaLaCuerdaPlayer[] targets) {
		SaltaLaCuerdaPlayer temp;
		for (int index=0;index<players.Length;index++) {
			for(int inner=0;inner<players.Length;inner++) {
				if (targets[index].playerNumber < targets[inner].playerNumber) {
					temp = targets[index];
					targets[index] = targets[inner];
					targets[inner] = temp;
				}
			}
		}
	}
	
}
