/*
 * Runs the main-menu scene as a state machine over MenuState, covering the title screen, mode
 * selection, cup selection, options and character selection, with camera animations and a wooden
 * sign moving between them. Start restores the stored options and rebuilds the screen the Menu
 * component last recorded. Update then dispatches each frame to one input checker chosen by
 * currentScreen, and OnGUI draws the volume sliders and a mouse-driven cursor. Transitions run
 * through coroutines that park the state in Waiting or Moving until an animation ends and then set
 * the target state. Character picks live in GameStateMaster and are mirrored in currentPlayers and
 * availablePlayers; confirming hands off to the tournament manager and loads another scene or
 * resets the app.
 */
using UnityEngine;
using System.Collections;

public class SelectionScreenManager : MonoBehaviour {

  #region Variables
  /// <summary>
  /// When set, CheckIntroInput still advances the title screen with remote 0 not connected, so the
  /// keyboard A key can be used.
  /// </summary>
  public bool debuggingActivation;
  /// <summary>
  /// Written to Time.timeScale in Start; OnGUI and DrawOptionsScreen skip their drawing whenever
  /// the scale is 0.
  /// </summary>
  public float gameSpeed = 1;

  #region Animation
  public Animation cameraAnimation;
  #endregion

  #region Button Behavior
  public CommonButtonBehavior buttonFreeMode;
  public CommonButtonBehavior buttonTournamentMode;
  public CommonButtonBehavior buttonOptions;
  public CommonButtonBehavior buttonNext;
  public CommonButtonBehavior buttonBack;
  public CommonButtonBehavior buttonCredits;

  public CommonButtonBehavior buttonPlusLanguage;
  public CommonButtonBehavior buttonMinusLanguage;
  public CommonButtonBehavior buttonSmallCup;
  public CommonButtonBehavior buttonBigCup;
  #endregion

  #region Menu GUITextures
  public GUITexture guiTextureLanguage;
  public GUITexture guiTextureMusicVolume;
  public GUITexture guiTextureFXVolume;
  public GUITexture guiTextureFlag;
  public GUITexture guiTextureCupSelection;
  public GUITexture guiTextureCharSelection;
  public GUITexture guiTextureTitle;
  public GUITexture guiTexturePressA;

  public CommonBarBehavior musicVolumeBar;
  public CommonBarBehavior fxVolumeBar;
  #endregion

  #region Options Variables
  /// <summary>
  /// Music and effects volumes in the 0..1 range used by the bars; the saved options keep them as
  /// 0..10 bytes, scaled by 0.1 on load and by 10, floored, on save.
  /// </summary>
  private float curMusicValue = 1.0f;
  private float curFXValue = 1.0f;
  /// <summary>
  /// Language index cycled on the options screen, wrapping within 0..2.
  /// </summary>
  private byte curLanguage;

  public GameObject alphaPlaneSign;
  public GameObject alphaPlanePlayers;
  public GameObject alphaPlaneBarrel;
  public GameObject fadeCredits;
  /// <summary>
  /// Seconds DoChangeLanguage keeps the options buttons hidden while the language switches.
  /// </summary>
  private float changeLanguageTime = 1f;

  /// <summary>
  /// Set while DoChangeLanguage runs so the plus and minus buttons can't start a second change on
  /// top of it.
  /// </summary>
  private bool changingLanguage = false;
  #endregion

  #region PLAYERS Variables
  //Actual characters on the screen
  public TitleScreenPlayer[] playersScripts;
  public TitleScreenPlayer npcScript;

  /// <summary>
  /// One flag per player slot; true for 0.2 seconds after a pick or release, during which Update
  /// ignores that slot in character selection until the cooldown coroutine clears it.
  /// </summary>
  private bool[] cooldownSelection = new bool[4];
  /// <summary>
  /// Cursor side as a fraction of screen height; OnGUI draws a square of cursorSize * Screen.height
  /// pixels.
  /// </summary>
  private float cursorSize = 0.1f;
  /// <summary>
  /// Mouse position normalised to 0..1 on each axis, refreshed at the start of every Update.
  /// </summary>
  private Vector3 pos = Vector3.zero;
  /// <summary>
  /// Last nonzero value of pos, so the drawn cursor stays where it was when pos reads (0, 0).
  /// </summary>
  private Vector2 texturePos = Vector2.zero;
  #endregion

  #region Animation Variables
  public Animation woodenSignAnimation;
  public Animation ballAnimation;
  #endregion

  #region Cup Selection Variables
  public Renderer smallRenderer;
  public Renderer bigRenderer;
  #endregion

  #region GLOBAL VARIABLES
  public Texture t_Cursor;
  public Menu menu;
  public GameObject masterGameState;
  public GameObject gameOptionsObj;
  public GameObject masterMenu;
  public Transform[] playersTarget;
  public Transform[] characters;
  public GameObject tournamentManager;
  public AudioSource musicSource;
  public AudioClip voiceAllRun;
  public AudioClip whooshSnd;
  #endregion

  #region Enumerators
  [HideInInspector]
  public MenuState currentScreen;
  /// <summary>
  /// Target screen for the Moving state, read by Update once the camera animation has stopped.
  /// </summary>
  private MenuState nextScreen;
  #endregion

  #region Script Variables
  private GameStateMaster masterState;
  private GameOptions gameOptions;
  /// <summary>
  /// Local copy of the slot records from GameStateMaster; refetched after each setPlayer call so
  /// flags and character numbers match the master.
  /// </summary>
  private selectedPlayer[] currentPlayers;
  private CommonRemoteControl commonControl;
  /// <summary>
  /// Nonzero once slot 0 (or, on start, any flagged slot) holds a pick; DrawCharacterSelection
  /// shows Next only when this is above 0.
  /// </summary>
  private byte playerNumber;
  /// <summary>
  /// Games for the tournament: 0 when no cup is chosen, otherwise smallCupGamesValue or
  /// bigCupGamesValue; the cup screen's Next acts only when it is nonzero.
  /// </summary>
  private byte gamesSelected;
  private OptionsData optionsData;
  private SelectionScreenLanguageManager languageManager;
  private AudioManager sndManager;
  #endregion

