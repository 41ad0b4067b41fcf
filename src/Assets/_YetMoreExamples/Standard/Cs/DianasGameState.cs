/*
 * Runs one round as a state machine advanced in Update. State 0 readies the HUD and starts the
 * music, and state 1 enables the four players once the HUD is idle. State 2 ends play when the
 * timer runs out, and state 3 reports results once the HUD is idle and places are ready. Start
 * must have found every manager first, since each state calls them directly. DoAssignPlaces ranks
 * playersScripts by score and fills playersPlaces and playersScores, which state 3 passes on.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasGameState")]
public class DianasGameState : MonoBehaviour {

	public GameObject[] players;
	
	private HudManager HUDManager;
	private TimerManager Timer;
	private DianasMusicFX Music;
	
	[HideInInspector]
	public CommonRemoteControl playersCursors;
	private CommonRemoteTexturesController textureController;
	
	//New HUD
	public CommonHUD commonHUD;
	
	/// <summary>
	/// Values 0–3 select the step run in Update; each step increments it once, and from 4 on
	/// nothing runs.
	/// </summary>
	[HideInInspector]
	public int state;
	
	private GameStateMaster masterState;
	
	public DianasFakeTarget[] fakeTargets;
	
	public AudioClip woodSnd;
	public AudioClip hitSound;
	public AudioClip powerUpSnd;
	public AudioClip spkWeapons;
	
	[HideInInspector]
	public AudioManager sndManager;
	
	public DianasPlayer[] playersScripts;
	
	private Menu menuManager;
	private TournamentManager tournamentManager;

	/// <summary>
	/// Set only at the end of DoAssignPlaces; state 3 waits for it so results are not sent before
	/// places exist.
	/// </summary>
	private bool placesReady = false;
	
	/// <summary>
	/// Indexed by player slot 0–3: playersPlaces holds places starting at 1, and playersScores
	/// holds the floored score as text.
	/// </summary>
	private int[] playersPlaces = new int[4];
	private string[] playersScores = new string[4];
	
	void Start() {
		
		HUDManager 			= GameObject.Find("HUDManager").GetComponent(typeof(HudManager)) as HudManager;
		Timer 				= GameObject.Find("HUDManager").GetComponent(typeof(TimerManager)) as TimerManager;
		Music				= GameObject.Find("MusicFX").GetComponent(typeof(DianasMusicFX)) as DianasMusicFX;
		menuManager 		= FindObjectOfType(typeof(Menu)) as Menu;
		tournamentManager 	= FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		playersCursors 		= FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		textureController 	= FindObjectOfType(typeof(CommonRemoteTexturesController)) as CommonRemoteTexturesController;
		sndManager			= FindObjectOfType(typeof(AudioManager)) as AudioManager;
		masterState			= GameObject.Find( "GameStateMaster" ).GetComponent( typeof(GameStateMaster) ) as GameStateMaster;
		
		commonHUD = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
		
		playersCursors.DisableCursors();
	}
    
   	/// <summary>
   	/// Waits one frame at a time until the HUD is idle, then plays the intro for the length
   	/// StartMusic returns before switching to looping music.
   	/// </summary>
   	IEnumerator WaitForHudManager() {
		while (HUDManager.GetState() != HUDState.Idle) {
            yield return new WaitForEndOfFrame();
        }
        float lapse = Music.StartMusic();
        yield return new WaitForSeconds(lapse);
		
		Music.LoopMusic();
	} 
    
	void Update () {
	
		switch (state) {
            //case 0: wait for HUDManager
            case 0:
                HUDManager.Ready();
                StartCoroutine(WaitForHudManager());   
                // Advancing right after starting the coroutine keeps state 0 from running again
                // and starting it twice.
                state++;
                break;
            //case 1: init game	
            case 1:
                int i = 0;
                if (HUDManager.GetState() == HUDState.Idle) {
                	//Activation players scripts
            		state++;
                	for( ; i < 4; i++ ){
                		DianasPlayer player = players[i].GetComponent(typeof(DianasPlayer)) as DianasPlayer;
                		player.enabled = true;			
                		
                		selectedPlayer[] selectPlayers = masterState.getSelectedPlayers();			

            			// A true npcPlayer attaches DianasHumanPlayer and, outside the editor,
            			// calls WiiInput.EnableDPD for that remote index; a false one attaches
            			// DianasCPUPlayer.
            			if(selectPlayers[i].npcPlayer){
            				players[i].AddComponent(typeof(DianasHumanPlayer));
            				if(!Application.isEditor)
            					WiiInput.EnableDPD((uint)i);
            			}else{
            				players[i].AddComponent(typeof(DianasCPUPlayer));			
            			}
                	}
                	//New HUD
                	Timer.startTimer();
                	playersCursors.EnableCursors();
                	
                	for (int j = 0; j < 4; j++) {
                		textureController.ChangeWeaponCursor(j, 0);
                	}
                	
                	commonHUD.DoShowAll(true);
                	commonHUD.DoShowClock(true);
		            commonHUD.DoShowGlows(true, false);
                }
                break;
			//case 2: timeout - finish
            case 2:
            	//New HUD
            		if(Timer.getRemainingTime() <= 0) {
            			// Places are computed in a coroutine that ends about two seconds later;
            			// meanwhile state 3 waits on placesReady.
            			StartCoroutine(DoAssignPlaces());
                		state++;
          				playersCursors.DisableCursors();
                		HUDManager.Finish();
            	
						//Deactivation players scripts          		
                		for( i = 0; i < 4; i++){
            				DianasPlayer thisPlayer = players[i].GetComponent(typeof(DianasPlayer)) as DianasPlayer;
            				thisPlayer.enabled = false;       		
                			
                			selectedPlayer[] selectedPlays = masterState.getSelectedPlayers();
                			
            				// Turns off whichever control component state 1 added; a CPU cursor is
            				// first moved to (0, 0).
            				if(selectedPlays[i].npcPlayer){
            					(players[i].GetComponent(typeof(DianasHumanPlayer)) as DianasHumanPlayer).enabled = false;
            				}else{
            					(players[i].GetComponent(typeof(DianasCPUPlayer)) as DianasCPUPlayer).GameFinished();
            					(players[i].GetComponent(typeof(DianasCPUPlayer)) as DianasCPUPlayer).enabled = false;
            				}
            			}
            			Music.StopMusic();
            		}
                break;
            //case 3: wait hudManager
            case 3:
           		if(HUDManager.GetState() == HUDState.Idle && placesReady){
                	
                	// When GetGameMode is true, results go to the tournament, which also gets
                	// zero-based places (place 1 becomes 0); otherwise the menu gets the scores
                	// and places.
                	if(menuManager.GetGameMode()){
                		tournamentManager.SetResult(playersScores);
                		byte[] dinResults = new byte[4];
                		for(byte k = 0; k < 4; k++){
							tournamentManager.UpdatePlayerPosition((byte)playersPlaces[k], k);
							dinResults[k] = (byte)(playersPlaces[k] - 1);
						}
						
						tournamentManager.UpdateScores(dinResults);
                	}else{
                		menuManager.SetResult(playersScores);
                		for(byte k1 = 0; k1 < 4; k1++){
							menuManager.UpdatePlayerPosition((byte)playersPlaces[k1], k1);
						}
                	}
                	
                	StartCoroutine(WaitAndCallEnd());
                	
					commonHUD.transform.position = new Vector3(100, 0, 0);
					textureController.ResetWeaponsTextures();
               		// Moves to 4, where the default case leaves the machine idle.
               		state++;
                }
                break;
            default:
            	break;
       }
	}
		
	IEnumerator WaitAndCallEnd() {
		yield return new WaitForSeconds(2.0f);
		HUDManager.End();
	}
	
	/// <summary>
	/// After two seconds, sorts slot indices by score from highest to lowest. Tied scores then
	/// share a place without skipping numbers: scores 50, 50, 30, 10 give places 1, 1, 2, 3.
	/// </summary>
	IEnumerator DoAssignPlaces() {
		yield return new WaitForSeconds(2.0f);
		
		bool change = true;
		int i;
		 
		int[] newpos = new int[] { 0, 1, 2, 3 };
		
		// Swaps neighbours until a full pass changes nothing, leaving newpos in descending score
		// order.
		while(change){
			change = false;
			for(i = 0; i < 3; i++){
				if(playersScripts[newpos[i]].playerScore < playersScripts[newpos[i+1]].playerScore){
					int tempID = newpos[i];
					newpos[i] = newpos[i+1];
					newpos[i+1] = tempID;
					
					change = true;	
				}
			}	
		}
		
		int currentPlace = 1;
		float currentScore = playersScripts[newpos[0]].playerScore;
		currentScore = Mathf.Floor(currentScore);

		for(i = 0; i < 4; i++){
			if(playersScripts[newpos[i]].playerScore != currentScore){
				currentPlace++;
				currentScore = playersScripts[newpos[i]].playerScore;
				currentScore = Mathf.Floor(currentScore);
			}
			playersPlaces[newpos[i]] = currentPlace;
			playersScores[newpos[i]] = Mathf.Floor(currentScore).ToString();
		}
		
		// placesReady is set at the end of the frame, after both arrays are filled.
		yield return new WaitForEndOfFrame();
		placesReady = true;
	}
	
}
