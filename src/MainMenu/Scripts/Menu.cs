/*
 * Keeps menu progress (player count, last state, last game, mode) in static fields that outlive
 * scene changes, and watches every remote for HOME. Pressing HOME freezes Time.timeScale and opens
 * the system Home menu. After a short real-time delay it restores the previous time scale. While
 * certain messages are on screen, or a stored PlayerPrefs flag is set, HOME is refused and a
 * denial icon is drawn for one second instead.
 */
using UnityEngine;

public class Menu: MonoBehaviour
{
	/// <summary>
	/// The static fields are shared by every Menu instance and survive scene loads; Start resets
	/// them only when it has to create the remote-control object.
	/// </summary>
	private static byte playersNumber; //number of players 

	private static MenuState lastState; //last state

	private static byte lastGame; //last game selected

	private static bool tournamentMode;

	private CommonRemoteControl cursor;

	private string lastGameName;

    private bool isPaused;

    private bool on;
    private float timeSleep;
    private float timeWait = 0.4f;

    private GameStateMaster gameStateManager;

    // Player to instantiate.
    public GameObject playersInput;

    [HideInInspector]
    public byte amountOfGamesNeededForReset = 10;

    [HideInInspector]
    public byte minGamesNeededForResetInSkipToTitleScreenProcess = 4;


    private byte[] playersPosition = new byte[4];

	private string[] lastResults;
	public byte gamesPlayed;

	private MessageContainer messageContainer;

	//Deny Home Menu
	public Texture2D deniedHomeTexture;
	private bool[] turnOffDPD = new bool[4] { true, true, true, true }; // por defecto todos los players


	private bool showDeniedHomeTexture;
    
    private float xPos = 0.85f
        , yPos = 0.2f, homeW = 0.09f //percentage
        , homeH = 0.12f //percentage
        , homeHW = 0.16f; //percentage


	// Use this for initialization
	void Start()
    {
        amountOfGamesNeededForReset = 10;
        minGamesNeededForResetInSkipToTitleScreenProcess = 4;

		// Keeps this component alive across level loads so the HOME handling and stored data
		// persist.
		DontDestroyOnLoad(this);
		//Get the cursor
		GameObject cursorObject=GameObject.Find("CommonRemoteControl");

		messageContainer = FindObjectOfType(typeof(MessageContainer)) as MessageContainer;
		
		// With no existing CommonRemoteControl, this is taken as a fresh start: the input object
		// is created and the statics are reset to one player, game 0, Intro.
		if(cursorObject==null)
		{
			cursorObject=Instantiate(playersInput, Vector3.zero, Quaternion.identity) as GameObject;
            cursorObject.name = "CommonRemoteControl";
			playersNumber=1;
			lastGame=0;
			lastState=MenuState.Intro;
		}
		
		cursor=(CommonRemoteControl)cursorObject.GetComponent(typeof(CommonRemoteControl));

    }