  #region Values
  //Cups Selection Value
  public bool[] availablePlayers = new bool[] { true, true, true, true };
  private byte smallCupGamesValue = 10;
  private byte bigCupGamesValue = 15;
  /// <summary>
  /// Gates the Options button; cleared on entering options and set again by CheckSavingData once
  /// any pending save has finished.
  /// </summary>
  private bool cooldownOptions = true;
  [HideInInspector]
  public bool titleScreenPassed;
  /// <summary>
  /// OnGUI draws the volume sliders only while this is true; it is off during a language change and
  /// for 1.2 seconds after starting directly in options.
  /// </summary>
  private bool drawSliders = true;
  /// <summary>
  /// Snapshot of language and volumes taken on entering the options screen and compared on exit to
  /// decide whether anything needs saving.
  /// </summary>
  private OptionsData previousOptionsData;
  /// <summary>
  /// Hours of uptime; Start multiplies it by 3600 so it holds seconds, 25 * 3600 = 90000, compared
  /// in DoGoToBarrel against the time since Start.
  /// </summary>
  private float hours = 25;
  /// <summary>
  /// Time.time recorded at the end of Start, the base for the uptime check.
  /// </summary>
  private float currentTime;

  //AUX
  private MessageContainer messageContainer;
  private FaceChanger faceChanger;
  #endregion
  #endregion

  /// <summary>
  /// Finds the shared scene objects, loads the saved options, marks all four slots human, then
  /// rebuilds whichever screen Menu.GetLastState reports. The order matters: SetAvailableCharacters
  /// and the later DrawCharacterSelection need currentPlayers filled and playerNumber set before
  /// the buttons are drawn.
  /// </summary>
  private void Start() {
    //Set game speed
    Time.timeScale = gameSpeed;

    #region Script Componnet Caller
    //Assigns the GameObjects to global variables
    GameObject mainMenuObj = GameObject.Find("MainMenu");
    GameObject masterGameSt = GameObject.Find("GameStateMaster");
    GameObject gameOpt = GameObject.Find("GameOptions");
    messageContainer = (MessageContainer)FindObjectOfType(typeof(MessageContainer));
    faceChanger = (FaceChanger)FindObjectOfType(typeof(FaceChanger));
    sndManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
    tournamentManager = GameObject.Find("TournamentManager");
    languageManager = (SelectionScreenLanguageManager)FindObjectOfType(typeof(SelectionScreenLanguageManager));

    //Call to Scripts Components on game's start
    masterState = masterGameSt.GetComponent(typeof(GameStateMaster)) as GameStateMaster;
    gameOptions = gameOpt.GetComponent(typeof(GameOptions)) as GameOptions;
    // optionsData is read once here; the exit paths of the options screen fetch it again before
    // saving.
    optionsData = gameOptions.getOptionsData();
    #endregion

    //Gets the local state of the players (if selected and which character)
    currentPlayers = masterState.getSelectedPlayers();

    commonControl = (CommonRemoteControl)FindObjectOfType(typeof(CommonRemoteControl));

    // Every slot starts as a human player with a smiling face and marked invited; confirmation in
    // character selection later rewrites both arrays from the picks.
    for (byte i = 0; i < 4; i++) {
      commonControl.humanPlayer[i] = true;
      faceChanger.ChangeExpressionTo((ChavoCharacters)i, Expressions.Sonrisa);
      masterState.nonInvitedPlayer[i] = false;
    }

    menu = mainMenuObj.GetComponent(typeof(Menu)) as Menu;

    // Cursors are off by default and only turned on when character selection is shown.
    commonControl.DisableCursors();

    //Load data to menu
    curMusicValue = optionsData.volumeMusic * 0.1f;
    curFXValue = optionsData.volumeSFX * 0.1f;
    curLanguage = optionsData.language;
    // Saved volumes are bytes on a 0..10 scale; e.g. volumeMusic 7 gives curMusicValue 0.7 and a
    // music source volume of 0.7 * 0.8 = 0.56.
    musicSource.volume = curMusicValue * 0.8f;

    //Get the state of the menu and assign to the current
    currentScreen = menu.GetLastState();

    //Hides all buttons
    HideButtons();

    //Stops the animation of the NPC
    npcScript.DoInitialize();

    //Do screen base on the last
    if (currentScreen == MenuState.CharacterSelection) {
      if (!Application.isEditor) {
        // Pointer tracking is switched on for remotes 1 to 3 here; remote 0's setting is left as
        // it is.
        for (uint i = 1; i < 4; i++) {
          WiiInput.EnableDPD(i);
        }
      }
      commonControl.EnableCursors();
      commonControl.ResetCursors();

      cameraAnimation.Play("SelectionLoop");
      DrawCharacterSelection();

      titleScreenPassed = true;
    }

    if (currentScreen == MenuState.ModeSelection) {
      if (!Application.isEditor) {
        for (uint i = 1; i < 4; i++) {
          WiiInput.DisableDPD(i);
        }
      }

      cameraAnimation.Play("PrincipalLoop");
      DrawTitleScreen();
      titleScreenPassed = true;
    }

    // Returning to the title screen releases every slot so no earlier pick survives.
    if (currentScreen == MenuState.Start) {
      if (!Application.isEditor) {
        for (uint i = 0; i < 4; i++) {
          WiiInput.DisableDPD(i);
        }
      }
      cameraAnimation.Play("PrincipalLoop");
      for (byte i = 0; i < 4; i++) {
        ReleaseCharacter(i);
      }
    }
    else if (currentScreen == MenuState.Options) {
      // Starting directly in options takes the same snapshot DoCheckForPrincipalInput takes when
      // entering options, shows the sign at once and delays the sliders by 1.2 seconds through
      // DrawtheSliders.
      previousOptionsData.language = optionsData.language;
      previousOptionsData.volumeMusic = optionsData.volumeMusic;
      previousOptionsData.volumeSFX = optionsData.volumeSFX;

      WiiInput.EnableDPD(0);
      npcScript.DoInitialize();
      cooldownOptions = false;
      buttonOptions.down = false;
      drawSliders = false;
      HideButtons();

      cameraAnimation.Play("PrincipalLoop");
      woodenSignAnimation.Play("LoopIn");
      iTween.FadeTo(alphaPlaneSign, 0.7f, 0.01f);
      DrawOptionsScreen();
      Invoke("DrawtheSliders", 1.2f);
      titleScreenPassed = true;
    }

    // The idle ball and the NPC sound belong to the title screen, so any other starting screen
    // mutes, stops and hides them.
    if (currentScreen != MenuState.Start) {
      npcScript.DoMuteSound(true);
      ballAnimation.Stop();
      ballAnimation.gameObject.renderer.enabled = false;
    }

    commonControl.DoSetAllRemoteAudioVolume(0.5f);

    // Rebuilds availablePlayers from the master's picks, then redraws character selection so Next
    // reflects any restored pick.
    SetAvailableCharacters();
    if (currentScreen == MenuState.CharacterSelection) {
      DrawCharacterSelection();
    }

    Vector2 mouseSense = new Vector2(1.0f, 1.0f);
    WiiInput.SetMouseSensitivity(mouseSense);
    // Maps the remote's A button to mouse button 0 at unit sensitivity.
    WiiInput.SetMouseButtonMapping(0, WiiButton.A);

    // The bars start from the loaded values; CheckOptionsInputs reads them back every frame while
    // in options.
    musicVolumeBar.curValue = curMusicValue;
    fxVolumeBar.curValue = curFXValue;

    musicSource.Play();

    currentTime = Time.time;
    // Converts hours to seconds; Start runs once per scene load, so the factor is applied once.
    hours *= 3600;
  }

