/*
 * Runs one round of the card game: prepares the table cards, gives each player a human or CPU
 * controller, steps through the game states and the main card's show and hide cycle, and reports
 * final placings. Awake gathers the cards tagged Target and fills listOfCards with consecutive
 * face numbers from a random offset, which LinceCard.Start then draws from. Start adds the
 * controllers and calls StartGame; Update moves to Running once the HUD is idle, cycles the main
 * card, tracks pause through Time.timeScale and, after Finish, ranks the players and sends results
 * to the tournament or the menu. ShowNextCard and Finish are called from outside and feed into
 * this loop.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Lince/LinceManager")]
public class LinceManager : MonoBehaviour
{

    public LinceCard mainCard;
    public Texture2D[] deck;
    public int points = 1;
    [HideInInspector]
    public LinceCard[] cards;
    public GameObject GUIManager;
    [HideInInspector]
    public int[] listOfCards;
    [HideInInspector]
    public LincePlayer[] players;
    [HideInInspector]
    public float animationSpeed = 1.0f;
    [HideInInspector]
    public float timeToChangeACard = 20.0f;
    [HideInInspector]
    public float timeOfCardHided = 1.5f;
    [HideInInspector]
    public int cardOffset;
    [HideInInspector]
    public bool hided;
    GameObject[] cardsFound;
    private float initialTime = 0.5f;

    HudManager hudManager;
    [HideInInspector]
    public bool[] cardsSelected;
    LinceAudioContainer audioContainer;

    [HideInInspector]
    public LinceManager.State state;

    [HideInInspector]
    public LinceManager.CardState cardState;
  
    [HideInInspector]
    public float timeSinceGameStart;
    LinceManager.State lastState;

    CommonRemoteControl playersCursors;
    [HideInInspector]
    public float timeToSelectACard;
    float timeSleep;
    bool wasCardSelected;
    public CommonHUD commonHUD;

    int [] playersPlaces = new int [4];
    string [] playersScores = new string [4];

    /// <summary>
    /// Entries default to true and are overwritten only for the players returned by the state
    /// master.
    /// </summary>
    bool [] playersData = new bool [] {true,true,true,true};

    TournamentManager tournamentManager;
    Menu menuManager;
    public GameStateMaster stateMaster;
    selectedPlayer[] masterPlayersData;
    selectedPlayer[] currentPlayers;

    void Awake()
    {
        cardsFound = GameObject.FindGameObjectsWithTag("Target");
        cardsSelected = new bool[cardsFound.Length];
        cards = new LinceCard[cardsFound.Length];
        players = (LincePlayer[])FindObjectsOfType(typeof(LincePlayer));
        // The offset is 0 to 15, so with 12 cards the faces are offset to offset + 11; for example
        // offset 5 gives 5 to 16, and each face is used as an index into deck.
        cardOffset = Random.Range(0, 16);
        listOfCards = new int[cardsFound.Length];
        for (int i = 0; i < cardsFound.Length; i++)
        {
            listOfCards[i] = i + cardOffset;
            cardsSelected[i] = false;
            cards[i] = cardsFound[i].GetComponent(typeof(LinceCard)) as LinceCard;
        }
        // Flags the main card so its own Start skips drawing a table face.
        mainCard.mainCard = true;
    }
    
    void Start()
    {
        tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
        menuManager = FindObjectOfType(typeof(Menu)) as Menu;

        // Players are fetched again and sorted by playerNumber so that index i lines up with slot
        // i in the state master data.
        players = (LincePlayer[])FindObjectsOfType(typeof(LincePlayer));
        stateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
        currentPlayers = stateMaster.getSelectedPlayers();
        Sort(players);
        masterPlayersData = stateMaster.getSelectedPlayers();

        for (int i = 0; i < masterPlayersData.Length; i++) {
            playersData[i] = masterPlayersData[i].npcPlayer;
        }

        for (int i = 0; i < players.Length; i++)
        {
            // A true entry, taken from npcPlayer, adds the human controller; a false one adds the
            // CPU controller.
            if (playersData[i])
            {
                players[i].gameObject.AddComponent(typeof(LinceHumanPlayer));
                // The remote's pointer is switched on only outside the editor.
                if (!Application.isEditor)
                    WiiInput.EnableDPD((uint)i);
            } else {
                players[i].gameObject.AddComponent(typeof(LinceCPUPlayer));
            }
        }
        

        playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
        
        hudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
        audioContainer = FindObjectOfType(typeof(LinceAudioContainer)) as LinceAudioContainer;

        // Reads four entries from getSelectedPlayers, one per cursor slot.
        for (byte i = 0; i < 4; i++){
            playersCursors.humanPlayer[i] = currentPlayers[i].npcPlayer;
        }
        playersCursors.DisableCursors();
        hided = false;
        cardState = CardState.Starting;
        timeSleep = Time.time;
        StartGame();
    }

    public enum State
    {
        Preload = 0x64,
        Initialization = 0x65,
        Running = 0x66,
        Pause = 0x67,
        Finish = 0x68,
        Ending = 0x69
    }

    public enum CardState
    {
        Starting = 0x64,
        Showed = 0x65,
        Hided = 0x66,
        Waiting = 0x67
    }

    public void StartGame()
    {
        state = State.Initialization;
        hudManager.Ready();
    }
        
    void Update()
    {
        switch (state)
        {
            case LinceManager.State.Initialization:
                // Stays in Initialization until the HUD manager reports Idle; timeSinceGameStart
                // set here is the clock base that LinceGUIManager counts from.
                if(hudManager.GetState() == HUDState.Idle)
                {
                    state = State.Running;
                    Instantiate(GUIManager);
                    timeSinceGameStart = Time.time;
                    playersCursors.EnableCursors();		
					playersCursors.ResetCursors();
                    audioContainer.PlayMusic();
                }
                break;

            case LinceManager.State.Running:
                // A time scale of 0 counts as a pause; the Pause case resumes only when it is
                // exactly 1.
                if (Time.timeScale == 0)
                {
                        Pause();
                }
                switch (cardState)
                {
                    // After initialTime (0.5 s) the main card takes a random face from listOfCards
                    // and is launched, and hided becomes true; Waiting has no case, so the cycle
                    // holds until ShowNextCard.
                    case LinceManager.CardState.Starting:
                        if (Time.time - timeSleep > initialTime)
                        {
                            mainCard.SelectNextCard(listOfCards[Random.Range(0, listOfCards.Length)]);
                            mainCard.animation.Play("CardLaunched");
                            mainCard.animation["CardLaunched"].speed = animationSpeed;
                            audioContainer.PlayCardShowedSound(transform);
                            hided = true;
                            cardState = CardState.Waiting;
                            timeSleep = Time.time;
                        }
                        break;
                    case LinceManager.CardState.Hided:
                        // Runs only after a pick: once timeToChangeACard seconds (20 by default)
                        // have passed since it, the main card hides and every player is marked
                        // running again.
                        if ((Time.time - timeSleep > timeToChangeACard) && wasCardSelected)
                        {
                            mainCard.animation.Play("CardHided");
                    		mainCard.animation["CardHided"].speed = animationSpeed;
                    		audioContainer.PlayCardHideSound(transform);
                    		hided = false;
                            for (byte i = 0; i < players.Length; i++)
                            {
                                players[i].isPlayerRunning = true;
                            }
                            cardState = CardState.Showed;
                            wasCardSelected = false;
                            timeSleep = Time.time;
                        }
                        break;
                    case LinceManager.CardState.Showed:
                        // After timeOfCardHided (1.5 s) it returns to Starting, which waits
                        // initialTime again, so about 2 s pass between the hide and the next
                        // launch.
                        if ((Time.time - timeSleep) > timeOfCardHided)
                        {
                            cardState = CardState.Starting;
                            timeSleep = Time.time;
                        }
                        break;
                }
                break;

            case LinceManager.State.Pause:
                if (Time.timeScale == 1)
                {
                    UnPause();
                }
                break;

            case LinceManager.State.Finish:
                // Results are worked out only once the HUD manager is idle again after
                // hudManager.Finish.
                if(hudManager.GetState() == HUDState.Idle)
                {
                    state = LinceManager.State.Ending;
                    playersCursors.humanPlayer[0] = true;
                    SortPlaces();
                    
                    for (int i = 0; i < players.Length; i++){
                        playersPlaces[i] = players[i].playerRankingPosition;
                        playersScores[i] = ""+players[i].playerScore;
                    }   
                    
                    if(menuManager.GetGameMode()){
                        tournamentManager.SetResult(playersScores);
                        byte [] c = new byte [4];
                        for(byte i = 0; i < 4; i++){
                            tournamentManager.UpdatePlayerPosition((byte)playersPlaces[i], i);
                            // c holds zero-based places, one below each ranking position.
                            c[i] = (byte)(playersPlaces[i]-1);
                        }							
                        tournamentManager.UpdateScores(c);
                    }else{ 
                        menuManager.SetResult(playersScores);
                        for(byte i = 0; i < 4; i++){
                            menuManager.UpdatePlayerPosition((byte)playersPlaces[i], i);
                        }
                    }
                    
                    // The ranking screen is opened one second later through LaunchRanking.
                    Invoke("LaunchRanking", 1);
                }	
                break;
        }
    }
    
    void LaunchRanking()
    {
    	hudManager.End();
    }
    
    /// <summary>
    /// Does not check the state; wasCardSelected set here is what lets the Hided case proceed.
    /// </summary>
    public void ShowNextCard()
    {
        cardState = CardState.Hided;
        wasCardSelected = true;
        timeSleep = Time.time;
    }

    /// <summary>
    /// The current state is saved so UnPause can restore it.
    /// </summary>
    void Pause()
    {
        lastState = state;
        state = LinceManager.State.Pause;
    }


    void UnPause()
    {
        // Cursors are re-enabled and reset after the restore.
        state = lastState;
        playersCursors.EnableCursors();
        playersCursors.ResetCursors();
    }

    /// <summary>
    /// Same exchange sort as in LinceGUIManager: ascending by playerNumber, e.g. [3,1,2] ends as
    /// [1,2,3].
    /// </summary>
    void Sort(LincePlayer[] targets)
    {
        LincePlayer temp;

        for (int i = 0; i < players.Length; i++)
        {
            for (int j = 0; j < players.Length; j++)
            {
                if (targets[i].playerNumber < targets[j].playerNumber)
                {
                    temp = targets[i];
                    targets[i] = targets[j];
                    targets[j] = temp;
                }
            }
        }
    }



    /// <summary>
    /// Bubble-sorts the four player indices by descending score, then gives dense ranks with ties
    /// sharing a place; scores 5, 8, 8, 3 for players 0 to 3 sort to order 1, 2, 0, 3 and give
    /// places 2, 1, 1, 3.
    /// </summary>
    void SortPlaces()
    {
    
    	byte[] A = {0,1,2,3};//numbers to number to sort (All players)
    	int[] places = {1,1,1,1};//only places
    	int position = 1;//helper for places
    	int score = 0;//tmp score
    	bool asd=true;//for bubble sort

    	while(asd){
    		asd=false;//goes false here
    		for (byte i = 0; i <3; i++)
        	{
            	if(players[A[i]].playerScore < players[A[i+1]].playerScore){//if score of this player is lower than next player
                	byte tmpp = A[i];//we change their players
                	A[i] = A[i+1];
                	A[i+1] = tmpp;
                	asd=true;//we set asd true to know that it goes to change one by one
            	}
        	}       	
    	}

    	score = players[A[0]].playerScore;

    	for(byte i = 0; i < 4; i++){//to know the place of each player
    		if(players[A[i]].playerScore < score){//if this is not the score we change it
    			score=players[A[i]].playerScore;//tmp to this player score
    			position++;//we add a position
    		}
    		places[A[i]] = position;//position to each player
    	}


    	for (int i = 0 ; i < players.Length ; i++){
    		players[i].playerRankingPosition = places[i];
    	}
    }
    
    /// <summary>
    /// Also used by LinceGUIManager when the clock runs out; Update handles the Finish state once
    /// the HUD manager becomes idle.
    /// </summary>
    public void Finish()
    {
        hudManager.Finish();
        playersCursors.DisableCursors();
        state = LinceManager.State.Finish;
    }
    
}
