/*
 * Runs the end-of-match ranking screen. Awake reads the last results and each player's place from
 * the tournament manager or the menu, depending on game mode. Start then mounts each selected
 * character on a stand container and maps containers and HUD textures to display slots through
 * indexPositions. Coroutines stagger the reveal: DoShowElements brings in places and scores,
 * DoAnimateAndPlaySounds enables the buttons and plays happy or sad reactions, and in tournament
 * mode ChangeHUD swaps the score panels for medals. Update tracks the pointer and polls the
 * buttons, and leaving sets lockSnd so pending coroutines quit at their next check before the next
 * level loads.
 */
using System.Collections;
using UnityEngine;

public class RankingManager : MonoBehaviour
{
    #region References & Variables
    /// <summary>
    /// Indexed by characterNumber, not by player slot, so each model is found through
    /// characters[slot].characterNumber.
    /// </summary>
    public Transform[] characterInstances;
    /// <summary>
    /// One container per player slot (0-3); Start parents that player's character model into it.
    /// </summary>
    public Transform[] parentContainer;
    /// <summary>
    /// Display slots; slot a receives parentContainer[indexPositions[a]], so the stand order comes
    /// from indexPositions.
    /// </summary>
    public Transform[] playerPositions;
    
    private TournamentManager tournamentManager;
    private Menu menuManager;
    public TitleScreenParticles[] winnerParticles;
    private GameStateMaster gameStateMaster;
    private selectedPlayer[] characters;
    
    public AudioClip sndRanking;
    public AudioClip sndFireworks;
    
    public RankingType myType;
    
    private CommonRemoteControl remoteControl;
    private FaceChanger faceChanger;
    
    /* Audio */
    private AudioManager sndManager;
    /// <summary>
    /// One voice source per player slot, filled when that player's reaction plays in
    /// DoAnimateAndPlaySounds.
    /// </summary>
    private AudioSource[] voiceSources = new AudioSource[4];
    private MessageContainer messageContainer; 
    
    /* Textures */
    public GUITexture[] t_Places;
    public GUITexture[] t_BGs;
    public GUITexture[] t_Medals;
    public GUITexture t_Title;
    public GUIText[] t_Score;
    public CommonButtonBehavior nextButton;
    public CommonButtonBehavior retryButton;
    
    public Texture[] t_BGTextures;
    public Texture[] t_PlaceTextures;
    public Texture[] t_MedalsTextures;
    
    public GameObject fadeInTournament;
    public GameObject fadeInMenu;
    
    /* Miscelaneous */
    private Vector3 BGScale;
    private Vector3 titleScale;
    
    public string[] textToBeDisplayed;
    /// <summary>
    /// Per player slot, the 1-based place; 1 triggers the winner reaction, and subtracting 1
    /// indexes the place and medal textures, so values must run from 1 to those arrays' lengths.
    /// </summary>
    public byte[] nativePositions;
    /// <summary>
    /// For each display slot, which player slot is shown there; for example {2,0,1,3} puts player
    /// 2's container, background, place and score text in slot 0.
    /// </summary>
    public byte[] indexPositions;
    
    public Texture t_Cursor;
    /// <summary>
    /// Fraction of screen height, used for both cursor width and height so the cursor stays square.
    /// </summary>
    private float cursorSize = 0.08f;
    private Vector3 pos;
    private Vector2 texturePos;
    /// <summary>
    /// In tournament mode the first Next press swaps the HUD to medals and clears this flag, so the
    /// second press leaves the scene.
    /// </summary>
    private bool firstNext = true;
    /// <summary>
    /// When true, OnGUI skips drawing the cursor.
    /// </summary>
    private bool killCursor;
    
    /// <summary>
    /// Delay between one player's reaction and the next in DoAnimateAndPlaySounds, and again after
    /// the last.
    /// </summary>
    private float timePerCharacter;
    
