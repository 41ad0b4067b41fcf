/*
 * Runs one timed round: after the camera intro calls StartGame, it waits for the HUD's ready
 * sequence to go idle, then counts limitTime seconds while showing the clock and scores on
 * CommonHUD. Finish stops the music and waits for the HUD again, then ranks the players by score,
 * hands scores and places to the tournament or the menu, and opens the ranking a second later.
 * Start finds every WakamolePlayer, sorts them by number and gives each a controller component.
 */
using UnityEngine;

[AddComponentMenu("Scripts/WakaMole/WakamoleManager")]
public class WakamoleManager : MonoBehaviour{
	
	/// <summary>
	/// Values run 100 to 104 in the order the round goes through them.
	/// </summary>
	public enum State{
		Preload = 100,
		Initialization,
		Running,
		Finish,
		Ending
	}
	
	[HideInInspector]
	public State state = State.Preload;
	
	public CommonHUD commonHUD;
	public GameObject moleParticles;
	public Color[] playersColors;
	public float limitTime = 60f;
	
	[HideInInspector]
	public float timeSinceGameStart;
	
	private WakamolePlayer[] players;
	private HudManager hudManager;
	private WakamoleAudioContainer audioContainer;
	private CommonRemoteControl playersCursors;
	private TournamentManager tournamentManager;
	private Menu menuManager;
	private GameStateMaster stateMaster;
	private int[] playersPlaces = new int[4];
	private string[] playersScores = new string[4];
	
	void Start(){
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		menuManager = FindObjectOfType(typeof(Menu)) as Menu;
		stateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		hudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
		audioContainer = FindObjectOfType(typeof(WakamoleAudioContainer)) as WakamoleAudioContainer;
		if(!commonHUD)
			commonHUD = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
		
		players = FindObjectsOfType(typeof(WakamolePlayer)) as WakamolePlayer[];
		// After sorting, index i holds the player with the i-th lowest playerNumber, and the score
		// and place arrays follow that order.
		Sort(players);
		
		// humans steer with the remote, the others are driven by the CPU
		selectedPlayer[] currentPlayers = stateMaster.getSelectedPlayers();
		for(int i = 0; i < players.Length; i++){
			if(currentPlayers[i].npcPlayer)
				players[i].gameObject.AddComponent(typeof(WakamoleHumanPlayer));
			else
				players[i].gameObject.AddComponent(typeof(WakamoleCPUPlayer));
		}
		
		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		playersCursors.DisableCursors();
		
		state = State.Preload;
	}
	
	// called by WakamoleCameraController when the intro path ends
	public void StartGame(){
		state = State.Initialization;
		hudManager.Ready();
	}
	
	void Update(){
		switch(state){
			case State.Initialization:
				// Running starts only when the HUD's ready sequence is over, and the clock counts
				// from that moment.
				if(hudManager.GetState() == HUDState.Idle){
					state = State.Running;
					timeSinceGameStart = Time.time;
					audioContainer.PlayMusic();
					commonHUD.DoShowAll(true);
				}
				break;
			case State.Running:
				// Thirty seconds into a 60 second round gives 0.5; reaching 1 calls Finish, which
				// moves the state on, so it runs only once.
				commonHUD.clockPercent = (Time.time - timeSinceGameStart) / limitTime;
				for(int i = 0; i < players.Length; i++)
					commonHUD.DoUpdateScore(i, players[i].playerScore);
				
				if(commonHUD.clockPercent >= 1f)
					Finish();
				break;
			case State.Finish:
				if(hudManager.GetState() == HUDState.Idle){
					state = State.Ending;
					
					SortPlaces();
					for(int i = 0; i < players.Length; i++)
						playersScores[i] = "" + players[i].playerScore;
					
					if(menuManager.GetGameMode()){
						tournamentManager.SetResult(playersScores);
						byte[] positions = new byte[4];
						for(byte i = 0; i < 4; i++){
							tournamentManager.UpdatePlayerPosition((byte)playersPlaces[i], i);
							// Places are 1-based for UpdatePlayerPosition and 0-based in
							// positions.
							positions[i] = (byte)(playersPlaces[i] - 1);
						}
						tournamentManager.UpdateScores(positions);
					}else{
						menuManager.SetResult(playersScores);
						for(byte i = 0; i < 4; i++)
							menuManager.UpdatePlayerPosition((byte)playersPlaces[i], i);
					}
					
					Invoke("LaunchRanking", 1);
				}
				break;
		}
	}
	
	void LaunchRanking(){
		hudManager.End();
	}
	
	public void Finish(){
		audioContainer.StopMusic();
		hudManager.Finish();
		state = State.Finish;
	}
	
	void Sort(WakamolePlayer[] targets){
		for(int i = 0; i < targets.Length; i++){
			// Comparing every i with every j, and swapping when i's number is smaller, leaves the
			// array in ascending order.
			for(int j = 0; j < targets.Length; j++){
				if(targets[i].playerNumber < targets[j].playerNumber){
					WakamolePlayer temp = targets[i];
					targets[i] = targets[j];
					targets[j] = temp;
				}
			}
		}
	}
	
	// places by score, equal scores share a place and the next score takes the next one
	void SortPlaces(){
		// A place is one plus the number of distinct scores above this one: scores 10, 10, 5 give
		// places 1, 1, 2.
		for(int i = 0; i < players.Length; i++){
			int place = 1;
			for(int j = 0; j < players.Length; j++){
				bool counted = false;
				for(int k = 0; k < j; k++)
					if(players[k].playerScore == players[j].playerScore) counted = true;
				if(!counted && players[j].playerScore > players[i].playerScore)
					place++;
			}
			playersPlaces[i] = place;
		}
	}
}