	// Update is called once per frame
	void Update () {
        // Uses real time because Time.timeScale is 0 here. After 0.4 s, time resumes only if the
        // game was not already paused before HOME was pressed.
        if (on && Time.realtimeSinceStartup - timeSleep > timeWait)
        {
            if (!isPaused)
            {
                Time.timeScale = 1;
            }

            on = false;
            return;
        }
       

        // Checks remotes 0 to 3. The first HOME press that is handled returns, so later remotes
        // are not checked that frame.
        for (uint wiiPlayernum = 0; wiiPlayernum < 4; wiiPlayernum++)
        {
            if (WiiInput.GetControllerState(wiiPlayernum).GetButtonDown(WiiRemote.BUTTON_HOME))
            {
                //No lanzar si esta en alguno de los siguientes mensajes
				if (
					messageContainer.curMessage != ChavoMessageType.DataCorrupted
					&& messageContainer.curMessage != ChavoMessageType.SavingData
					&& messageContainer.curMessage != ChavoMessageType.Corrupt
					&& messageContainer.curMessage != ChavoMessageType.Unknown
					&& messageContainer.curMessage != ChavoMessageType.Busy_AllocFailed
						&& PlayerPrefs.GetInt("BlockHome") != 187
					)
				{
					showDeniedHomeTexture = false;

					isPaused = false;
					// Remembers whether gameplay was already frozen, so Update does not unpause it
					// later.
					if (Time.timeScale == 0)
						isPaused = true;

					on = true;
					Time.timeScale = 0;
					timeSleep = Time.realtimeSinceStartup;
					WiiHomeMenu.Show();

					// Pointer (DPD) re-enabling only runs outside the editor. Player 0 gets it
					// when the game is paused, and all four players get it on the character
					// selection screen.
					if (!Application.isEditor)
					{
						gameStateManager = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;

						//If game paused, enable DPD for the first player
						if (gameStateManager.paused)
						{
							WiiInput.EnableDPD(0);
						}


						//If in character selection, enable DPD for all players

						if (Application.loadedLevelName == "TitleScreen")
						{
							SelectionScreenManager sManager = FindObjectOfType(typeof(SelectionScreenManager)) as SelectionScreenManager;
							if (sManager && sManager.currentScreen == MenuState.CharacterSelection)
							{
								for (uint playerNumber = 0; playerNumber < 4; playerNumber++)
								{
									WiiInput.EnableDPD(playerNumber);
								}
							}
						}

						if (messageContainer.curMessage == ChavoMessageType.UnsupportedExtension)
						{
							Time.timeScale = 0;
						}
					}
					return;
				}
				else
				{
					// HOME is refused. The icon is hidden again by the Invoke one second later.
					showDeniedHomeTexture = true;

					Invoke("HideDeniedHomeButton", 1f);
				}
			}
        }
    }

    void HideDeniedHomeButton()
    {
        showDeniedHomeTexture = false;
    }

    void OnGUI()
    {
        if (showDeniedHomeTexture && deniedHomeTexture != null)
        {
            // The icon height is homeH on standard aspect screens and homeHW otherwise. On 640x480
            // standard it is drawn at (544, 96) with size 57.6 x 57.6.
            float h = WiiConsoleSettings.aspectRatio == WiiConsoleSettings.AspectRatio.Standard ? homeH : homeHW;
            GUI.DrawTexture(new Rect(xPos * Screen.width, yPos * Screen.height, homeW * Screen.width, h * Screen.height), deniedHomeTexture);
        }
    }

	// Get/Set player number
	public byte getPlayerNumber()
	{
		return playersNumber;
	}
	public void setPlayerNumber(byte number)
	{
		playersNumber=number;
	}
	// Get/Set Last State
	public MenuState GetLastState()
	{
		return lastState;
	}
	public void SetLastState(MenuState currentState)
	{
		lastState=currentState;
	}
	// Get/Set Last Game Selected
	public int GetLastGame()
	{
		return lastGame;
	}

	public string GetLastGameName()
	{
		return lastGameName;
	}

	public void SetLastGame(byte currentGame)
	{
		lastGame=currentGame;
	}

	public void SetLastGameName(string currentGame)
	{
		lastGameName=currentGame;
	}
	// Get/Set Game Mode (Single or Multi)
	public bool GetGameMode()
	{
		return tournamentMode;
	}
	public void SetGameMode(bool newMode)
	{
		tournamentMode=newMode;
	}
	// Get/Set Players Position
	public void UpdatePlayerPosition(byte newPosition, byte player){
		// player indexes the four-slot array, so only 0 to 3 are valid.
		playersPosition[player]=newPosition;
	}
	public byte[] GetPlayersPosition()
	{
		// Returns the array itself, so callers' changes alter the stored positions.
		return playersPosition;
	}

	//Get/Set Results of the last Game
	public void SetResult(string[] newResult)
	{
		lastResults=newResult;
	}

	public string[] GetLastResult()
	{
		return lastResults;
	}
}