    public AudioClip[] sndVoicesHappy;
    public AudioClip[] sndVoicesSad;
    /// <summary>
    /// Set when leaving the scene; every pending coroutine checks it after a wait and stops early,
    /// so no reaction or HUD change starts during the exit.
    /// </summary>
    private bool lockSnd;
    private GameOptions gameOptions;
    /// <summary>
    /// Saved in Start before the FX volume is lowered, and written back before the next level
    /// loads.
    /// </summary>
    private float originalMasterFXVolume;
    #endregion
    
    #region Awake
    void Awake()
    {
        tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
        gameStateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
        gameOptions = FindObjectOfType(typeof(GameOptions)) as GameOptions;
        menuManager = FindObjectOfType(typeof(Menu)) as Menu;
        // Indexed by player slot; every loop here assumes exactly four entries.
        characters = gameStateMaster.getSelectedPlayers();
        remoteControl = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
        
        // A true game mode is treated as a tournament; Start maps it to
        // RankingType.TournamentGame.
        if(menuManager.GetGameMode())
        {
            textToBeDisplayed = tournamentManager.GetLastResult();
            nativePositions = tournamentManager.GetPlayersPosition();
        }
        else
        {
            textToBeDisplayed = menuManager.GetLastResult();
            nativePositions = menuManager.GetPlayersPosition();
        }
        
        // Pointer input is switched on only outside the editor; RetryLevel and GoToEnd switch it
        // off again before loading a level.
        if (!Application.isEditor) { WiiInput.EnableDPD(0); }
    }
    #endregion
    //End of Awake
    
    #region Start
    void Start()
    {
        // Get Audio Manager
        messageContainer = FindObjectOfType(typeof(MessageContainer)) as MessageContainer;
        sndManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
        originalMasterFXVolume = sndManager.masterFXVolume;
        // Lowers effects to 80% for this screen; the saved value is restored on exit.
        sndManager.masterFXVolume *= 0.8f;
        faceChanger = FindObjectOfType(typeof(FaceChanger)) as FaceChanger;
        
        if(menuManager.GetGameMode())
        {
            myType = RankingType.TournamentGame;
            // Tournaments offer no retry, so the retry button is turned off for the whole screen.
            retryButton.enabled = false;
            retryButton.guiTexture.enabled = false;
        }
        else
        {    myType = RankingType.FreeGame; }
        
        // Position characters on stand
        for(byte a = 0; a < 4; a++)
        {
            // characterNumber picks the model, and container a belongs to player slot a.
            byte index = (byte)characters[a].characterNumber;            
            characterInstances[index].parent = parentContainer[a];
            characterInstances[index].localPosition = Vector3.zero;
            characterInstances[index].localRotation = Quaternion.identity;
        }
        
        // Position parent containers (for characters) on the final positions
        for(byte a = 0; a < 4; a++)
        {
            // Moves player slot indexPositions[a]'s container onto display slot a, keeping the
            // model in step with the HUD texts below.
            parentContainer[indexPositions[a]].parent = playerPositions[a];
            parentContainer[indexPositions[a]].localPosition = Vector3.zero;
            parentContainer[indexPositions[a]].localRotation = Quaternion.identity;
            
            t_BGs[a].texture = t_BGTextures[indexPositions[a]];
            // For example, nativePositions[2] = 1 selects texture index 0, the first-place
            // graphic.
            t_Places[a].texture = t_PlaceTextures[nativePositions[indexPositions[a]] - 1];
            t_Medals[a].texture = t_MedalsTextures[nativePositions[indexPositions[a]] - 1];
            t_Score[a].text = textToBeDisplayed[indexPositions[a]];            
            
            faceChanger.ChangeExpressionTo((ChavoCharacters)a,Expressions.Sonrisa);
            // The idle loop plays until the reactions start one second later.
            characterInstances[(int)characters[a].characterNumber].animation["IdleWait"].wrapMode = WrapMode.Loop;
            characterInstances[(int)characters[a].characterNumber].animation.Play("IdleWait");
        }
        
        StartCoroutine( DoAnimateAndPlaySounds() );
        
        // Buttons and cursor stay hidden until DoAnimateAndPlaySounds turns them on after one
        // second.
        nextButton.guiTexture.enabled = false;
        nextButton.enabled = false;
        retryButton.guiTexture.enabled = false;
        retryButton.enabled = false;
        killCursor = true;
        
        remoteControl.DisableCursors();
        StartCoroutine(DoShowElements());        
        sndManager.PlayMusic(sndRanking,Camera.main.transform,.8f,1.0f,false,false);
        
        // Set sensitivity
        Vector2 mouseSensitivity = new Vector2(1.0f, 1.0f);
        WiiInput.SetMouseSensitivity(mouseSensitivity);
        // Maps the A button to mouse button 0 so button clicks work from the remote.
        WiiInput.SetMouseButtonMapping(0, WiiButton.A);
    }
    #endregion
    //End of Start()
    