  /// <summary>
  /// Per-frame dispatcher on currentScreen. Waiting, End and any state not listed do nothing here;
  /// coroutines move the state on from them.
  /// </summary>
  private void Update() {
    // Computed before the message check so the cursor keeps tracking even while input is blocked.
    pos = new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0);
    // Any pending aux message, or a current message other than LowBattery, blocks all menu input
    // for this frame.
    if (messageContainer.auxMessage != ChavoMessageType.None || (messageContainer.curMessage != ChavoMessageType.None && messageContainer.curMessage != ChavoMessageType.LowBattery)) { return; }
    switch (currentScreen) {
      case MenuState.Intro:
      // Shows the title texts once and moves straight to WaitForInput, so the ball loop is started
      // a single time.
      case MenuState.Start:
        guiTextureTitle.enabled = true;
        guiTexturePressA.enabled = true;
        currentScreen = MenuState.WaitForInput;
        StartCoroutine(DoAnimateBall());
        break;
      case MenuState.WaitForInput: CheckIntroInput(); break;
      case MenuState.ModeSelection: DoCheckForPrincipalInput(); break;
      case MenuState.CupSelection: DoCheckForCupSelectionInput(); break;
      case MenuState.Options: CheckOptionsInputs(); break;
      case MenuState.CharacterSelection:
        // Returns false when Back or Next was handled this frame, which skips the per-slot pick
        // loop.
        if (!DoCheckForSelectionInput()) { break; }
        for (byte i = 0; i < 4; i++) {
          WiiRemote remote = WiiInput.GetControllerState(i);
          // Skips a slot still cooling down from its last pick or release, or whose remote reports
          // no device.
          if (cooldownSelection[i] || (WiiDeviceType)remote.deviceType == WiiDeviceType.None) { continue; }
          Vector2 cursor = commonControl.GetCurrentPosition(i);
          RaycastHit hit;
          byte shield;
          // A slot without a pick chooses by pressing A while its cursor ray hits a collider named
          // with a digit 0..3 whose character is still free; the cursor y is flipped against
          // Screen.height before building the ray. E.g. a hit on a collider named 2 with
          // availablePlayers[2] true gives shield 2.
          if (!currentPlayers[i].npcPlayer && remote.GetButtonDown(WiiButton.A)
              && Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(cursor.x, Screen.height - cursor.y, 0)), out hit, 1000f)
              && byte.TryParse(hit.collider.gameObject.name, out shield) && shield < 4 && availablePlayers[shield]) {
            SelectCharacter(shield, i, hit);
            DrawCharacterSelection();
          }
          else if (currentPlayers[i].npcPlayer && (remote.GetButtonDown(WiiButton.B) || (i > 0 && remote.GetButtonDown(WiiButton.Minus)))) {
            ReleaseCharacter(i);
            DrawCharacterSelection();
          }
        }
        break;
      case MenuState.Moving:
        // Stays in Moving until the camera transition finishes.
        if (cameraAnimation.isPlaying) { break; }
        // Character selection is shown immediately; other targets get the principal loop and the
        // sign intro through DoWaitAndChangeMyState, with the state parked in Waiting until it
        // ends.
        if (nextScreen == MenuState.CharacterSelection) {
          commonControl.EnableCursors();
          commonControl.ResetCursors();
          cameraAnimation.Play("SelectionLoop");
          DrawCharacterSelection();
          currentScreen = nextScreen;
        }
        else {
          cameraAnimation.Play("PrincipalLoop");
          currentScreen = MenuState.Waiting;
          StartCoroutine(DoWaitAndChangeMyState(nextScreen, 0f, 0f));
        }
        break;
    }
  }

  /// <summary>
  /// Invoked by name from Start to let OnGUI draw the sliders again.
  /// </summary>
  private void DrawtheSliders() {
    drawSliders = true;
  }

  /// <summary>
  /// Records slot _i's pick of characterSel: puts the slot's target marker over the character at y
  /// 0.01, takes the character out of availablePlayers, stores it in GameStateMaster and starts the
  /// cooldown with the happy-face feedback. Only slot 0 sets playerNumber, so its pick is what
  /// enables Next.
  /// </summary>
  private void SelectCharacter(byte characterSel, byte _i, RaycastHit _rayHitInfo) {
    cooldownSelection[_i] = true;
    Vector3 position = characters[characterSel].position;
    position.y = 0.01f;
    playersTarget[_i].position = position;

    availablePlayers[characterSel] = false;
    masterState.setPlayer(_i, characterSel, true);

    // Refetched so currentPlayers matches what setPlayer stored for this slot.
    currentPlayers = masterState.getSelectedPlayers();

    StartCoroutine(DoWaitForCooldown(_rayHitInfo.collider.gameObject, characterSel, _i));
    if (_i == 0) {
      playerNumber = 1;
    }
  }

  /// <summary>
  /// Undoes slot _i's pick. The marker moves to (10, 0, 0) and npcPlayer clears even when no
  /// character is held. Only when characterNumber is 0..3 does it reset that character's shield to
  /// idle, store character 4 with false in the master, free the character and start the cooldown.
  /// </summary>
  private void ReleaseCharacter(byte _i) {
    Transform target = playersTarget[_i];
    Vector3 newPosition = new Vector3(10f, 0f, 0f);
    target.position = newPosition;
    currentPlayers[_i].npcPlayer = false;

    // Values above 3 mean no character is held; 4 is the value this method stores.
    byte characterSel = (byte)currentPlayers[_i].characterNumber;

    if (characterSel > 3) {
      return;
    }

    cooldownSelection[_i] = true;
    // Shields are found by GameObject name, the character index as text, matching the names parsed
    // in Update's raycast.
    TitleScreenShield playerShield = (TitleScreenShield)GameObject.Find(characterSel.ToString()).GetComponent(typeof(TitleScreenShield));
    playerShield.ChangeToIdle(faceChanger, (ChavoCharacters)characterSel);
    masterState.setPlayer(_i, 4, false);
    currentPlayers = masterState.getSelectedPlayers();

    availablePlayers[characterSel] = true;

    StartCoroutine(DoWaitForReleaseCooldown(_i));
    if (_i == 0) {
      playerNumber = 0;
    }
  }

  #region IEnumerators
  /// <summary>
  /// Pick feedback: a 0.1 s rumble on the slot's remote, the happy face and happy sound at the
  /// effects volume, then after 0.2 s the slot may pick or release again.
  /// </summary>
  private IEnumerator DoWaitForCooldown(GameObject playerShield, byte characterSel, byte _i) {
    //Play Select Effect
    commonControl.DoWiimoteRumble(_i, 0.1f);

    TitleScreenShield characterShield = (TitleScreenShield)playerShield.GetComponent(typeof(TitleScreenShield));
    characterShield.ChangeToHappy(faceChanger, (ChavoCharacters)characterSel);
    characterShield.PlaySound(sndManager, characterShield.sndHappy, curFXValue);

    yield return new WaitForSeconds(0.2f);

    cooldownSelection[_i] = false;
  }

  /// <summary>
  /// Cooldown after a release, the same 0.2 s as after a pick.
  /// </summary>
  private IEnumerator DoWaitForReleaseCooldown(byte _i) {
    yield return new WaitForSeconds(0.2f);

    cooldownSelection[_i] = false;
  }

  /// <summary>
  /// Plays the wooden sign transition into newState after introTime seconds. For ModeSelection and
  /// CupSelection the sign plays Intro and the alpha plane fades to 0.7. For Moving the buttons
  /// hide, the sign plays Out and the plane fades to 0. The given outTime is replaced by the clip
  /// length in those cases and used as passed only for other states.
  /// </summary>
  private IEnumerator DoWaitAndChangeMyState(MenuState newState, float introTime, float outTime) {
    yield return new WaitForSeconds(introTime);

    string[] signAnimations = new string[] { "Intro", "Out" };
    float signAlpha = 0f;
    short signAnimationIndex = 0;

    if (newState == MenuState.ModeSelection || newState == MenuState.CupSelection) {
      signAlpha = 0.7f;
      outTime = woodenSignAnimation[signAnimations[0]].length;
    }

    if (newState == MenuState.Moving) {
      HideButtons();
      signAlpha = 0f;
      outTime = woodenSignAnimation[signAnimations[1]].length;
      signAnimationIndex = 1;
    }

    iTween.FadeTo(alphaPlaneSign, signAlpha, outTime);
    woodenSignAnimation.Play(signAnimations[signAnimationIndex]);

    // Waits twice the fade time before drawing the new screen, so buttons appear after the sign
    // has settled.
    yield return new WaitForSeconds(outTime * 2f);

    if (newState == MenuState.ModeSelection) {
      if (!Application.isEditor) {
        for (uint i = 1; i < 4; i++) {
          WiiInput.DisableDPD(i);
        }
        // Only remote 0 keeps pointer tracking on the mode and cup screens.
        WiiInput.EnableDPD(0);
      }
      DrawTitleScreen();
    }

    if (newState == MenuState.CupSelection) {
      if (!Application.isEditor) {
        for (uint i = 1; i < 4; i++) {
          WiiInput.DisableDPD(i);
        }
        WiiInput.EnableDPD(0);
      }
      DrawCupSelectionScreen();
    }

    // Moving starts the camera towards character selection; Update then waits for it and switches
    // screens.
    if (newState == MenuState.Moving) {
      cameraAnimation.Play("PrincipalToSelection");
      nextScreen = MenuState.CharacterSelection;
    }

    // Set last, so callers can park the state in Waiting meanwhile and Update ignores menu input
    // until the transition ends.
    currentScreen = newState;
  }

  /// <summary>
  /// Disables both the behaviour and the GUITexture of every menu button, plus all screen labels
  /// and both volume bars; the cup renderers and slider drawing are handled elsewhere.
  /// </summary>
  private void HideButtons() {
    buttonBack.enabled = false;
    buttonFreeMode.enabled = false;
    buttonNext.enabled = false;
    buttonTournamentMode.enabled = false;
    buttonOptions.enabled = false;
    buttonBack.guiTexture.enabled = false;
    buttonFreeMode.guiTexture.enabled = false;
    buttonNext.guiTexture.enabled = false;
    buttonTournamentMode.guiTexture.enabled = false;
    buttonOptions.guiTexture.enabled = false;
    buttonCredits.enabled = false;
    buttonCredits.guiTexture.enabled = false;
    buttonMinusLanguage.enabled = false;
    buttonMinusLanguage.guiTexture.enabled = false;
    buttonPlusLanguage.enabled = false;
    buttonPlusLanguage.guiTexture.enabled = false;
    buttonSmallCup.enabled = false;
    buttonBigCup.enabled = false;
    buttonSmallCup.guiTexture.enabled = false;
    buttonBigCup.guiTexture.enabled = false;
    guiTextureCupSelection.enabled = false;
    guiTextureCharSelection.enabled = false;
    guiTextureFlag.enabled = false;
    guiTextureFXVolume.enabled = false;
    guiTextureLanguage.enabled = false;
    guiTextureMusicVolume.enabled = false;
    musicVolumeBar.enabled = false;
    fxVolumeBar.enabled = false;
    guiTextureTitle.enabled = false;
    guiTexturePressA.enabled = false;
  }

  /// <summary>
  /// Leaves the menu for gameplay: cursors off, human flags copied from the picks, camera to the
  /// barrel with a whoosh, a one-second fade to opaque, then scene assets are unloaded and another
  /// level is loaded.
  /// </summary>
  private IEnumerator DoGoToBarrel() {
    commonControl.DisableCursors();
    for (short i = 0; i < 4; i++) {
      // Each humanPlayer entry becomes the slot's npcPlayer flag as set during confirmation.
      commonControl.humanPlayer[i] = currentPlayers[i].npcPlayer;
    }

    cameraAnimation.Play("SelectionToBarrel");
    sndManager.Play(whooshSnd, Camera.main.transform);
    yield return new WaitForSeconds(cameraAnimation["SelectionToBarrel"].length);

    iTween.FadeTo(alphaPlaneBarrel, 1f, 1f);
    yield return new WaitForSeconds(1.5f);

    audio.Stop();
    DestroyScene();

    masterState.iWillBeLoadingALevel();
    // Once more than 90000 seconds have passed since Start, the level is not loaded directly.
    // Instead the profiler flag is set and, after 3 s, SafetyReset, GamesSelected and SafetyScene
    // are written to PlayerPrefs before the app is reset.
    if (Time.time - currentTime > hours) {
      WiiProfiler wp = (WiiProfiler)FindObjectOfType(typeof(WiiProfiler));
      if (wp) {
        wp.variableGlobal = true;
      }
      yield return new WaitForSeconds(3);

      PlayerPrefs.SetInt("SafetyReset", 1);
      PlayerPrefs.SetInt("GamesSelected", gamesSelected);
      if (menu.GetGameMode()) {
        PlayerPrefs.SetString("SafetyScene", "Tournament_Video");
      }
      else {
        PlayerPrefs.SetString("SafetyScene", "MainMenu");
      }
      masterState.ResetApp();
    }
    else {
      // Tournament mode goes to Tournament_Video, free mode to MainMenu.
      if (menu.GetGameMode()) {
        Application.LoadLevel("Tournament_Video");
      }
      else {
        Application.LoadLevel("MainMenu");
      }
    }
  }
  #endregion

  #region Helper Functions
  /// <summary>
  /// Releases the language bundle and unloads the current level's assets before the scene is left.
  /// </summary>
  private void DestroyScene() {
    languageManager.KillBundle();
    Application.UnloadLevelAssets(Application.loadedLevelName, false);
  }

  /// <summary>
  /// Rebuilds availablePlayers from currentPlayers. A held character whose slot has npcPlayer set
  /// is marked taken and that slot's marker is moved over it; a held character without the flag is
  /// marked free. Slots with a number above 3 leave the array untouched, and any flagged slot sets
  /// playerNumber to 1.
  /// </summary>
  private void SetAvailableCharacters() {
    for (byte i = 0; i < 4; i++) {
      byte characterSel = (byte)currentPlayers[i].characterNumber;
      if (characterSel < 4) {
        if (currentPlayers[i].npcPlayer) {
          playerNumber = 1;
          Vector3 position = characters[characterSel].position;
          position.y = 0.01f;
          playersTarget[i].position = position;

          availablePlayers[characterSel] = false;
        }
        else {
          availablePlayers[characterSel] = true;
        }
      }
    }
  }

  #region IEnumerator
  /// <summary>
  /// Hides and disables the four options buttons, asks the language manager to switch, waits
  /// changeLanguageTime, then shows the whole options screen again and clears changingLanguage. The
  /// caller must set changingLanguage and the new language index first.
  /// </summary>
  private IEnumerator DoChangeLanguage() {
    buttonPlusLanguage.guiTexture.enabled = false;
    buttonMinusLanguage.guiTexture.enabled = false;
    buttonBack.guiTexture.enabled = false;
    buttonCredits.guiTexture.enabled = false;

    buttonPlusLanguage.enabled = false;
    buttonMinusLanguage.enabled = false;
    buttonBack.enabled = false;
    buttonCredits.enabled = false;

    languageManager.ChangeLanguage();

    yield return new WaitForSeconds(changeLanguageTime);

    buttonPlusLanguage.guiTexture.enabled = true;
    buttonMinusLanguage.guiTexture.enabled = true;
    buttonBack.guiTexture.enabled = true;
    buttonCredits.guiTexture.enabled = true;

    buttonPlusLanguage.enabled = true;
    buttonMinusLanguage.enabled = true;
    buttonBack.enabled = true;
    buttonCredits.enabled = true;

    guiTextureFlag.enabled = true;
    guiTextureFXVolume.enabled = true;
    guiTextureLanguage.enabled = true;
    guiTextureMusicVolume.enabled = true;
    musicVolumeBar.enabled = true;
    fxVolumeBar.enabled = true;

    drawSliders = true;
    changingLanguage = false;
  }
  #endregion

  /// <summary>
  /// Draws the volume sliders in options, and a cursor texture centred on the mouse on the mode,
  /// options and cup screens, both only while time runs. E.g. at 1280x720 the cursor is 0.1 * 720 =
  /// 72 px; at pos (0.5, 0.5) its top-left is x = 640 - 36 = 604, y = 720 - 360 - 36 = 324. The y
  /// is flipped because GUI space starts at the top.
  /// </summary>
  private void OnGUI() {
    float width = cursorSize * Screen.height;
    float height = cursorSize * Screen.height;
    if (pos.x != 0 || pos.y != 0) {
      texturePos.x = pos.x;
      texturePos.y = pos.y;
    }

    float x = texturePos.x * Screen.width - width * 0.5f;
    float y = Screen.height - texturePos.y * Screen.height - height * 0.5f;

    if (Time.timeScale != 0) {
      if (currentScreen == MenuState.Options && drawSliders) {
        musicVolumeBar.DrawSlider();
        fxVolumeBar.DrawSlider();
      }
    }

    if (Time.timeScale != 0) {
      if (currentScreen == MenuState.ModeSelection || currentScreen == MenuState.Options || currentScreen == MenuState.CupSelection) {
        if (t_Cursor != null) {
          Rect rect = new Rect(x, y, width, height);
          GUI.DrawTexture(rect, t_Cursor);
        }
      }
    }
  }

  /// <summary>
  /// Plays the ball clip forward for 3 s, then backward for 3 s, and restarts itself while the
  /// title screen is still waiting for input.
  /// </summary>
  private IEnumerator DoAnimateBall() {
    ballAnimation["Take 001"].speed = 1;
    ballAnimation.Play("Take 001");

    yield return new WaitForSeconds(3f);

    ballAnimation["Take 001"].speed = -1;
    ballAnimation.Play("Take 001");

    yield return new WaitForSeconds(3f);

    if (currentScreen == MenuState.WaitForInput) {
      StartCoroutine(DoAnimateBall());
    }
  }

  /// <summary>
  /// When flag is set, waits frame by frame for the options save to finish. It then shows the
  /// credits fade, waits 1.5 s, turns off pointer tracking on all four remotes and loads the
  /// Creditos scene.
  /// </summary>
  private IEnumerator DoCallCredits(bool flag) {
    while (flag) {
      if (gameOptions.isDataSavedFinish()) break;
      yield return new WaitForEndOfFrame();
    }
    fadeCredits.active = true;
    yield return new WaitForSeconds(1.5f);

    masterState.iWillBeLoadingALevel();

    if (!Application.isEditor) {
      for (uint i = 0; i < 4; i++) {
        WiiInput.DisableDPD(i);
      }
    }

    Application.LoadLevel("Creditos");
  }

  /// <summary>
  /// Waits for the save as DoCallCredits does, then refreshes the audio manager's options and
  /// re-enables the Options button; with flag false it runs straight through.
  /// </summary>
  private IEnumerator CheckSavingData(bool flag) {
    while (flag) {
      if (gameOptions.isDataSavedFinish()) break;
      yield return new WaitForEndOfFrame();
    }

    sndManager.UpdateOptionsData();

    cooldownOptions = true;
  }
  #endregion

  #region Input Checkers
  /// <summary>
  /// Handles the options screen for remote 0; volumes are read from the bars every frame. Credits
  /// and Back both convert the volumes to 0..10 bytes and save only if language or either volume
  /// differs from the snapshot, passing that result to the coroutine that waits for the save.
  /// </summary>
  private void CheckOptionsInputs() {
    WiiRemote wiiState = WiiInput.GetControllerState(0);
    if (wiiState.deviceType == WiiDeviceType.NotConnected) {
      return;
    } //If there is no WM connected quit here

    curMusicValue = musicVolumeBar.curValue;
    curFXValue = fxVolumeBar.curValue;

    if (buttonCredits.down) {
      HideButtons();
      currentScreen = MenuState.End;
      buttonCredits.down = false;

      //Set Value
      optionsData = gameOptions.getOptionsData();
      // E.g. a bar at 0.45 gives FloorToInt(4.5) = 4.
      optionsData.volumeMusic = (byte)Mathf.FloorToInt(curMusicValue * 10);
      optionsData.volumeSFX = (byte)Mathf.FloorToInt(curFXValue * 10);

      bool tempflag = false;
      if (optionsData.language != previousOptionsData.language ||
          optionsData.volumeSFX != previousOptionsData.volumeSFX ||
          optionsData.volumeMusic != previousOptionsData.volumeMusic) {
        gameOptions.setOptionsData(optionsData);
        tempflag = true;
      }
      StartCoroutine(DoCallCredits(tempflag));
    }

    if (buttonBack.down || wiiState.GetButtonDown(WiiButton.Minus)) {
      // Back only acts while its texture is shown, so it is ignored while DoChangeLanguage has it
      // hidden.
      if (buttonBack.guiTexture.enabled) {
        buttonBack.Activate();
        HideButtons();
        currentScreen = MenuState.ModeSelection;
        optionsData = gameOptions.getOptionsData();
        optionsData.volumeMusic = (byte)Mathf.FloorToInt(curMusicValue * 10);
        optionsData.volumeSFX = (byte)Mathf.FloorToInt(curFXValue * 10);

        bool tempflag = false;
        if (optionsData.language != previousOptionsData.language ||
            optionsData.volumeSFX != previousOptionsData.volumeSFX ||
            optionsData.volumeMusic != previousOptionsData.volumeMusic) {
          gameOptions.setOptionsData(optionsData);
          tempflag = true;
          // After a save the title buttons appear after 2 s instead of 1 s.
          Invoke("DrawTitleScreen", 2f);
        }
        else {
          Invoke("DrawTitleScreen", 1f);
        }
        StartCoroutine(CheckSavingData(tempflag));
        buttonBack.down = false;
        return;
      }
    }

    //Check select Language
    if (buttonPlusLanguage.down && !changingLanguage) {
      changingLanguage = true;
      buttonPlusLanguage.down = false;
      HideButtons();
      drawSliders = false;
      optionsData = gameOptions.getOptionsData();
      // Language wraps forward: 2 goes to 0, otherwise curLanguage is incremented, e.g. 1 becomes
      // 2. The new value goes to both the fetched options copy and gameOptions.dataGames.
      if (optionsData.language == 2) {
        curLanguage = 0;
      }
      else {
        curLanguage++;
      }
      optionsData.language = curLanguage;
      gameOptions.dataGames.language = curLanguage;
      StartCoroutine(DoChangeLanguage());
    }

    if (buttonMinusLanguage.down && !changingLanguage) {
      changingLanguage = true;
      buttonMinusLanguage.down = false;
      HideButtons();
      drawSliders = false;
      optionsData = gameOptions.getOptionsData();
      // Wraps backward: 0 goes to 2, otherwise curLanguage is decremented.
      if (optionsData.language == 0) {
        curLanguage = 2;
      }
      else {
        curLanguage--;
      }
      optionsData.language = curLanguage;
      gameOptions.dataGames.language = curLanguage;
      StartCoroutine(DoChangeLanguage());
    }
  }

  /// <summary>
  /// Title screen input. A on remote 0, or the keyboard A key, mutes the NPC, sends every title
  /// player to its place, hides the ball and plays the voice. It then moves to mode selection after
  /// a 2 s delay, with the state parked in Waiting.
  /// </summary>
  private void CheckIntroInput() {
    WiiRemote wiiState = WiiInput.GetControllerState(0);
    if (wiiState.deviceType == WiiDeviceType.NotConnected) {
      if (!debuggingActivation) { return; }
    } //If there is no WM connected we can still move to next screen for debugging

    if (wiiState.GetButtonDown(WiiButton.A) || Input.GetKeyDown(KeyCode.A)) {
      npcScript.DoMuteSound(true);
      currentScreen = MenuState.Waiting;
      for (short i = 0; i < playersScripts.Length; i++) {
        playersScripts[i].TakeYourPlace();
      }
      ballAnimation.Stop();
      ballAnimation.gameObject.renderer.enabled = false;
      HideButtons();
      sndManager.Play(voiceAllRun, Camera.main.transform);

      if (!Application.isEditor) {
        WiiInput.EnableDPD(0);
      }
      //Wait the time of the animation to show mode selection
      StartCoroutine(DoWaitAndChangeMyState(MenuState.ModeSelection, 2f, 1f));
      titleScreenPassed = true;
    }
  }

  /// <summary>
  /// Mode selection, one branch per frame in this priority. Free mode records non-tournament mode
  /// and runs the sign Out towards character selection. Tournament goes straight to the cup screen
  /// without a sign transition. Options, while its cooldown allows, snapshots the options and opens
  /// the options screen.
  /// </summary>
  private void DoCheckForPrincipalInput() {
    if (buttonFreeMode.down) {
      menu.SetGameMode(false);
      StartCoroutine(DoWaitAndChangeMyState(MenuState.Moving, 0.1f, 2f));
      currentScreen = MenuState.Waiting;
      buttonFreeMode.down = false;
    }
    else if (buttonTournamentMode.down) {
      menu.SetGameMode(true);
      HideButtons();
      DrawCupSelectionScreen();
      currentScreen = MenuState.CupSelection;
      buttonTournamentMode.down = false;
    }
    else if (buttonOptions.down && cooldownOptions) {
      cooldownOptions = false;
      buttonOptions.down = false;
      HideButtons();
      DrawOptionsScreen();
      previousOptionsData.language = optionsData.language;
      previousOptionsData.volumeMusic = optionsData.volumeMusic;
      previousOptionsData.volumeSFX = optionsData.volumeSFX;
      currentScreen = MenuState.Options;
    }
  }

  /// <summary>
  /// Cup screen for remote 0. Choosing a cup locks its button, unlocks the other, shows its model,
  /// enables Next and ends the frame's handling. Back clears the choice and returns to mode
  /// selection. Next or Plus moves towards character selection, but only with a cup chosen.
  /// </summary>
  private void DoCheckForCupSelectionInput() {
    WiiRemote wiiState = WiiInput.GetControllerState(0);
    if (wiiState.deviceType == WiiDeviceType.NotConnected) {
      return;
    } //If there is no WM connected quit here

    if (buttonSmallCup.down) {
      gamesSelected = smallCupGamesValue;
      buttonSmallCup.down = false;
      buttonSmallCup.LockButton(true);
      buttonBigCup.LockButton(false);
      smallRenderer.enabled = true;
      bigRenderer.enabled = false;
      buttonNext.enabled = true;
      buttonNext.guiTexture.enabled = true;
      return;
    }

    if (buttonBigCup.down) {
      gamesSelected = bigCupGamesValue;
      buttonBigCup.down = false;
      buttonBigCup.LockButton(true);
      buttonSmallCup.LockButton(false);
      smallRenderer.enabled = false;
      bigRenderer.enabled = true;
      buttonNext.enabled = true;
      buttonNext.guiTexture.enabled = true;
      return;
    }

    if (buttonBack.down || wiiState.GetButtonDown(WiiButton.Minus)) {
      buttonBack.Activate();
      //Hide all Cup Selection Buttons
      buttonBack.down = false;
      gamesSelected = 0;
      smallRenderer.enabled = false;
      bigRenderer.enabled = false;
      HideButtons();
      DrawTitleScreen();
      currentScreen = MenuState.ModeSelection;
    }

    if (buttonNext.down || wiiState.GetButtonDown(WiiButton.Plus)) {
      if (gamesSelected != 0) {
        buttonNext.Activate();
        smallRenderer.enabled = false;
        bigRenderer.enabled = false;
        buttonNext.down = false;
        StartCoroutine(DoWaitAndChangeMyState(MenuState.Moving, 0.1f, 2f));
        currentScreen = MenuState.Waiting;
      }
    }
  }

  /// <summary>
  /// Checks Back and Next in character selection and returns true only when neither fired, so
  /// Update goes on to per-slot picks. Back releases every slot and plays the camera back, aiming
  /// at the cup or mode screen by game mode. Next needs B not held; by remote Plus it also needs
  /// Next enabled and Minus not held.
  /// </summary>
  private bool DoCheckForSelectionInput() {
    WiiRemote wiiState = WiiInput.GetControllerState(0);
    if (wiiState.deviceType == WiiDeviceType.NotConnected) {
      return false;
    } //If there is no WM connected quit here

    if (buttonBack.down || wiiState.GetButtonDown(WiiButton.Minus)) {
      buttonBack.Activate();
      if (menu.GetGameMode()) {
        nextScreen = MenuState.CupSelection;
      }
      else {
        nextScreen = MenuState.ModeSelection;
      }
      for (byte i = 0; i < 4; i++) {
        ReleaseCharacter(i);
        if (!Application.isEditor) {
          WiiInput.DisableDPD(i);
        }
      }
      currentScreen = MenuState.Moving;
      cameraAnimation.Play("SelectionToPrincipal");
      buttonBack.down = false;
      buttonNext.down = false;
      HideButtons();
      commonControl.DisableCursors();

      return false;
    }
    else if ((buttonNext.down && !wiiState.GetButton(WiiButton.B)) || (buttonNext.enabled && wiiState.GetButtonDown(WiiButton.Plus) && !wiiState.GetButton(WiiButton.Minus) && !wiiState.GetButton(WiiButton.B))) {
      buttonNext.Activate();
      currentScreen = MenuState.End;
      buttonNext.down = false;
      if (!Application.isEditor) {
        for (uint i = 0; i < 4; i++) {
          WiiInput.DisableDPD(i);
        }
      }

      // Each slot without a pick gets the lowest free character at or above the last one handed
      // out, stored with false. E.g. with characters 1 and 3 taken, the first unpicked slot gets 0
      // and the next gets 2. Each pick took one character out, so free characters match the
      // unpicked slots.
      byte nextAvailablePlayers = 0;
      for (byte i = 0; i < 4; i++) {
        //If not is not a NPC
        if (!currentPlayers[i].npcPlayer) {
          while (!availablePlayers[nextAvailablePlayers]) {
            nextAvailablePlayers++;
          }
          availablePlayers[nextAvailablePlayers] = false;
          masterState.setPlayer(i, nextAvailablePlayers, false);
        }
      }
      HideButtons();
      currentPlayers = masterState.getSelectedPlayers();

      // humanPlayer copies each slot's npcPlayer flag from the refetched records, and
      // nonInvitedPlayer gets its negation.
      for (byte i = 0; i < 4; i++) {
        commonControl.humanPlayer[i] = currentPlayers[i].npcPlayer;
        masterState.nonInvitedPlayer[i] = !currentPlayers[i].npcPlayer;
      }

      // In tournament mode the cup size chosen earlier starts a new tournament before the scene is
      // left.
      if (menu.GetGameMode()) {
        TournamentManager tmanager = tournamentManager.GetComponent(typeof(TournamentManager)) as TournamentManager;
        tmanager.NewTournament(gamesSelected);
      }
      StartCoroutine(DoGoToBarrel());

      return false;
    }
    return true;
  }
  #endregion

  #region Draw Screen UI
  /// <summary>
  /// Shows Back, and shows Next only while playerNumber is above 0. A button's Normal animation
  /// restarts only when the button was disabled, so redrawing after each pick doesn't restart it.
  /// </summary>
  private void DrawCharacterSelection() {
    guiTextureCharSelection.enabled = true;
    if (!buttonBack.enabled) {
      buttonBack.myAnimation.Stop();
      buttonBack.DoPlayAnimation("Normal");
    }
    buttonBack.enabled = true;
    buttonBack.guiTexture.enabled = true;
    if (playerNumber <= 0) {
      buttonNext.guiTexture.enabled = false;
      buttonNext.enabled = false;
    }
    else {
      if (!buttonNext.enabled) {
        buttonNext.myAnimation.Stop();
        buttonNext.DoPlayAnimation("Normal");
      }

      buttonNext.guiTexture.enabled = true;
      buttonNext.enabled = true;
    }
  }

  /// <summary>
  /// Shows the three mode buttons and restarts their Normal animation on each call.
  /// </summary>
  private void DrawTitleScreen() {
    buttonFreeMode.enabled = true;
    buttonFreeMode.guiTexture.enabled = true;
    buttonFreeMode.DoPlayAnimation("Normal");

    buttonTournamentMode.enabled = true;
    buttonTournamentMode.guiTexture.enabled = true;
    buttonTournamentMode.DoPlayAnimation("Normal");

    buttonOptions.enabled = true;
    buttonOptions.guiTexture.enabled = true;
    buttonOptions.DoPlayAnimation("Normal");
  }

  /// <summary>
  /// Shows the options buttons, labels and bars unless time is stopped; slider drawing is governed
  /// separately by drawSliders.
  /// </summary>
  private void DrawOptionsScreen() {
    if (Time.timeScale != 0) {
      buttonCredits.enabled = true;
      buttonCredits.guiTexture.enabled = true;
      buttonCredits.DoPlayAnimation("Normal");

      buttonMinusLanguage.enabled = true;
      buttonMinusLanguage.guiTexture.enabled = true;
      buttonMinusLanguage.DoPlayAnimation("Normal");

      buttonPlusLanguage.enabled = true;
      buttonPlusLanguage.guiTexture.enabled = true;
      buttonPlusLanguage.DoPlayAnimation("Normal");

      buttonBack.enabled = true;
      buttonBack.guiTexture.enabled = true;
      buttonBack.DoPlayAnimation("Normal");

      guiTextureFlag.enabled = true;
      guiTextureFXVolume.enabled = true;
      guiTextureLanguage.enabled = true;
      guiTextureMusicVolume.enabled = true;
      musicVolumeBar.enabled = true;
      fxVolumeBar.enabled = true;
    }
  }

  /// <summary>
  /// Shows the cup screen and restores any earlier choice from gamesSelected, so Next is shown only
  /// when a cup is already chosen.
  /// </summary>
  private void DrawCupSelectionScreen() {
    buttonBigCup.enabled = true;
    buttonBigCup.guiTexture.enabled = true;
    buttonSmallCup.enabled = true;
    buttonSmallCup.guiTexture.enabled = true;

    buttonBack.enabled = true;
    buttonBack.guiTexture.enabled = true;

    guiTextureCupSelection.enabled = true;

    if (gamesSelected == smallCupGamesValue) {
      buttonSmallCup.LockButton(true);
      buttonBigCup.LockButton(false);
      smallRenderer.enabled = true;
      bigRenderer.enabled = false;
      buttonNext.enabled = true;
      buttonNext.guiTexture.enabled = true;
    }

    if (gamesSelected == bigCupGamesValue) {
      buttonBigCup.LockButton(true);
      buttonSmallCup.LockButton(false);
      smallRenderer.enabled = false;
      bigRenderer.enabled = true;
      buttonNext.enabled = true;
      buttonNext.guiTexture.enabled = true;
    }

    if (gamesSelected == 0) {
      buttonBigCup.LockButton(false);
      buttonSmallCup.LockButton(false);
      smallRenderer.enabled = false;
      bigRenderer.enabled = false;
    }
  }
  #endregion
}
