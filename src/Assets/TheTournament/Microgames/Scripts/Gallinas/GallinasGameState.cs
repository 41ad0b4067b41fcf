using UnityEngine;
using System.Collections;

public class GallinasGameState : MonoBehaviour 
{	//Current game state
	public GallinasState gameState;
    //Players gameobject
    public GameObject[] players = new GameObject[4];
    //All chickens
    [HideInInspector]
    public GallinasChicken[] chickens = new GallinasChicken[11];
    //Obstacles
    public GameObject[] obstacles = new GameObject[16];
    //Wait time to get references
    float waitTime = 0.1f;
    //CPU or Human player data
    bool[] playersData = new bool[4] { true, true, true, true };
    //Players numbers to join with the eggs array index
    int[] playerNumbers = new int[4] { 0, 1, 2, 3 };
    //All the effects sounds
        //Background music
        public AudioClip[] gameMusic;
        //Hang egg sfx
        public AudioClip[] sfxHang;
        //Throw chicken sfx
        public AudioClip[] sfxThrow;
        //Ambient
        public AudioClip ambient;
        //Chicken flying
        public AudioClip sndPushed;
        //Reward sound
        public AudioClip sndReward;
        //Commit pushing the other player
        public AudioClip[] sndPush;
        //Steal chicken
        public AudioClip[] sndSteal;
    //hudManager
    public HudManager hudManager;
    //Remote control of players
    public CommonRemoteControl playersCursors;
    //hud timer & score
    public CommonHUD commonHUD;
    //All the eggs
    public GameObject[] eggs;
    //Thermometer, temperature indicator
    public CommonThermometerController[] meterController;
    //Stores all the players data
    private GameStateMaster stateMaster;
    //Master data array    
    [HideInInspector]
    public selectedPlayer[] masterPlayersData;
    //To know if all the references has been obtained
    bool filledHUD;
    //Flag to know if someone has win
    bool someoneWin;
    //Index winning, hud thermometers
    public int indexWinning;
    //To know if the result its ready to return and the state master its ready to go
    bool placesReady;
    //Tournament manager
    TournamentManager tournamentManager;
    //Menu manager
    Menu menuManager;
    //Sound manager
    public AudioManager sndManager;
    //Background sound
    AudioSource loopMusic;
    AudioSource ambientSource;
    //Face changer
    public FaceChanger faceChanger;
	//All players places
	int[] playersPlaces = new int[4];
	//Players scores
	string[] playersScores = new string[4];
	//Animated touching textures for face changer
	public Texture[] animationTextures = new Texture[3];
    //Fade effect at the start
    public GameObject fadeIn;
    //Camera manager to wait to finish the initial zoom out
    GallinasCameraManager cameraManager;
	
	void Start () 
	{	//Get references
		//Game state master
		stateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		//Menu manager
		menuManager = FindObjectOfType(typeof(Menu)) as Menu;
		//Tournament Manager
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		//Camara manager
		cameraManager = FindObjectOfType(typeof(GallinasCameraManager)) as GallinasCameraManager;
		//Chickens
		chickens = FindObjectsOfType(typeof(GallinasChicken)) as GallinasChicken[];
        
        //Get cpu players
        if(stateMaster)
        {
            //Get state master players data
            masterPlayersData = stateMaster.getSelectedPlayers();
            //Assign cpu / human players
            for (int count = 0; count < masterPlayersData.Length; count++)
            {
                // Only the first masterPlayersData.Length entries are overwritten. The rest keep
                // true, and there must be no more than 4.
                playersData[count] = masterPlayersData[count].npcPlayer;
            }
        }

        //Assign human / cpu on each gameobject player
        for(int count = 0; count < 4; count++)
        {
            // A true entry gets a human controller. Both kinds are added disabled and turned on in
            // the Intro case.
            if(playersData[count])//Human player c# scripts its activate after its state call initial dialog
            {
                GallinasHumanPlayer humanPlayer  = players[count].AddComponent(typeof(GallinasHumanPlayer)) as GallinasHumanPlayer;
                humanPlayer.enabled = false;
            }
            else//CPU player c# scripts its activate after its state call initial dialog
            {
                GallinasCPUPlayer cpuPlayer = players[count].AddComponent(typeof(GallinasCPUPlayer)) as GallinasCPUPlayer;
                cpuPlayer.enabled = false;
            }

            //Asign player numbers to each player
            (players[count].GetComponent(typeof(GallinasPlayer)) as GallinasPlayer).playerNumber = playerNumbers[count];
            (players[count].GetComponent(typeof(GallinasPlayer)) as GallinasPlayer).myEgg = eggs[playerNumbers[count]];
        }
		
        commonHUD = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
        
        //Coroutine only to know if all the references have been obtained
        StartCoroutine(DoWaitForHUDReferences());

        playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		
		if(playersCursors)
		{
			playersCursors.DisableCursors();
		} 

      	ambientSource = sndManager.PlayAndLoopMusic(ambient , Camera.main.transform); 
	}