    #region DoAnimateAndPlaySounds
    IEnumerator DoAnimateAndPlaySounds()
    {
        yield return new WaitForSeconds(1);
        // If the player already left during the wait, nothing more is shown.
        if(lockSnd){yield break;}
        
        nextButton.guiTexture.enabled = true;
        nextButton.enabled = true;
        // Retry appears only in free games.
        if(!menuManager.GetGameMode())
        {
            retryButton.guiTexture.enabled = true;
            retryButton.enabled = true;
        }
        killCursor = false;
        
        for(byte a = 0; a < 4; a++)
        {
            // Each player in first place gets the happy reaction, so a tie gives several winners;
            // everyone else gets the sad one.
            if(nativePositions[a] == 1)
            {
                faceChanger.ChangeExpressionTo((ChavoCharacters)characters[a].characterNumber,Expressions.Festejo);
                characterInstances[(int)characters[a].characterNumber].animation.Play("HappyStart");
                voiceSources[a] = sndManager.Play(sndVoicesHappy[(int)characters[a].characterNumber],Camera.main.transform,.6f,1.0f,false,false);
                // Switches to the looping clip once the start clip has finished.
                StartCoroutine(DoCallHappyLoopAnimation(a));
            }
            else
            {
                faceChanger.ChangeExpressionTo((ChavoCharacters)characters[a].characterNumber,Expressions.Trizteza);
                characterInstances[(int)characters[a].characterNumber].animation.Play("SadStart");
                voiceSources[a] = sndManager.Play(sndVoicesSad[(int)characters[a].characterNumber],Camera.main.transform,.6f,1.0f,false,false);
                StartCoroutine(DoCallSadLoopAnimation(a));
            }
            // Staggers the reactions, one player at a time.
            yield return new WaitForSeconds(timePerCharacter);
        }
        yield return new WaitForSeconds(timePerCharacter);
    }
    #endregion
    //End of DoAnimateAndPlaySounds()
    
    #region DoCallHappyLoopAnimation()
    IEnumerator DoCallHappyLoopAnimation(byte index)
    {
        // Waits for the length of the HappyStart clip, then switches to HappyLoop, which loops.
        yield return new WaitForSeconds(characterInstances[(int)characters[index].characterNumber].animation["HappyStart"].length);
        if(lockSnd){yield break;}
        
        characterInstances[(int)characters[index].characterNumber].animation["HappyLoop"].wrapMode = WrapMode.Loop;
        characterInstances[(int)characters[index].characterNumber].animation.Play("HappyLoop");
        // Particles are indexed by player slot, not by character.
        winnerParticles[index].ParticlesActivation(true);
    }
    #endregion
    // end of DoCallHappyLoopAnimation()
    
    #region DoCallSadLoopAnimation()
    IEnumerator DoCallSadLoopAnimation(byte index)
    {
        yield return new WaitForSeconds(characterInstances[(int)characters[index].characterNumber].animation["SadStart"].length);
        if(lockSnd){yield break;}
        
        characterInstances[(int)characters[index].characterNumber].animation["SadLoop"].wrapMode = WrapMode.Loop;
        characterInstances[(int)characters[index].characterNumber].animation.Play("SadLoop");
    }
    #endregion
    // end of DoCallSadLoopAnimation()
    
