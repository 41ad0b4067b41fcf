/*
 * Keeps one object alive across scene loads that watches the four controller slots every frame and
 * turns what it sees into MessageContainer.curMessage values and Time.timeScale changes. Update
 * handles power and reset requests, low battery, controller loss, unsupported extensions, the
 * pause toggle, and the delayed retry or exit-to-menu reloads. OnGUI draws the matching icons and
 * texts, and it is also where the retry and exit reloads are started, by pause-menu button
 * presses. OnLevelWasLoaded finds the HUD, fade and cursor objects again after each load, and only
 * later unlocks the disconnection freeze. Player choices live in selectedPlayerArray and go
 * through PlayerPrefs "P{i}..." keys around loads of the "Executor" scene.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Signature of PauseEventSubscribers; sendPauseEvent raises it with no arguments.
/// </summary>
public delegate void PausedMusicHandler();

public class GameStateMaster : MonoBehaviour {
	/// <summary>
	/// Four entries, one per player slot, built in Awake; setPlayer and the PlayerPrefs loops index
	/// it 0 to 3.
	/// </summary>
	private selectedPlayer[] selectedPlayerArray;
	[HideInInspector]
	public bool paused = false;
	public CommonRemoteControl playersCursors;
	/// <summary>
	/// Set per slot from pad info in Update and cleared once the slot has no device; OnGUI reads it
	/// to draw that slot's battery icon.
	/// </summary>
	public bool[] lowBattery = new bool[GameOptions.GAME_CODE_MAX_PLAYERS];
	[HideInInspector]
	public bool[] lowBatteryDoit = new bool[GameOptions.GAME_CODE_MAX_PLAYERS] { true, true, true, true };
	[HideInInspector]
	public float[] lastBatteryTimeOn = new float[GameOptions.GAME_CODE_MAX_PLAYERS];
	[HideInInspector]
	public float[] lastBatteryTimeOff = new float[GameOptions.GAME_CODE_MAX_PLAYERS];
	/// <summary>
	/// Seconds of deltaTime, added up on each OnGUI call, that the icon stays hidden; the flag is
	/// false during this phase, so lastBatteryTimeOn counts hidden time.
	/// </summary>
	public float lowBatteryTimeOn = 50f;
	/// <summary>
	/// Visible phase length. With the defaults the icon shows for about 10 accumulated seconds,
	/// then hides for about 50.
	/// </summary>
	public float lowBatteryTimeOff = 10f;
	private HudManager hudManager;
	private MessageContainer messageContainer;
	private GameOptions gameOptions;
	/// <summary>
	/// Records whether the player cursors were visible at pause time, so that unpausing turns them
	/// back on rather than disabling pointing on remote 0.
	/// </summary>
	private bool cursorsEnabled = false;
	/// <summary>
	/// Slots left out of play: any remote connected there is disconnected outside TitleScreen, and
	/// the slot is skipped when counting missing remotes.
	/// </summary>
	public bool[] nonInvitedPlayer = new bool[GameOptions.GAME_CODE_MAX_PLAYERS];
	/// <summary>
	/// Set for a slot whose device type is anything other than None, Core, Nunchuk or Unknown;
	/// OnGUI shows the unsupported texture while any entry is set.
	/// </summary>
	public bool[] isUnsupportedExtension = new bool[GameOptions.GAME_CODE_MAX_PLAYERS];
	/// <summary>
	/// Allocated in Awake with 8 MiB (8388608 = 8*1024*1024) and 3 MiB (3145728 = 3*1024*1024).
	/// </summary>
	public AssetBundleBuffer bigLanguageBuffer, smallLanguageBuffer;
	public GameObject currentGameState;
	/// <summary>
	/// False right after a pause toggle. Update counts cooldownCounter up to updatesForCooldown
	/// (30) and then sets it true again, so toggles are at least 30 unlocked updates apart.
	/// </summary>
	private bool cooldown = true;
	private short cooldownCounter = 0;
	private short updatesForCooldown = 30;
	/// <summary>
	/// Set from OnGUI together with initialTime. Update acts once realtimeSinceStartup is more than
	/// fadeTime (2 s) past initialTime; real time is used because the game is frozen while paused.
	/// </summary>
	private bool retryCountdownActivated = false;
	private bool exitToMenuCountdownActivated = false;
	private float initialTime = 0f;
	private float fadeTime = 2f;

	/// <summary>
	/// The result of CheckLevelName, refreshed every unlocked Update; it gates the
	/// missing-controller check.
	/// </summary>
	private bool checkingForDisconnections=false;

	/// <summary>
	/// Once set, Update returns right after the power and reset checks. Nothing in this class sets
	/// it back to false.
	/// </summary>
	private bool lockMySelf = false;

	[HideInInspector]
	public bool[] isDPDActive = new bool[GameOptions.GAME_CODE_MAX_PLAYERS];
	[HideInInspector]
	public bool[] wasDPDActive = new bool[GameOptions.GAME_CODE_MAX_PLAYERS];
	[HideInInspector]
	public bool[] isPlayer = new bool[GameOptions.GAME_CODE_MAX_PLAYERS] { true, true, true, true };

	public Texture[] batteryTextures = new Texture[GameOptions.GAME_CODE_MAX_PLAYERS];
	public Texture[] savingMessageTextures = new Texture[3];
	public Texture[] unsupportedTexture = new Texture[3];
	/// <summary>
	/// Screen fractions for the battery icons, one x per slot. For example, on a 640x480 screen
	/// slot 2 sits at x 320, y 177.6, size 121.6 by 124.8; widescreen uses batteryHW (0.35) for the
	/// height instead.
	/// </summary>
	private float[] xPos = { 0.1f, 0.3f, 0.5f, 0.7f };
	private float yPos = 0.37f;
	private float batteryW = 0.19f;
	private float batteryH = 0.26f;
	private float batteryHW = 0.35f;
	public bool is4x3 = false;

	/// <summary>
	/// Outside the editor, pad info is requested for every slot once every 100 unlocked updates;
	/// the loop below reads it only when IsPadInfoReady says it has arrived.
	/// </summary>
	private int curUpdatesElapsed = 0;
	private int updatesToRequestPadInfo = 100;

	/// <summary>
	/// Real time at which the disconnection message was raised; OnGUI waits more than
	/// timeNeededToDisplayMessageNonConnected (1 s) after it before drawing the text.
	/// </summary>
	private float messageDisplayedTimeNonConnected = 0f;
	private float timeNeededToDisplayMessageNonConnected = 1f;

	/// <summary>
	/// Makes sure only one of the power and reset coroutines is ever started; it is never cleared.
	/// </summary>
	private bool processingBehavior = false;

	[HideInInspector]
	public string levelToBeLoaded;

	/// <summary>
	/// False from the start of each level load until DoWaitForUsableFade finishes; while false, a
	/// controller loss does not freeze the game.
	/// </summary>
	private bool fadeUnLocked;
	private PauseFade messageFade;

	private SelectionScreenManager titleScreenScript;

	/// <summary>
	/// True while this class has raised the unsupported-extension message. It stops the message
	/// from being raised again and is required before the message can be cleared.
	/// </summary>
	private bool releaseCheckCalled = false;

	/// <summary>
	/// Full-screen backdrop drawn behind the missing-controller text.
	/// </summary>
	public Texture2D loadingTexture;

	/// <summary>
	/// Text used when gameOptions.dataGames.language is neither 0 nor 1.
	/// </summary>
	public string messageToDisplayMasterPortuguese = "A comunica????o com o Wii Remote  foi interrompida.";

	[HideInInspector]
	public short[] lvlData = { 45,	//Mapa
				0, // Times da cimeira
				0, 0, 0, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 };	// Percentage all #4i
	public event PausedMusicHandler PauseEventSubscribers;

	/// <summary>
	/// Casts the byte to Characters with no range check on either argument.
	/// </summary>
	public void setPlayer(byte playerNumber, byte characterNumber, bool npcPlayer)
	{
		selectedPlayerArray[playerNumber].characterNumber = (Characters)characterNumber;
		selectedPlayerArray[playerNumber].npcPlayer = npcPlayer;
	}

	public selectedPlayer[] getSelectedPlayers()
	{
		return selectedPlayerArray;
	}

	/// <summary>
	/// Builds four entries set to Characters.None and human, marks the object to persist across
	/// loads, and allocates both language buffers.
	/// </summary>
	void Awake()
	{
		selectedPlayerArray = new selectedPlayer[] { new selectedPlayer(Characters.None, false), new selectedPlayer(Characters.None, false), new selectedPlayer(Characters.None, false), new selectedPlayer(Characters.None, false) };

		DontDestroyOnLoad(gameObject);

		bigLanguageBuffer = new AssetBundleBuffer(8388608);
		smallLanguageBuffer = new AssetBundleBuffer(3145728);
	}

	/// <summary>
	/// Reads the keys that ResetApp and the exit path write. PlayerPrefs.GetInt returns 0 for a
	/// missing key, so an absent entry becomes the Characters value 0, a human player, and an
	/// invited slot.
	/// </summary>
	public void ModifySelectedPlayerArray()
	{
		for (int i = 0; i < 4; i++)
		{
			selectedPlayerArray[i].characterNumber = (Characters)PlayerPrefs.GetInt("P" + i + "Char");
			selectedPlayerArray[i].npcPlayer = PlayerPrefs.GetInt("P" + i + "Status") > 0;
			nonInvitedPlayer[i] = PlayerPrefs.GetInt("P" + i + "NonInvited") > 0;
		}
	}

	// Use this for initialization
	void Start()
	{
		// Update and OnGUI use messageContainer and gameOptions without null checks, so both
		// objects must exist in the scene where this object starts.
		cooldown = true;
		messageContainer = (MessageContainer)FindObjectOfType(typeof(MessageContainer));
		gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
	}

	/// <summary>
	/// Polls once per frame until curMessage is none of the five saving or error states, then shuts
	/// down once, so a shutdown never starts while one of those messages is showing.
	/// </summary>
	IEnumerator TurnOffBehavior()
	{
		bool processingPowerOff=false;
		while(!processingPowerOff)
		{
			if(messageContainer.curMessage!=ChavoMessageType.BeforeSavingData
				&& messageContainer.curMessage!=ChavoMessageType.SavingData
				&& messageContainer.curMessage!=ChavoMessageType.Corrupt
				&& messageContainer.curMessage!=ChavoMessageType.Unknown
				&& messageContainer.curMessage!=ChavoMessageType.Busy_AllocFailed)
			{
				processingPowerOff=true;
				WiiOS.ShutdownSystem();
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Same wait as TurnOffBehavior, but it restarts the system with WiiOS.resetCode.
	/// </summary>
	IEnumerator ResetBehavior()
	{
		bool processingReset=false;
		while(!processingReset)
		{
			if(messageContainer.curMessage!=ChavoMessageType.BeforeSavingData
				&& messageContainer.curMessage!=ChavoMessageType.SavingData
				&& messageContainer.curMessage!=ChavoMessageType.Corrupt
				&& messageContainer.curMessage!=ChavoMessageType.Unknown
				&& messageContainer.curMessage!=ChavoMessageType.Busy_AllocFailed)
			{
				processingReset=true;
				WiiOS.Restart(WiiOS.resetCode);
			}
			yield return 0;
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Power is checked first; if both buttons report in the same frame, processingBehavior has
		// already been set, so only the shutdown coroutine starts.
		if(WiiOS.powerButtonState && !processingBehavior)
		{
			lockMySelf=true;
			processingBehavior = true;
			StartCoroutine(TurnOffBehavior());
		}

		if(WiiOS.resetButtonState && !processingBehavior)
		{
			lockMySelf=true;
			processingBehavior = true;
			StartCoroutine(ResetBehavior());
		}

		// Stays locked after a power, reset or scene hand-off request, and also until GameOptions
		// has finished reading its data.
		if(lockMySelf || !gameOptions.readDataDone)
			return;

		if(!Application.isEditor)
		{
			curUpdatesElapsed++;

			if(curUpdatesElapsed>=updatesToRequestPadInfo)
			{
				curUpdatesElapsed=0;
				for(uint j=0;j<GameOptions.GAME_CODE_MAX_PLAYERS; j++)
				{
					WiiInput.RequestPadInfo(j);
				}
			}
		}

		checkingForDisconnections=CheckLevelName();

		// Counts the slots reported low this frame; the second test in the loop takes one off for
		// each flagged slot that has lost its device.
		int sumLowBattery=0;
		WiiRemote wiiRemote;
		for(uint i=0;i<GameOptions.GAME_CODE_MAX_PLAYERS;i++)
		{
			
			if(WiiInput.IsPadInfoReady(i))
			{
				wiiRemote=WiiInput.GetControllerState(i);
				
				if(wiiRemote.deviceType != WiiDevType.None)
				{
					WiiPadInfo wpinfo = WiiInput.GetPadInfo(i);
					isDPDActive[i]=wpinfo.dpd;
					isPlayer[i]=true;
					if(wpinfo.lowBattery)
					{
						lowBattery[i]=true;
						sumLowBattery++;

						// Low battery is raised only when no other message is up, so it never
						// replaces another message.
						if(messageContainer.curMessage==ChavoMessageType.None)
						{
							messageContainer.curMessage=ChavoMessageType.LowBattery;
						}
					}
					else
					{
						lowBattery[i]=false;
					}
				}
			}
			
			// Devemos usar esta segunda parte do teste porque se nao o jogador deixa de ser considerado depois de uma batery baixa.
			wiiRemote=WiiInput.GetControllerState(i);
			if (wiiRemote.deviceType == WiiDevType.None)
			{
				isPlayer[i]=false;
				if(lowBattery[i])
				{
					lowBattery[i]=false;
					sumLowBattery--;
				}
			}
		}

		// The low-battery message is cleared only when the count ends at exactly zero.
		if(sumLowBattery==0 && messageContainer.curMessage==ChavoMessageType.LowBattery)
		{
			messageContainer.curMessage=ChavoMessageType.None;
		}

		for(uint j=0;j<GameOptions.GAME_CODE_MAX_PLAYERS; j++)
		{
			// Disconnect remotes that are not invited
			if(nonInvitedPlayer[j])
			{
				WiiRemote wiiremote = WiiInput.GetControllerState(j);
				// On TitleScreen a non-invited remote may stay connected; in every other scene it
				// is disconnected on each update.
				if ( wiiremote.deviceType != WiiDevType.None && Application.loadedLevelName!="TitleScreen")
				{
					WiiInput.Disconnect(j);
				}
			}
			else
			{
				string levelName=Application.loadedLevelName;
				// The extension check is skipped in these scenes; OnGUI uses the same list before
				// drawing the unsupported texture.
				if(		levelName!="Starting"
					&& 	levelName!="Tournament_Video"
					&&	levelName!="FirstScene"
					&&	levelName!="Drasator"
					&&	levelName!="Slang"
				    &&  levelName!="Quadelio")
				{
					WiiRemote wiiremote = WiiInput.GetControllerState(j);
					// A device type other than None, Core, Nunchuk or Unknown counts as an
					// unsupported extension.
					if ( wiiremote.deviceType != WiiDevType.None && wiiremote.deviceType != WiiDevType.Core && wiiremote.deviceType != WiiDevType.Nunchuk && wiiremote.deviceType != WiiDevType.Unknown)
					{
						// Only the first slot found while no message is up raises the message;
						// BlockInput in auxMessage also keeps the missing-controller recovery from
						// running.
						if(!releaseCheckCalled && messageContainer.curMessage==ChavoMessageType.None)
						{
							isUnsupportedExtension[j]=true;
							releaseCheckCalled=true;
							messageContainer.auxMessage=ChavoMessageType.BlockInput;
							messageContainer.curMessage=ChavoMessageType.UnsupportedExtension;
						}

						if(messageContainer.curMessage==ChavoMessageType.UnsupportedExtension)
						{
							Time.timeScale=0f;
						}
					}
					else
					{
						// Clears the message only when every flag is false at the time of this
						// check. For example, if slot 2's extension is removed, its own check
						// still sees flag 2 set and only then clears it; an eligible later slot,
						// or the next frame, does the clearing.
						if(	releaseCheckCalled && messageContainer.curMessage==ChavoMessageType.UnsupportedExtension
							&& !isUnsupportedExtension[0]
						    && !isUnsupportedExtension[1]
						    && !isUnsupportedExtension[2]
						    && !isUnsupportedExtension[3])
						{
							// Restores the time scale, but keeps it at 0 if the game was paused
							// before.
							if(paused)
							{
								Time.timeScale=0f;
							}
							else
							{
								Time.timeScale=1f;
							}
							messageContainer.auxMessage=ChavoMessageType.None;
							messageContainer.curMessage=ChavoMessageType.None;

							releaseCheckCalled=false;
						}
						isUnsupportedExtension[j]=false;
					}
				}
			}
		}

		// Runs only where CheckLevelName allows it, and only when no other message is up, so other
		// messages are never replaced.
		if(checkingForDisconnections)
		{
			if(		messageContainer.curMessage==ChavoMessageType.None
			   ||	messageContainer.curMessage==ChavoMessageType.WiimoteNonConnected)
			{
				int totalWiimotes=0;

				// On the title and credits screens only remote 0 matters, and totalWiimotes is 1
				// when it is missing; elsewhere it counts the missing invited slots.
				if(Application.loadedLevelName=="TitleScreen" || Application.loadedLevelName=="Creditos")
				{
					WiiRemote wiiremote = WiiInput.GetControllerState(0);
					if ( wiiremote.deviceType == WiiDevType.None)
					{
						totalWiimotes=1;
					}
					else
					{
						totalWiimotes=0;
					}
				}
				else
				{
					for(uint i=0; i<GameOptions.GAME_CODE_MAX_PLAYERS; i++)
					{
						if(!nonInvitedPlayer[i])
						{
							WiiRemote wiiremote = WiiInput.GetControllerState(i);
							if ( wiiremote.deviceType == WiiDevType.None)
							{
								totalWiimotes+=1;
							}
						}
					}
				}
				// Until the post-load delay has passed, a missing controller neither freezes the
				// game nor clears the message.
				if (fadeUnLocked)
				{
					if (totalWiimotes!=0)
					{
						// First frame of a loss: note the time, show the fade, freeze the game,
						// and save and turn off pointing, but only if GetDimmingCount is 0. On
						// later frames the else branch just keeps the game frozen.
						if(messageContainer.curMessage!=ChavoMessageType.WiimoteNonConnected)
						{
							messageDisplayedTimeNonConnected=Time.realtimeSinceStartup;
						if(messageFade!=null)
						{
							messageFade.gameObject.active=true;
							messageFade.Reset();
						}

						if(!paused)
						{
							Time.timeScale=0f;
						}

						if(!Application.isEditor)
						{
							if(WiiVI.GetDimmingCount()==0)
							{
								for(uint i=0;i<GameOptions.GAME_CODE_MAX_PLAYERS;i++)
								{
									wasDPDActive[i]=isDPDActive[i];
									WiiInput.DisableDPD(i);
								}
							}
						}
						
						messageContainer.curMessage=ChavoMessageType.WiimoteNonConnected;
				    }
					else
					{
						Time.timeScale=0f;
					}
					}
					else if (totalWiimotes==0 && messageContainer.curMessage==ChavoMessageType.WiimoteNonConnected && messageContainer.auxMessage!=ChavoMessageType.BlockInput)
					{
						if(messageFade!=null)
						{
							messageFade.guiLayer.enabled=true;
							messageFade.gameObject.active=false;
						}

						if(!Application.isEditor)
						{
							for(uint i=0;i<GameOptions.GAME_CODE_MAX_PLAYERS;i++)
							{
								if(wasDPDActive[i])
								{
									wasDPDActive[i]=false;
									WiiInput.EnableDPD(i);
								}
							}
						}
						if(!paused)
						{
							Time.timeScale=1f;
						}
						messageContainer.curMessage=ChavoMessageType.None;
					}
				}
			}
		}

		WiiRemote wii = WiiInput.GetControllerState(0);

		// Retry: unpause, pause the audio, unload the current scene's assets and turn pointing
		// off, then reload the same level.
		if(retryCountdownActivated && Time.realtimeSinceStartup-initialTime>fadeTime)
		{
			retryCountdownActivated = false;
			paused = false;
			Time.timeScale = 1f;
			AudioListener.pause = true;
			DestroyScene();
			if(!Application.isEditor)
			{
				for(uint i=0;i<GameOptions.GAME_CODE_MAX_PLAYERS;i++)
				{
					WiiInput.DisableDPD(i);
				}
			}
			Application.LoadLevel(Application.loadedLevelName);
		}

		// Exit to the menu: the same teardown, then the Menu object chooses the next scene. If no
		// Menu object is found, no scene is loaded here.
		if(exitToMenuCountdownActivated && Time.realtimeSinceStartup-initialTime>fadeTime)
		{
			exitToMenuCountdownActivated = false;
			paused = false;
			Time.timeScale = 1f;
			AudioListener.pause = true;
			
			DestroyScene();
			if(!Application.isEditor)
			{
				for(uint i=0;i<GameOptions.GAME_CODE_MAX_PLAYERS;i++)
				{
					WiiInput.DisableDPD(i);
				}
			}
			Menu menuClass = FindObjectOfType(typeof(Menu)) as Menu;
			if (menuClass)
			{
				
				// Check for test state
				if (menuClass.GetGameMode())
				{
					// Test mode: hand off to "Executor" with InitialScene set to 1 and no saved
					// player selection.
					lockMySelf=true;
					PlayerPrefs.SetInt("InitialScene", 1);
					PlayerPrefs.SetInt("ControlFlag", 0);
					PlayerPrefs.SetInt("CharacterSelection", 0);

					iWillBeLoadingALevel();
					Application.LoadLevel("Executor");
				}
				else if (menuClass.gamesPlayed >= menuClass.amountOfGamesNeededForReset)
				{
					lockMySelf=true;
					PlayerPrefs.SetInt("InitialScene", 0);

					for (int i = 0; i < GameOptions.GAME_CODE_MAX_PLAYERS; i++)
					{
						PlayerPrefs.SetInt("P" + i + "Char", (int)(selectedPlayerArray[i].characterNumber));
						PlayerPrefs.SetInt("P" + i + "Status", !selectedPlayerArray[i].npcPlayer ? 0 : 1);
						PlayerPrefs.SetInt("P" + i + "NonInvited", !nonInvitedPlayer[i] ? 0 : 1);
					}

					PlayerPrefs.SetInt("ControlFlag", 1);
					PlayerPrefs.SetInt("CharacterSelection", 0);
					PlayerPrefs.SetInt("LastGame", menuClass.GetLastGame());

					iWillBeLoadingALevel();
					Application.LoadLevel("Executor");
				}
				else
				{
					iWillBeLoadingALevel();
					Application.LoadLevel("MainMenu");
				}
			}
		}

		// Runs after the early returns, so the cooldown does not advance while Update is locked.
		if(!cooldown)
		{
			cooldownCounter++;
			if(cooldownCounter==updatesForCooldown)
			{
				cooldown=true;
				cooldownCounter=0;
			}
		}

		wii = WiiInput.GetControllerState(0);

		bool openPauseScreenFromPlus=wii.GetButtonDown(WiiButton.PLUS);

		// Pausing is allowed only when no message is showing or the only message is low battery.
		bool canPause=(messageContainer.curMessage==ChavoMessageType.None)
			|| (messageContainer.curMessage==ChavoMessageType.LowBattery);
		if(hudManager!=null)
		{
			if(canPause)
			{
				if(openPauseScreenFromPlus || hudManager.resumeButton.down)
				{
					// Needs the cooldown to be over, the HUD to be ready and not ended, and the
					// HUD to be in Idle or Pause.
					if(cooldown && hudManager.readyDone && !hudManager.endDone)
					{
						if(hudManager.GetState()==HUDState.Idle || hudManager.GetState()==HUDState.Pause)
						{
							cooldown=false;
							cooldownCounter=0;
							
							hudManager.resumeButton.down=false;
							
							if(!paused)
							{
								paused=true;
								hudManager.Pause(true);
							}
							else
							{
								paused=false;
								hudManager.Pause(false);
							}
							
							// On pause, hidden cursors mean pointing is turned on for remote 0 for
							// the menu, while visible cursors are hidden and remembered in
							// cursorsEnabled. Time and audio change here only when a
							// CommonRemoteControl was found.
							if(paused)
							{
								if(playersCursors)
								{
									if(!playersCursors.isCursorVisible)
									{
										cursorsEnabled=false;
										if(!Application.isEditor)
										{
											WiiInput.EnableDPD(0);
										}
									}
									else
									{
										playersCursors.DisableCursors();
										cursorsEnabled=true;
									}
									AudioListener.pause = true;
									Time.timeScale = 0f;
								}
							}
							else
							{
								if(playersCursors)
								{
									if(cursorsEnabled)
									{
										playersCursors.EnableCursors();
									}
									else if(!Application.isEditor)
									{
										WiiInput.DisableDPD(0);
									}
									Time.timeScale = 1f;
									AudioListener.pause = false;
								}
							}
						}
					}
				}
			}
			
		}

		// Applied last, so it overrides any earlier timeScale of 1 set in the same frame, such as
		// by the extension or disconnection recovery.
		if(paused)
		{
			Time.timeScale = 0f;
		}
	}

	/// <summary>
	/// Same teardown and save as the threshold branch of the exit path, with no condition, and it
	/// also stores IsTournament. A Menu object must exist, because menuClass is used without a
	/// check.
	/// </summary>
	public void ResetApp()
	{
		Menu menuClass = FindObjectOfType(typeof(Menu)) as Menu;

		exitToMenuCountdownActivated = false;
		paused = false;
		Time.timeScale = 1f;
		AudioListener.pause = true;
		
		DestroyScene();
		if(!Application.isEditor)
		{
			for(uint i=0;i<GameOptions.GAME_CODE_MAX_PLAYERS;i++)
			{
				WiiInput.DisableDPD(i);
			}
		}

		lockMySelf=true;
		PlayerPrefs.SetInt("InitialScene", 0);

		for (int i = 0; i < GameOptions.GAME_CODE_MAX_PLAYERS; i++)
		{
			PlayerPrefs.SetInt("P" + i + "Char", (int)(selectedPlayerArray[i].characterNumber));
			PlayerPrefs.SetInt("P" + i + "Status", !selectedPlayerArray[i].npcPlayer ? 0 : 1);
			PlayerPrefs.SetInt("P" + i + "NonInvited", !nonInvitedPlayer[i] ? 0 : 1);
		}

		PlayerPrefs.SetInt("ControlFlag", 1);
		PlayerPrefs.SetInt("CharacterSelection", 0);
		PlayerPrefs.SetInt("LastGame", menuClass.GetLastGame());
		PlayerPrefs.SetInt("IsTournament", !menuClass.GetGameMode() ? 0 : 1);
		iWillBeLoadingALevel();
		Application.LoadLevel("Executor");
	}

	/// <summary>
	/// Waits one frame, then shows the loading screen and loads "Executor".
	/// </summary>
	IEnumerator DoSaveAndRun()
	{
		yield return 0;

		iWillBeLoadingALevel();
		Application.LoadLevel("Executor");
	}

	/// <summary>
	/// Returns false for six intro and message scenes. On TitleScreen it returns the title script's
	/// titleScreenPassed, or false until OnLevelWasLoaded has found that script. Every other scene
	/// returns true.
	/// </summary>
	private bool CheckLevelName()
	{
		String name=Application.loadedLevelName;
		if(	name=="Tournament_Video"
		   || name=="Starting"
		   || name=="MessageScene"
		   || name=="Slang"
		   || name=="Quadelio"
		   || name=="Drasator")
		{
			return false;
		}
		else if(name=="TitleScreen")
		{
			if(titleScreenScript)
			{
				return titleScreenScript.titleScreenPassed;
			}
			else
			{
				return false;
			}
		}

		return true;
	}
	
	void OnGUI()
	{
		if(!gameOptions.readDataDone)
			return;

		// The corrupted-data text uses English unless the console is set to Portuguese or Spanish.
		WiiConsoleSettings.Language systemLanguage=WiiConsoleSettings.Language.ENGLISH;
		if(WiiConsoleSettings.language==WiiConsoleSettings.Language.PORTUGUESE || WiiConsoleSettings.language==WiiConsoleSettings.Language.SPANISH)
		{
			systemLanguage=WiiConsoleSettings.language;
		}
		for(byte i=0;i<GameOptions.GAME_CODE_MAX_PLAYERS; i++)
		{
			// The two phases hand over in the same call: when the hidden timer runs out, the
			// visible timer starts adding deltaTime at once.
			if(!lowBatteryDoit[i])
			{
				lastBatteryTimeOn[i]+=Time.deltaTime;
				if(lastBatteryTimeOn[i]>lowBatteryTimeOn)
				{
					lastBatteryTimeOn[i]=0f;
					lowBatteryDoit[i]=true;
				}
			}
			if(lowBatteryDoit[i])
			{
				lastBatteryTimeOff[i]+=Time.deltaTime;
				if(lastBatteryTimeOff[i]>lowBatteryTimeOff)
				{
					lastBatteryTimeOff[i]=0f;
					lowBatteryDoit[i]=false;
				}
			}
			
			// The icon is drawn only in its visible phase, while the game is not frozen, outside
			// the two excluded scenes, and when that slot has a texture.
			if(lowBattery[i] && lowBatteryDoit[i] && Time.timeScale!=0 && Application.loadedLevelName!="MessageScene" && Application.loadedLevelName!="Tournament_Video" && batteryTextures[i]!=null)
			{
				if(WiiConsoleSettings.aspectRatio==WiiConsoleSettings.AspectRatio.Standard)
				{
					Rect rect4x3=new Rect(xPos[i]*Screen.width, yPos*Screen.height, batteryW*Screen.width, batteryH*Screen.height);
					GUI.DrawTexture(rect4x3, batteryTextures[i]);
				}
				else
				{
					Rect rect16x9 = new Rect(xPos[i]*Screen.width, yPos*Screen.height, batteryW*Screen.width, batteryHW*Screen.height);
					GUI.DrawTexture(rect16x9, batteryTextures[i]);
				}
			}
		}

		// The text appears only where disconnections are checked, while no power-off is pending,
		// more than 1 s after the message was raised, and when input is not blocked.
		if(	CheckLevelName()
		   && !WiiOS.powerButtonState
		   && Time.realtimeSinceStartup-messageDisplayedTimeNonConnected>timeNeededToDisplayMessageNonConnected
		   && messageContainer.curMessage==ChavoMessageType.WiimoteNonConnected
		   && messageContainer.auxMessage!=ChavoMessageType.BlockInput)
		{
			String levelName=Application.loadedLevelName;

			string sToDisplay=messageToDisplayMasterPortuguese;
			// Language 0 gives Spanish and 1 gives English; any other value keeps the Portuguese
			// field.
			if(gameOptions.dataGames.language==0)
			{
				sToDisplay= WiiMessages.GetMessageWithLanguage(WiiMessageType.CALibrationRefuseMessage,WiiConsoleSettings.Language.SPANISH);
			}
			if(gameOptions.dataGames.language==1)
			{
				sToDisplay=WiiMessages.GetMessageWithLanguage(WiiMessageType.CALibrationRefuseMessage,WiiConsoleSettings.Language.ENGLISH);
			}
			
			if(levelName=="TitleScreen" || levelName=="Creditos")
			{
				WiiRemote wiiremote = WiiInput.GetControllerState(0);
				if( wiiremote.deviceType != WiiDevType.None)
				{
					// Do nothing
				}
				else
				{
					// Adds the player number right after "Remote", whose length is 6. If "Remote"
					// is absent, IndexOf returns -1 and the number goes in at index 5.
					int indexLength = sToDisplay.IndexOf("Remote");
					string sNewMessage=sToDisplay.Insert(indexLength+6," 1");
					Rect screen = new Rect(0,0,Screen.width, Screen.height);
					GUI.DrawTexture(screen, loadingTexture);
					Rect area = new Rect(Screen.width*0.28f,Screen.height*0.25f,Screen.width*0.44f, Screen.height);
					GUILayout.BeginArea(area);
					GUILayout.Label(sNewMessage);
					GUILayout.EndArea();
				}
			}
			else
			{
				Rect screen = new Rect(0,0,Screen.width, Screen.height);
				GUI.DrawTexture(screen, loadingTexture);
				Rect area = new Rect(Screen.width*0.28f,Screen.height*0.25f,Screen.width*0.5f, Screen.height);
				GUILayout.BeginArea(area);
				// Writes one label for each missing invited slot, numbered from 1; for example,
				// missing slot 2 reads "Remote 3".
				for(uint i=0; i<GameOptions.GAME_CODE_MAX_PLAYERS; i++)
				{
					WiiRemote wiiremote = WiiInput.GetControllerState(i);
					if ( wiiremote.deviceType == WiiDevType.None && !nonInvitedPlayer[i])
					{
						int indexLength = sToDisplay.IndexOf("Remote");
						string sNewMessage=sToDisplay.Insert(indexLength+6," "+(i+1));
						GUILayout.Label(sNewMessage);
					}
				}
				GUILayout.EndArea();
			}
		}

		OptionsData optionsData = gameOptions.getOptionsData();

		if(messageContainer.curMessage==ChavoMessageType.BeforeSavingData || messageContainer.curMessage==ChavoMessageType.SavingData)
		{
			// savingMessageTextures has three entries, indexed directly by the options language;
			// the texture is centred horizontally at 75% of the screen height.
			Texture aMessage=GetMessageTexture(optionsData.language);
			float x = Screen.width*0.5f-aMessage.width*0.5f;
			float y = Screen.height*0.75f;
			if(aMessage!=null)
			{
				Rect rect = new Rect(x,y,aMessage.width, aMessage.height);
				GUI.DrawTexture(rect, aMessage);
			}
		}

		if(messageContainer.curMessage==ChavoMessageType.DataCorrupted)
		{
			string sToDisplay=WiiMessages.GetMessageWithLanguage(WiiMessageType.SavedDataMessage_DataCorruptedPart1, systemLanguage);
			float width = Screen.width*0.8f;
			Rect rect = new Rect((Screen.width-width)*0.5f, Screen.height*0.8f, width, 50);
			GUI.Label(rect, sToDisplay);
		}

		String levelName2=Application.loadedLevelName;
		if(	levelName2!="Starting"
		   && levelName2!="Tournament_Video"
		   && levelName2!="FirstScene"
		   && levelName2!="Drasator"
		   && levelName2!="Slang"
		   && levelName2!="Quadelio")
		{
			// unsupportedTexture is also indexed by the options language and is centred
			// horizontally, with its middle at 15% of the screen height.
			if(isUnsupportedExtension[0] || isUnsupportedExtension[1] || isUnsupportedExtension[2] || isUnsupportedExtension[3])
			{
				int language = optionsData.language;
				float x = Screen.width*0.5f-unsupportedTexture[language].width*0.5f;
				float y = Screen.height*0.15f-unsupportedTexture[language].height*0.5f;
				if(unsupportedTexture[language]!=null)
				{
					Rect rect = new Rect(x,y,unsupportedTexture[language].width, unsupportedTexture[language].height);
					GUI.DrawTexture(rect, unsupportedTexture[language]);
				}
			}
		}

		if(hudManager!=null)
		{
			// Pause-menu input is handled only while paused, frozen, and the HUD is not in End.
			// Retry and the affirmative button both start the fade and set initialTime, and Update
			// finishes either action 2 s later.
			if(	paused && Time.timeScale==0f && hudManager.GetState()!=HUDState.End)
			{
				if(playersCursors)
				{
					playersCursors.MoveCursors();
				}

		        if(hudManager.retryButton.down)
		        {
		        	hudManager.retryButton.down = false;
					
					if(hudManager.fadePause!=null)
					{
						hudManager.fadePause.active = true;
						hudManager.fadePauseScript.Reset();
					}
		        	hudManager.HidePauseButtons();
					if(playersCursors)
					{
						playersCursors.ResetCursors();
					}
		        	initialTime = Time.realtimeSinceStartup;
		        	retryCountdownActivated = true;
		        }

		        if(hudManager.affirmativeButton.down)
		        {
		        	hudManager.affirmativeButton.down = false;
					
					if(hudManager.fadePause!=null)
					{
						hudManager.fadePause.active = true;
						hudManager.fadePauseScript.Reset();
					}
		        	hudManager.HidePauseButtons();
					if(playersCursors)
					{
						playersCursors.ResetCursors();
						playersCursors.DisableCursors();
					}
		        	initialTime = Time.realtimeSinceStartup;
		        	exitToMenuCountdownActivated = true;
		        }
			}
		}
	}

	/// <summary>
	/// Returns the saving texture at the given index without a range check.
	/// </summary>
	private Texture GetMessageTexture(byte textureIndex)
	{
		return savingMessageTextures[textureIndex];
	}

	/// <summary>
	/// Releases the HUD's bundle first, then unloads the current level's assets; it is called
	/// before every scene change that this class triggers.
	/// </summary>
	private void DestroyScene()
	{
		if(hudManager)
		{
			hudManager.KillBundle();
		}

		Application.UnloadLevelAssets(Application.loadedLevelName,false);
	}
	
	/// <summary>
	/// The null check skips the call when nothing has subscribed.
	/// </summary>
	private void sendPauseEvent()
	{
		if(PauseEventSubscribers!=null)
		{
			PauseEventSubscribers();
		}
	}

	/// <summary>
	/// Runs as a coroutine after each load. WaitForSeconds uses scaled time, so the 1.5 s wait does
	/// not advance while timeScale is 0. If there is no HUDManager, any PauseFade found is
	/// deactivated so it starts hidden.
	/// </summary>
	IEnumerator OnLevelWasLoaded(int level)
	{
		fadeUnLocked=false;

		yield return new WaitForSeconds(1.5f);

		if(Application.loadedLevelName=="TitleScreen")
		{
			titleScreenScript=(SelectionScreenManager) FindObjectOfType(typeof(SelectionScreenManager));
		}

		GameObject hudManagerGO=GameObject.Find("HUDManager");
		if(hudManagerGO!=null)
		{
			hudManager = hudManagerGO.GetComponent(typeof(HudManager)) as HudManager;
			messageFade=hudManager.fadePauseScript;
		}
		else
		{
			messageFade=(FindObjectOfType(typeof(PauseFade)) as PauseFade);
			if(messageFade)
			{
				messageFade.gameObject.active=false;
				messageFade.gameObject.renderer.enabled=true;
			}
		}
		playersCursors=(CommonRemoteControl)FindObjectOfType(typeof(CommonRemoteControl));
		StartCoroutine(DoWaitForUsableFade());
	}

	/// <summary>
	/// A further 0.8 s of scaled time, so the disconnection freeze is unlocked about 2.3 s after a
	/// load.
	/// </summary>
	IEnumerator DoWaitForUsableFade()
	{
		yield return new WaitForSeconds(0.8f);
		fadeUnLocked=true;
	}

	/// <summary>
	/// Called before every LoadLevel in this class.
	/// </summary>
	public void iWillBeLoadingALevel()
	{
		Application.EnableLoadingScreen(1);
	}
}