    //Coroutine only just to check of all references are ready
    IEnumerator DoWaitForHUDReferences()
    {
        yield return new WaitForSeconds(waitTime);

        //If its filled, everything its ready
        if (commonHUD.filledReferences)
        {
            filledHUD = true;
        }
        else//If not, wait and try again
        {
            // This polls every 0.1 s until the HUD has its references. It never stops if they
            // never arrive.
            StartCoroutine(DoWaitForHUDReferences());
        }
    }

    

    //Function to check the temeprature every x seconds
    IEnumerator DoWaitForWinner()
    {	
		yield return new WaitForSeconds(waitTime);

        //Get the thermometer bar value = egg temperture
        //and check if some of eggs arrive to the max temperature		
		float highest = 0;
		int highestIndex = 0;
		for (int count = 0; count < 4; count++)
        {
            GallinasEgg egg = eggs[count].GetComponent(typeof(GallinasEgg)) as GallinasEgg;
			
			meterController[count].DoUpdateLevel(egg.curTemperature);

			// A win is the first poll where any egg reaches its own maxTemperature. Several eggs
			// can reach it on the same poll.
			if (egg.curTemperature >= egg.maxTemperature)
            {
				someoneWin = true;
			}

			if (highest < egg.curTemperature)
			{
				highest = egg.curTemperature;
				// indexWinning is 1-based and stays 0 while every egg is at 0. Because the test is
				// strict, a tie keeps the lower egg index.
				highestIndex = (count + 1);
			}
        }

		indexWinning = highestIndex;
		
        //If someone doesnt have win yet, iterates to check again
        if (!someoneWin)
        {
            // This keeps polling every 0.1 s, which also refreshes the thermometers until someone
            // wins.
            StartCoroutine(DoWaitForWinner());
        }
        else//If someone win, stop all eggs
        {
            //Check each egg and stop them
            for (int count = 0; count < eggs.Length; count++)
            {
                GallinasEgg currentEgg = eggs[count].GetComponent(typeof(GallinasEgg)) as GallinasEgg;
                // Clearing inGame ends both temperature coroutine chains of every egg.
                currentEgg.inGame = false;
            }
        }
    }

    //Coroutine to wait till the hud transition its ended
    IEnumerator WaitAndCallEnd()
    {	
		// The 1.5 s delay lets the HUD transition end before End() is called and the ambient sound
		// stops.
		yield return new WaitForSeconds(1.5f);

        hudManager.End();
        
        //Stop ambient
        ambientSource.Stop();
    }

    //Called once the intro music has ended to loop the background music
    void DoCallLoopMusic()
    {
        loopMusic = sndManager.PlayAndLoopMusic(gameMusic[1], Camera.main.camera.transform);  
    }