    void Update()
    {
        // Pointer position as a fraction of the screen (0 to 1); OnGUI turns it back into pixels.
        pos = new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0);
        CheckButtons();
    }
    
    #region CheckButtons()
    void CheckButtons()
    {
        // Input is ignored while the remote-disconnected message or an input block is active.
        if(messageContainer.curMessage == ChavoMessageType.WiimoteNonConnected || messageContainer.auxMessage == ChavoMessageType.BlockInput)
        { return; }
        
        var controller = WiiInput.GetControllerState(0);
        
        // Next counts as pressed when clicked (down flag) or when Plus is pressed while it is
        // enabled; the three branches handle the first tournament press (ChangeHUD), the second
        // tournament press (GoToEnd "Tournament") and a free game (GoToEnd "MainMenu").
        if ((nextButton.down == true || (controller.GetButtonDown(WiiButton.Plus) && nextButton.enabled))&&(myType == RankingType.TournamentGame)&&firstNext)
        {
            nextButton.Activate();
            // Clearing the flag uses up the press, so it runs only once.
            nextButton.down = false;
            
            // Cleared before the coroutine starts so a later press takes the second branch.
            firstNext = false;
            StartCoroutine(ChangeHUD());
        }
        else if ((nextButton.down == true || (controller.GetButtonDown(WiiButton.Plus) && nextButton.enabled))&&(myType == RankingType.TournamentGame)&&!firstNext)
        {
            nextButton.Activate();
            nextButton.down = false;
            
            nextButton.guiTexture.enabled = false;
            // Stops any reveal coroutines still waiting from starting new animations or sounds.
            lockSnd = true;
            StartCoroutine(GoToEnd("Tournament"));
        }
        else if ((nextButton.down == true || (controller.GetButtonDown(WiiButton.Plus) && nextButton.enabled))&&(myType == RankingType.FreeGame))
        {
            nextButton.Activate();
            nextButton.down = false;
            
            nextButton.guiTexture.enabled = false;
            lockSnd = true;
            StartCoroutine(GoToEnd("MainMenu"));
        }
        
        // Retry responds only to its own down flag, not to a remote button.
        if(retryButton.down == true)
        {
            lockSnd = true;
            retryButton.down = false;
            StartCoroutine(RetryLevel());
        }
    }
    #endregion
    //End of CheckButtons()
    
    #region RetryLevel()
    IEnumerator RetryLevel()
    {
        // Hides the HUD, fades out, pauses audio and reloads the level stored in levelToBeLoaded.
        t_Title.enabled = false;
        
        nextButton.LockButton(true);
        nextButton.guiTexture.enabled = false;
        
        retryButton.LockButton(true);
        retryButton.guiTexture.enabled = false;
        
        for(byte a = 0; a < 4; a++)
        {
            t_Places[a].enabled = false;
            t_BGs[a].enabled = false;
            t_Score[a].enabled = false;
        }
        killCursor = true;
        
        if(fadeInMenu){fadeInMenu.active = true;}
        
        yield return new WaitForSeconds(1);
        // Audio is paused and given half a second before the scene is unloaded.
        AudioListener.pause = true;yield return new WaitForSeconds(0.5f);
        
        // Restores the FX volume lowered in Start before it carries into the next level.
        sndManager.masterFXVolume = originalMasterFXVolume;
        DestroyScene();
        if (!Application.isEditor) { WiiInput.DisableDPD(0); }
        gameStateMaster.iWillBeLoadingALevel(); Application.LoadLevel(gameStateMaster.levelToBeLoaded);
    }
    #endregion
    // end of RetryLevel()
    
    #region GoToEnd()
    IEnumerator GoToEnd(string nextScene)
    {
        t_Title.enabled = false;
        
        nextButton.LockButton(true);
        nextButton.guiTexture.enabled = false;
        
        retryButton.LockButton(true);
        retryButton.guiTexture.enabled = false;
        
        for(byte a = 0; a < 4; a++)
        {
            t_Places[a].enabled = false;
            t_BGs[a].enabled = false;
            t_Score[a].enabled = false;
            if(myType == RankingType.TournamentGame)
            {
                // Medal outros play only in tournament mode, where ChangeHUD showed the medals.
                t_Medals[a].transform.parent.animation.Play("Outro");
            }
        }
        
        if(myType == RankingType.TournamentGame)
        { yield return new WaitForSeconds(t_Medals[0].transform.parent.animation["Outro"].length); }
        
        for(byte a = 0; a < 4; a++) { t_Medals[a].enabled = false; }
        
        killCursor = true;
        
        if(myType == RankingType.TournamentGame && fadeInTournament)
        {   fadeInTournament.active = true; }
        if(myType == RankingType.FreeGame && fadeInMenu)
        {   fadeInMenu.active = true; }
        
        yield return new WaitForSeconds(1);
        AudioListener.pause = true;yield return new WaitForSeconds(0.5f);
        
        sndManager.masterFXVolume = originalMasterFXVolume;
        DestroyScene();
        if (!Application.isEditor) { WiiInput.DisableDPD(0); }
        
        // Routes to the tournament scene, or to the main menu via the reset check below.
        if(nextScene == "Tournament") 
        {   
            gameStateMaster.iWillBeLoadingALevel(); Application.LoadLevel(nextScene);
        }
        if(nextScene=="MainMenu")
        {
            // After enough games, saves the player setup to PlayerPrefs and loads the "Executor"
            // scene instead of the menu.
            if (menuManager.gamesPlayed >= menuManager.amountOfGamesNeededForReset)
            {
                PlayerPrefs.SetInt("InitialScene",0);
                
                for (int i=0;i<4;i++)
                {
                    // Keys are built per slot, for example "P0Char", "P0Status", "P0NonInvited"
                    // for slot 0.
                    PlayerPrefs.SetInt("P"+i+"Char", (int)characters[i].characterNumber);
                    PlayerPrefs.SetInt("P"+i+"Status", characters[i].npcPlayer?1:0);
                    PlayerPrefs.SetInt("P"+i+"NonInvited", gameStateMaster.nonInvitedPlayer[i]?1:0);
                }
                // setting this flag for the executor to activate the replugged wiimotes check
                PlayerPrefs.SetInt("ControlFlag",1);
                PlayerPrefs.SetInt("CharacterSelection",0);
                // Stores the last game played from the menu.
                PlayerPrefs.SetInt("LastGame",menuManager.GetLastGame());

                yield return new WaitForSeconds(0.5f);
                gameStateMaster.iWillBeLoadingALevel();
                Application.LoadLevel("Executor");
            }
            else
            {
                gameStateMaster.iWillBeLoadingALevel();
                Application.LoadLevel(nextScene);
            }            
        }
    }
    #endregion
    // end of GoToEnd()
    
    #region OnGUI
    void OnGUI()
    {  
        // cursor size defs
        float cursorsize_x = cursorSize * Screen.height;
        // Both sides come from screen height, so the cursor stays square.
        float cursorsize_y = cursorSize * Screen.height;

        // look for mouse position
        if(pos.x != 0 || pos.y != 0)
        {
            texturePos.x = pos.x;
            texturePos.y = pos.y;
        }
        
        // Cursor position calcs
        float xPos = texturePos.x * Screen.width - (cursorsize_x * 0.5f);
        // GUI y counts from the top, so the height is flipped; for example, on a 480-pixel screen
        // with pos.y 0.75 and a 38.4 cursor, yPos = 480 - 360 - 19.2 = 100.8.
        float yPos = Screen.height - (texturePos.y * Screen.height) - (cursorsize_y * 0.5f);

        // Draw / or Dont Draw!
        if (!killCursor && Time.timeScale!=0)
        {
            Rect dotRect = new Rect(xPos, yPos , cursorsize_x, cursorsize_y );
            GUI.DrawTexture(dotRect, t_Cursor);
        }
    }
    #endregion
    // end of OnGUI()
    
    #region DestroyScene
    void DestroyScene()
    {
        AudioListener.pause = true;
        
        // Expects a RankingLanguageManager in the scene and releases its bundle before the level
        // assets are unloaded.
        RankingLanguageManager rankManager = FindObjectOfType(typeof(RankingLanguageManager)) as RankingLanguageManager;
        rankManager.KillBundle();
        Application.UnloadLevelAssets(Application.loadedLevelName, false);
    }
    #endregion // End of DestroyScene()
    
    #region DoUpdateXPosition()
    /// <summary>
    /// Changes only the local x of the object, keeping y and z.
    /// </summary>
    void DoUpdateXPosition(GameObject obj, float xPos)
    {
        Vector3 position = obj.transform.localPosition;
        position.x = xPos;
        obj.transform.localPosition = position;
    }
    #endregion
    // end of DoUpdateXPosition()
    
    #region DoShowElements()
    IEnumerator DoShowElements()
    {
        // Runs half a second after the reactions are scheduled to start; backgrounds appear at
        // first only in free games.
        yield return new WaitForSeconds(1.5f);
        if(lockSnd){yield break;}
        
        t_Title.enabled = true;
        
        for(byte a = 0; a < 4; a++)
        {
            t_Places[a].enabled = true;
            if(myType == RankingType.FreeGame){t_BGs[a].enabled = true;}
        }
        
        for(byte a = 0; a < 4; a++)
        {
            t_BGs[a].transform.parent.animation.Play("Intro");
            t_Places[a].transform.parent.animation.Play("Intro");
        }
        
        // Waits for the first background's intro length before showing the score texts.
        yield return new WaitForSeconds(t_BGs[0].transform.parent.animation["Intro"].length);
        if(lockSnd){yield break;}
        
        for(byte a = 0; a < 4; a++)
        {
            t_Score[a].enabled = true;
        }
    }
    #endregion
    //End of DoShowElements()
    
    #region ChangeHUD()
    IEnumerator ChangeHUD()
    {
        // Locks both buttons during the transition so Next cannot fire twice.
        nextButton.LockButton(true);
        nextButton.guiTexture.enabled = false;
        retryButton.LockButton(true);
        retryButton.guiTexture.enabled = false;
        
        for(byte a = 0; a < 4; a++)
        {
            t_BGs[a].transform.parent.animation.Play("Outro");
            t_Places[a].transform.parent.animation.Play("Outro");
            t_Score[a].enabled = false;
        }
        
        // Waits for the panel outro, then hides the panels after a pause.
        yield return new WaitForSeconds(t_BGs[0].transform.parent.animation["Outro"].length);
        if(lockSnd){yield break;}
        
        for(byte a = 0; a < 4; a++)
        {
            t_BGs[a].enabled = false;
            t_Places[a].enabled = false;
        }
        
        yield return new WaitForSeconds(0.5f);
        if(lockSnd){yield break;}
        
        // Swaps the score panels for medals and plays their intro.
        for(byte a = 0; a < 4; a++)
        {
            t_BGs[a].enabled = false;
            t_Places[a].enabled = false;
            t_Score[a].enabled = false;
            t_Medals[a].enabled = true;
            t_Medals[a].transform.parent.animation.Play("Intro");
        }
        
        yield return new WaitForSeconds(0.5f);
        if(lockSnd){yield break;}
         
        // Re-enables Next; since firstNext is already false, the next press leaves the scene.
        nextButton.guiTexture.enabled = true;
        nextButton.LockButton(false);
        // Retry comes back only outside tournament mode.
        if(!menuManager.GetGameMode())
        {
            retryButton.guiTexture.enabled = true;
            retryButton.LockButton(false);
        }
    }
    #endregion
    //End of ChangeHUD()
}