    //Coroutine to assign places
	IEnumerator DoAssignPlaces()
	{
		bool sortArray = true;
		// This holds player indices sorted by egg temperature, highest first. Strict < means equal
		// eggs keep their original order.
		int[] tmpPlayers = new int[4] {0,1,2,3};;
		//Check if the players array is sortered
		while(sortArray)
		{
			sortArray = false;
			//Bubble order
			for (int count = 0; count < 3; count++)
	        {
				GallinasEgg eggB = eggs[tmpPlayers[count]].GetComponent(typeof(GallinasEgg)) as GallinasEgg;
				GallinasEgg eggN = eggs[tmpPlayers[count + 1]].GetComponent(typeof(GallinasEgg)) as GallinasEgg;

				//If before its less than next
                if (eggB.curTemperature < eggN.curTemperature)
				{
					int tmp = tmpPlayers[count];
					tmpPlayers[count] = tmpPlayers[count + 1];
					tmpPlayers[count + 1] = tmp;

					sortArray = true;
				}
	        }
		}

		//Set positions
		int placedCount = 1;
		float curTemperature = (eggs[tmpPlayers[0]].GetComponent(typeof(GallinasEgg)) as GallinasEgg).curTemperature;
		// Places compare floored temperatures. For example, 100, 87.6, 87.2 and 40 give places 1,
		// 2, 2 and 3, with no gap after a tie.
		curTemperature = Mathf.Floor(curTemperature);
		//Set places and update player positions
		for(int count = 0; count < 4; count++)
		{	
			//If two posotions must be the same, check if its not the case
			//if it not return another position for the next player
			if(Mathf.Floor((eggs[tmpPlayers[count]].GetComponent(typeof(GallinasEgg)) as GallinasEgg).curTemperature) != curTemperature)
			{
				placedCount++;
				curTemperature = (eggs[tmpPlayers[count]].GetComponent(typeof(GallinasEgg)) as GallinasEgg).curTemperature;
				curTemperature = Mathf.Floor(curTemperature);
			}

			commonHUD.DoUpdateScore(tmpPlayers[count], placedCount);
			playersPlaces[tmpPlayers[count]] = placedCount;
			// The score is the floored temperature as text, for example 87.6 becomes "87".
			playersScores[tmpPlayers[count]] = Mathf.Floor(curTemperature).ToString();
		}
		
		commonHUD.DoShowScore(true);
		
		yield return new WaitForEndOfFrame();
		
		// placesReady is set after the frame ends, so the Stop case reads a finished playersPlaces
		// and playersScores.
		placesReady = true;
	}

    //Change state call from others scripts
    public void SetGameState(int newState)
    {
        // The number must match a GallinasState value; no range check is done.
        gameState = (GallinasState)newState;
    }



	/// <summary>
	/// Nothing runs until the camera zoom-out ends or while the game is paused. Each gameState++
	/// relies on the next GallinasState value being the next case below.
	/// </summary>
	void Update () 
	{	
		//Update current state
		if(cameraManager.zoomOutFinished && Time.timeScale > 0)
		switch(gameState)
		{
            case GallinasState.Preload:
                for (byte count = 0; count < 4; count++)
				{
					faceChanger.ChangeExpressionTo((ChavoCharacters)masterPlayersData[count].characterNumber, Expressions.Sonrisa);
				}
				//Dialogs
                hudManager.Ready();
                gameState++;
                break;
            case GallinasState.Intro:
                if (hudManager.GetState() == HUDState.Idle)
                {
                    //Enable the input controller
                    for (int count = 0; count < 4; count++)
                    {
                        if (playersData[count])
                        {
                            (players[count].GetComponent(typeof(GallinasHumanPlayer)) as GallinasHumanPlayer).enabled = true;
                        }
                        else
                        {
                            (players[count].GetComponent(typeof(GallinasCPUPlayer)) as GallinasCPUPlayer).enabled = true;
                        }
                    }

                    //Check temperature each 0.1f
                    StartCoroutine(DoWaitForWinner());

                    //Calculate additions on the eggs and update temperatures
                    for (int count = 0; count < eggs.Length; count++)
                    {
                        GallinasEgg currentEgg = eggs[count].GetComponent(typeof(GallinasEgg)) as GallinasEgg;
                        currentEgg.inGame = true;

                        // These start only once because gameState moves past Intro in the same
                        // frame.
                        StartCoroutine(currentEgg.DoCalculateAdditionPerSecond());
                        StartCoroutine(currentEgg.DoUpdateTemperatures());
                    }

                    //If we got all references we can show the HUD
                    if(filledHUD)
                    {
                        // The HUD is shown only if filledHUD was already true on the frame Intro
                        // ended.
                        commonHUD.DoShowAll(true);//Show all
                        commonHUD.DoShowScore(false);//Hide position placed
                        commonHUD.DoShowClock(false);//Hide clock
                    }   

                    gameState++;
                    
					sndManager.Play(gameMusic[0], Camera.main.camera.transform, 0.8f);
					// The looping track starts only after the intro clip has played for its full
					// length.
					Invoke("DoCallLoopMusic", gameMusic[0].length);
                }
                break;
            case GallinasState.GamePlay:
                //If someone wins
                if(someoneWin)
                {
                    // gameState changes before the coroutine starts, so DoAssignPlaces runs only
                    // once.
                    gameState++;

                    //Assign places to each player/egg
                    StartCoroutine(DoAssignPlaces());
                }
                break;
            case GallinasState.Finish:
                //Stop animations & players
                for(int count = 0; count < 4; count++)
                {
                    (players[count].GetComponent(typeof(GallinasPlayer)) as GallinasPlayer).Stop();  
                    
                    if (playersData[count])
                    {
                        (players[count].GetComponent(typeof(GallinasHumanPlayer)) as GallinasHumanPlayer).enabled = false;
                    }
                    else
                    {
                       (players[count].GetComponent(typeof(GallinasCPUPlayer)) as GallinasCPUPlayer).Stop();
                       (players[count].GetComponent(typeof(GallinasCPUPlayer)) as GallinasCPUPlayer).enabled = false;
                    }

                    MoveController componentMoveController = players[count].GetComponent(typeof(MoveController)) as MoveController;
					componentMoveController.enableMoveController = false;
                    componentMoveController.currentMovementType = MovementType.Idle;
					(players[count].GetComponentInChildren(typeof(Animation)) as Animation).Play(componentMoveController.idleSequence);
                    
                }
                
				// This destroys the looping AudioSource component, so the background track cannot
				// be resumed.
				Destroy(loopMusic);
				
                hudManager.Finish();
                gameState++;
                break;
            case GallinasState.Stop:
				//Wait for the places
                if(hudManager.GetState() == HUDState.Idle && placesReady)
                {                    
                    //Set winning anims on faces
					byte count;
                    for(count = 0; count < 4; count++)
                    {
						faceChanger.ChangeExpressionTo((ChavoCharacters)masterPlayersData[count].characterNumber, Expressions.Sonrisa);
                    }

                    //Stop animations
                    int pos = 0;
                    for (pos = 0; pos < 4; pos++)
                    {
                        MoveController componentMoveController = players[pos].GetComponent(typeof(MoveController)) as MoveController;
                        if (componentMoveController.enableMoveController)
                        {
                            componentMoveController.currentMovementType = MovementType.Idle;
                        }
                    }

					if (menuManager.GetGameMode())
					{
						tournamentManager.SetResult(playersScores);
						byte[] usedPositions = new byte[4];
						for (count = 0; count < 4; count++)
						{
							// This passes the 1-based place first and the player index second.
							tournamentManager.UpdatePlayerPosition((byte)playersPlaces[count], count);
							
							//Array to set the positions
							usedPositions[count] = (byte)(playersPlaces[count] - 1);
						}	
					
						tournamentManager.UpdateScores(usedPositions);
					}
					else
					{
						menuManager.SetResult(playersScores);
						
						//Update ranking results to indices manager
		        		for (count = 0; count < 4; count++)
						{
							menuManager.UpdatePlayerPosition((byte)playersPlaces[count], count);
						}
					}

                    //Disable cursor from mini game, not from the tutorial
                    playersCursors.DisableCursors();

                    //Move the hud off screen with transition
                    commonHUD.transform.position = new Vector3(100, 0, 0);

                    //Waint to dispose
                    StartCoroutine(WaitAndCallEnd());

                    gameState++;
                }
                break;
            case GallinasState.End:
                break;
        }
		
	}
		
	//Get the nearest egg to a request gameobject
	public GameObject GetNearestEgg(Transform playerRequest)
	{
		// Distances are measured on the XZ plane, so height is ignored.
		Vector2 myPosition = new Vector2(playerRequest.position.x, playerRequest.position.z);
        int myEggNumber = 0;
		for(int count = 0; count < eggs.Length; count ++)
		{
			Vector2 eggPosition = new Vector2(eggs[count].transform.position.x, eggs[count].transform.position.z);
            Vector2 myEggPosition = new Vector2(eggs[myEggNumber].transform.position.x, eggs[myEggNumber].transform.position.z);

            // The player's own egg is included. On equal distance the lower index is kept, and an
            // empty eggs array throws at the return.
            if (Vector2.Distance(myPosition, eggPosition) < Vector2.Distance(myPosition, myEggPosition))
            {
                myEggNumber = count;
            }
		}

        return eggs[myEggNumber];
	}
}
