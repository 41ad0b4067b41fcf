/*
 * Runs a minigame's HUD: Ready, Start and Finish banners, a pause menu with an exit confirmation
 * and a drawn cursor, and the end-of-game switch to the Ranking level. Start finds every
 * collaborator with FindObjectOfType, then loads language textures from a bundle. GameState is the
 * shared state: Ready, Finish and Pause act only from Idle, and DoBlink returns the HUD to Idle
 * after its banners. GameState is also cast to int to index GUIElements and Sounds, which
 * ChangeLanguageProps fills in the order Ready, Start, Finish. EndCoroutine fades, unloads this
 * HUD's bundle and every found minigame's bundles, then loads Ranking.
 */
using UnityEngine;
using System.Collections;

public class HudManager : MonoBehaviour
{
	#region Private variables
	
	public Texture					t_Cursor;
	/// <summary>
	/// Banner height as a fraction of the screen, used only to centre it vertically: topCorner =
	/// 0.5 - 0.35 * 0.5 = 0.325.
	/// </summary>
	private float					sizeH = 0.35f;
	/// <summary>
	/// Banner width fractions: at 640x480 the aspect (height/width) is 0.75, so the width is 0.5333
	/// * 640 ≈ 341 px; at 1280x720 it is 0.5625, below 0.7, so 0.71 * 1280 ≈ 909 px is used.
	/// </summary>
	private float					size4x3 = 0.5333f;
	private float					size16x9 = 0.7100f;
	/// <summary>
	/// Added to the language value to form the ushort id for the HUD bundle; ChangeLanguageProps
	/// and KillBundle must build the same id and path.
	/// </summary>
	private int 					idOffset = 144;
	
	#endregion
	#region Public variables
	
	public	GameObject				fadePause;
	[HideInInspector]
	public	PauseFade				fadePauseScript;
	public float					totalTime = 2000;
	public GameObject				fadeWhite;
	private float					curTopCorner;
	//GUI elements
	public	Texture[]				GUIElements = new Texture[3];
	public GUITexture 				titleLabel;
	public CommonButtonBehavior 	retryButton;
	public CommonButtonBehavior 	exitButton;
	public CommonButtonBehavior 	resumeButton;
	public CommonButtonBehavior		affirmativeButton;
	public CommonButtonBehavior 	negativeButton;
	public GUITexture 				messageButton;
	public GUITexture 				questionLabel;
	private MessageContainer		messageContainer;
	
	public	AudioClip[]				Sounds = new AudioClip[3];
	
	//Language related properties
	private AssetBundle 			languageBundle;
	private OptionsData				optionsData;
	private GameOptions				gameOptions;
	
	public 	string					gameName = "";
	
	private float 					boxLenght;
	
	public GameObject				GameGUI;
	
	/// <summary>
	/// Set by End and HidePauseButtons to stop OnGUI drawing the pause cursor; nothing here sets it
	/// back to false.
	/// </summary>
	private bool killCursor;
	
	#endregion	
	#region Instances
	private Vector2					screenSize;
	
	private Menu					mainMenuSettings;
	private GameStateMaster			masterState;
	private AudioManager			sndManager;
	/// <summary>
	/// Shared HUD state; starts Idle and is cast to int to pick banner textures and sounds.
	/// </summary>
	private HUDState				GameState = HUDState.Idle;
	private CommonRemoteTexturesController		textureController;


	
	/// <summary>
	/// Set true by DoBlink when the Start banner ends; nothing here resets it.
	/// </summary>
	public bool 					readyDone;
	/// <summary>
	/// Set true by DoBlink when the Finish banner ends; nothing here resets it.
	/// </summary>
	public bool 					endDone;
	
	/// <summary>
	/// Each minigame reference is found in Start and stays null when that minigame is not in the
	/// scene, so KillBundle checks each before use.
	/// </summary>
	TurnHandler						vacasScript;
	ParesGameState					paresGameState;
	PozoleGameState					pozoleGameState;
	ArosGameState					arosGameState;
	LaTraesGameState				laTraesGameState;
	DardosGameState					dardosGameState;
	BarrilanchaGameState			barrilanchaGameState;
	GGlobosGameState				guerraGlobosGameState;
	FrioCerebralGameState			frioCerebralGameState;
	SillasGameState					sillasGameState;
	RalnevexGameState				ralnevexGameState;
	SaltaLaCuerdaManager			saltaLaCuerdaGameState;
	CazaTesorosGameState			cazaTesorosGameState;
	TendederoManager				tendederoGameState;
	TournamentDice					tournamentDice;
	
	#endregion

	#region Cursor Varables
	private float 					topCorner = 0.40f;
	private float 					cursorSize = 0.10f;
	private Vector3 				pos = Vector3.zero;
	private Vector2 				texturePos = Vector2.zero;
	#endregion
	
	private void Awake()
	{
		// DoBlink plays banner sounds through this manager.
		sndManager = (AudioManager) FindObjectOfType( typeof(AudioManager) );
		transform.position = Vector3.zero;
		
		if(fadePause)
			fadePauseScript = (PauseFade)fadePause.GetComponent(typeof(PauseFade));
	}
	
	//Public funcitons
	
	//Sets the HUD to the ready state and sets a new texture and starts the animation
	public void Ready() 
	{
		// Ignored unless Idle, so a call during a banner or while paused is dropped.
		if(GameState == HUDState.Idle)
		{	
			GameState = HUDState.Ready;
			StartCoroutine(DoBlink());
		}
		
	}
	
	//Sets the HUD to the finished state and sets a new texture and starts the animation
	public void Finish()		
 	{
		// Same Idle guard as Ready; DoBlink then ends in Idle with endDone set instead of
		// chaining.
		if(GameState == HUDState.Idle)
		{
			GameState = HUDState.Finish;
			StartCoroutine(DoBlink());
		}
	}
	
	//Sets or clears the HUD pause state and shows or hides the pause buttons
	public void Pause(bool flag)		
	{
		
		// While paused the common HUD is disabled and moved to (100,100,100), out of the way;
		// resuming puts it back at the origin.
		CommonHUD c_CommonHUD = (CommonHUD)FindObjectOfType(typeof(CommonHUD));
		
		// Pausing only works from Idle and resuming only from Pause, so repeated calls with the
		// same flag do nothing.
		if(GameState == HUDState.Idle && flag != false)
		{
			if(c_CommonHUD)
			{
				c_CommonHUD.enabled = false;
				c_CommonHUD.transform.position = new Vector3(100,100,100);
			}
			
			GameState = HUDState.Pause;		
			Input.mousePosition = Vector3.zero;
			
			StartCoroutine(ButtonActivation(true));
		}
		else if(GameState == HUDState.Pause && !flag)
		{
			if(c_CommonHUD)
			{
				c_CommonHUD.transform.position = Vector3.zero;
				c_CommonHUD.enabled = true;
			}
			
			GameState = HUDState.Idle;	
			
			StartCoroutine(ButtonActivation(false));
		}
		
	}
	
	IEnumerator ButtonActivation(bool flag)
	{
		titleLabel.enabled = flag;
		
		// When showing, Retry appears only if GetGameMode returns false; when hiding, !flag
		// short-circuits, so mainMenuSettings is not read.
		if(!flag || !mainMenuSettings.GetGameMode())
		{
			retryButton.enabled = flag;
			retryButton.guiTexture.enabled = flag;
		}
		
		exitButton.enabled = flag;
		exitButton.guiTexture.enabled = flag;
		resumeButton.enabled = flag;
		resumeButton.guiTexture.enabled = flag;
		
		// The confirmation buttons are only hidden here; OnGUI shows them after Exit is pressed.
		if(!flag)
		{
			affirmativeButton.enabled = false;
			affirmativeButton.guiTexture.enabled = false;
			questionLabel.enabled = false;
			negativeButton.enabled = false;
			negativeButton.guiTexture.enabled = false;
		}
		
		yield return new WaitForEndOfFrame();
	}
	
	//returns the current GML state
	public HUDState GetState()				
	{
		return GameState;
	}
	public void End()		
	{
		killCursor = true;
		StartCoroutine(EndCoroutine());
	}
	/// <summary>
	/// Unlike ButtonActivation, this locks the buttons through LockButton instead of disabling the
	/// components, and also stops the cursor.
	/// </summary>
	public void HidePauseButtons()
	{
		titleLabel.enabled = false;

		retryButton.LockButton(true);
		retryButton.guiTexture.enabled = false;

		exitButton.LockButton(true);
		exitButton.guiTexture.enabled = false;

		resumeButton.LockButton(true);
		resumeButton.guiTexture.enabled = false;

		affirmativeButton.LockButton(true);
		affirmativeButton.guiTexture.enabled = false;

		questionLabel.enabled = false;

		negativeButton.LockButton(true);
		negativeButton.guiTexture.enabled = false;

		killCursor = true;

	}
	
	public void KillBundle()
	{
		// Rereads the options so the unload path and id match the language the bundle was loaded
		// with.
		optionsData = gameOptions.getOptionsData();
		
		WiiDVDFile.UnloadAssetBundle(
			"/Bundles/HudManager/HudManager" + optionsData.language.ToString() + ".unity3d",
			(ushort)(optionsData.language+idOffset) );

		if(vacasScript)
			vacasScript.UnloadTextures();
		if(paresGameState)
			paresGameState.KillBundle();
		if(pozoleGameState)
			pozoleGameState.bundleScript.KillBundle();
		if(arosGameState)
			arosGameState.bundleScript.KillBundle();
		if(laTraesGameState)
			laTraesGameState.bundleScript.KillBundle();
		if(dardosGameState)
			dardosGameState.dardosLoadSoundBundles.KillBundle();
		if(barrilanchaGameState)
			barrilanchaGameState.barrilanchaLoadSoundBundles.KillBundle();
		if(guerraGlobosGameState)
			guerraGlobosGameState.gGlobosLoadSoundBundles.KillBundle();
		if(frioCerebralGameState)
			frioCerebralGameState.fcLoadSoundBundles.KillBundle();
		if(sillasGameState)
			sillasGameState.bundleScript.KillBundle();
		if(ralnevexGameState)
			ralnevexGameState.ralnevexLoadSoundBundles.KillBundle();
		if(saltaLaCuerdaGameState)
			saltaLaCuerdaGameState.saltaLaCuerdaLoadSoundBundles.KillBundle();
		if(cazaTesorosGameState)
			cazaTesorosGameState.cazaTesorosLoadSoundBundles.KillBundle();
		if(tendederoGameState)
			tendederoGameState.tendederoLSB.KillBundle();
		if(tournamentDice)
			tournamentDice.DestroyDiceSound();
		
	}
	
	private void DestroyScene()
	{
		KillBundle();
		
		// Runs after KillBundle, so bundles are released before the level's assets are unloaded.
		Application.UnloadLevelAssets(Application.loadedLevelName, false);
	}
	
	private bool ChangeLanguageProps()
	{
		// Needs gameOptions and masterState, so it can only run after Start has found them.
		optionsData = gameOptions.getOptionsData();
		
		languageBundle = WiiDVDFile.LoadAssetBundle("/Bundles/HudManager/HudManager" + optionsData.language.ToString() + ".unity3d", 
				(ushort)(optionsData.language+idOffset), 65535,masterState.smallLanguageBuffer);
			
		// If the bundle fails to load, nothing is replaced and the textures set in the inspector
		// stay; Start ignores the returned false.
		if(languageBundle)
		{
			
			titleLabel.texture = 				languageBundle.Load("Pause", typeof(Texture)) as Texture;
			GUIElements[0] = 					languageBundle.Load("Ready", typeof(Texture)) as Texture;
			GUIElements[1] = 					languageBundle.Load("Start", typeof(Texture)) as Texture;
			GUIElements[2] = 					languageBundle.Load("Finish", typeof(Texture)) as Texture;

			retryButton.mouseNormalTexture = 	languageBundle.Load("Retry_Off", typeof(Texture)) as Texture;
			retryButton.mouseClickTexture = 	languageBundle.Load("Retry_On", typeof(Texture)) as Texture;
			// Each button shows its normal texture right away; the click texture is only stored on
			// the button.
			retryButton.guiTexture.texture = 	retryButton.mouseNormalTexture;

			exitButton.mouseNormalTexture = 	languageBundle.Load("Exit_Off", typeof(Texture)) as Texture;
			exitButton.mouseClickTexture = 		languageBundle.Load("Exit_On", typeof(Texture)) as Texture;
			exitButton.guiTexture.texture = 	exitButton.mouseNormalTexture;
			
			resumeButton.mouseNormalTexture = 	languageBundle.Load("Return_Off", typeof(Texture)) as Texture;
			resumeButton.mouseClickTexture = 	languageBundle.Load("Return_On", typeof(Texture)) as Texture;
			resumeButton.guiTexture.texture = 	resumeButton.mouseNormalTexture;
			
			affirmativeButton.mouseNormalTexture = 	languageBundle.Load("Yes_Off", typeof(Texture)) as Texture;
			affirmativeButton.mouseClickTexture = languageBundle.Load("Yes_On", typeof(Texture)) as Texture;
			affirmativeButton.guiTexture.texture = 	affirmativeButton.mouseNormalTexture;
			
			negativeButton.mouseNormalTexture = 	languageBundle.Load("No_Off", typeof(Texture)) as Texture;
			negativeButton.mouseClickTexture = 		languageBundle.Load("No_On", typeof(Texture)) as Texture;
			negativeButton.guiTexture.texture = 	negativeButton.mouseNormalTexture;
			
			questionLabel.texture = 				languageBundle.Load("Exit_Off", typeof(Texture)) as Texture; // We dont have any text to use. We needed a "are you sure" text

			return true;
		}
		else
			return false;
	}
	
	private void Start()	
	{
		messageButton.enabled = false;
		screenSize.x = Screen.width;
		screenSize.y = Screen.height;
		
		// These lookups must come before ChangeLanguageProps and ButtonActivation, which use the
		// found objects.
		mainMenuSettings = (Menu)FindObjectOfType(typeof( Menu ));
		masterState = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		messageContainer = (MessageContainer)FindObjectOfType(typeof(MessageContainer));
		
		gameOptions = 	(GameOptions)FindObjectOfType(typeof(GameOptions));
		
		textureController = (CommonRemoteTexturesController)FindObjectOfType(typeof(CommonRemoteTexturesController));
		
		vacasScript = 			(TurnHandler)FindObjectOfType(typeof(TurnHandler));
		paresGameState = 		(ParesGameState)FindObjectOfType(typeof(ParesGameState));
		pozoleGameState = 		(PozoleGameState)FindObjectOfType(typeof(PozoleGameState));
		arosGameState = 		(ArosGameState)FindObjectOfType(typeof(ArosGameState));
		laTraesGameState = 		(LaTraesGameState)FindObjectOfType(typeof(LaTraesGameState));
		dardosGameState = 		(DardosGameState)FindObjectOfType(typeof(DardosGameState));
		barrilanchaGameState = 	(BarrilanchaGameState)FindObjectOfType(typeof(BarrilanchaGameState));
		guerraGlobosGameState = (GGlobosGameState)FindObjectOfType(typeof(GGlobosGameState));
		frioCerebralGameState = (FrioCerebralGameState)FindObjectOfType(typeof(FrioCerebralGameState));
		sillasGameState = 		(SillasGameState)FindObjectOfType(typeof(SillasGameState));
		ralnevexGameState = 		(RalnevexGameState)FindObjectOfType(typeof(RalnevexGameState));
		saltaLaCuerdaGameState = (SaltaLaCuerdaManager)FindObjectOfType(typeof(SaltaLaCuerdaManager));
		cazaTesorosGameState = 	(CazaTesorosGameState)FindObjectOfType(typeof(CazaTesorosGameState));
		tendederoGameState = 	(TendederoManager)FindObjectOfType(typeof(TendederoManager));
		tournamentDice = 		FindObjectOfType(typeof(TournamentDice)) as TournamentDice;
		
		ChangeLanguageProps();
		
		// Hides the pause menu at start, before any pause.
		StartCoroutine(ButtonActivation(false));
		
		//Cursor
		Vector2 _SensitivityX = new Vector2(1,1);
		WiiInput.SetMouseSensitivity(_SensitivityX);
		// Maps the Wii A button to mouse button 0.
		WiiInput.SetMouseButtonMapping(0,WiiButton.A);
	}
	
	private void OnGUI()
	{
		if(GameState == HUDState.Pause)
		{
			// While a controller-disconnected or input-blocking message is up, the whole pause
			// frame is skipped, including the cursor.
			if(messageContainer.curMessage == ChavoMessageType.WiimoteNonConnected || messageContainer.auxMessage == ChavoMessageType.BlockInput)
			{
				return;
			}
			// No in the exit confirmation returns to the pause menu; down is cleared so the press
			// is handled only once.
			if(negativeButton.down)
			{
				negativeButton.down = false;
				
				affirmativeButton.enabled = false;
				affirmativeButton.guiTexture.enabled = false;
				negativeButton.enabled = false;
				negativeButton.guiTexture.enabled = false;
				questionLabel.enabled = false;
				
				exitButton.enabled = true;
				exitButton.guiTexture.enabled = true;
				resumeButton.enabled = true;
				resumeButton.guiTexture.enabled = true;
				
				if(!mainMenuSettings.GetGameMode())
				{
					retryButton.enabled = true;
					retryButton.guiTexture.enabled = true;
				}
			}
			
			// Exit does not leave at once; it swaps the pause buttons for the Yes/No confirmation.
			if(exitButton.down)
			{
				exitButton.down = false;
				
				affirmativeButton.enabled = true;
				affirmativeButton.guiTexture.enabled = true;
				questionLabel.enabled = true;
				negativeButton.enabled = true;
				negativeButton.guiTexture.enabled = true;
				
				exitButton.enabled = false;
				exitButton.guiTexture.enabled = false;
				resumeButton.enabled = false;
				resumeButton.guiTexture.enabled = false;
				retryButton.enabled = false;
				retryButton.guiTexture.enabled = false;
				
				
			}
			
			// The cursor is square, sized from screen height: at 720 px high it is 72x72.
			float curCursorSize = cursorSize * Screen.height;
			float curCursorSizeH = cursorSize * Screen.height;
			
			pos = new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0);
			texturePos.x = pos.x;
			texturePos.y = pos.y;
			
			float texturePosX = texturePos.x * Screen.width - curCursorSize * 0.5f;
			// Mouse y counts up from the bottom but GUI rects count down from the top, so y is
			// flipped. At 1280x720 with the mouse at (640,360), the rect starts at x = 640 - 36 =
			// 604, y = 720 - 360 - 36 = 324.
			float texturePosY = Screen.height - (texturePos.y * Screen.height) - curCursorSizeH * 0.5f;
			
			if(!killCursor)
			{
				Rect rect = new Rect(texturePosX, texturePosY, curCursorSize, curCursorSizeH );
	        	GUI.DrawTexture(rect, t_Cursor);
			}
			

		}
		else if(GameState == HUDState.Idle)
		{
			return;
		}
		else if(GameState == HUDState.End)
		{
			return;
		}
		else if(GameState == HUDState.Ready || GameState == HUDState.Start || GameState == HUDState.Finish)
		{
			screenSize.x = Screen.width;
			screenSize.y = Screen.height;
			
			// Height over width; values below 0.7 are treated as widescreen.
			float aspectRatio = screenSize.y/screenSize.x;

			float boxWidth = screenSize.x * size4x3;
			
			if(aspectRatio < .7f)
				boxWidth = screenSize.x * size16x9;

			topCorner = 0.5f - sizeH * 0.5f;
		    
		    Rect rect = new Rect(screenSize.x*0.5f - boxWidth*0.5f, screenSize.y*(topCorner-curTopCorner), boxWidth, boxLenght);
		    // GUIElements is indexed by the state, so this is the banner for Ready, Start or
		    // Finish.
		    GUI.DrawTexture(rect, GUIElements[(int)GameState], ScaleMode.StretchToFill, true, 0.0f);
		}
	}
	
	private IEnumerator DoBlink()
	{
		// Shows the banner for the current state and plays its sound. The Intro animation runs,
		// the banner holds 0.5 s, Outro runs, then 0.2 s passes before the state moves on.
		messageButton.texture = GUIElements[(int)GameState];
		messageButton.enabled = true;
		
		sndManager.Play(Sounds[(int)GameState], Camera.main.transform);
		messageButton.transform.parent.animation.Play("Intro");
		while(messageButton.transform.parent.animation.isPlaying)
		{
			// A zero-second wait resumes on a later frame, so this polls the animation until it
			// stops.
			yield return new WaitForSeconds(0.00f);
		}
		yield return new WaitForSeconds(0.50f);
		messageButton.transform.parent.animation.Play("Outro");
		while(messageButton.transform.parent.animation.isPlaying)
		{
			yield return new WaitForSeconds(0.00f);
		}
		messageButton.enabled = false;
		yield return new WaitForSeconds(0.2f);
		// Ready chains into a Start banner through a new coroutine. Start spawns GameGUI if set
		// and sets readyDone. Finish sets endDone. The last two both return to Idle.
		if(GameState == HUDState.Ready)
		{
			GameState = HUDState.Start;
			StartCoroutine(DoBlink());
		}
		else if(GameState == HUDState.Start)
		{
			if(GameGUI)
			{
				Instantiate(GameGUI, Vector3.zero, Quaternion.identity);
			}
			readyDone = true;
			GameState = HUDState.Idle;
		}
		else
		{
			endDone = true;
			GameState = HUDState.Idle;
		}
		
	}
	
	/// <summary>
	/// Fades to white, moves the common HUD aside and resets weapon textures, then waits 1.5 s
	/// before checking the state.
	/// </summary>
	private IEnumerator EndCoroutine()		
	{
		if(fadeWhite)
		{
			fadeWhite.active = true;
		}
		
		CommonHUD c_CommonHUD = (CommonHUD)FindObjectOfType(typeof(CommonHUD));
		
		if(c_CommonHUD)
			c_CommonHUD.transform.position = new Vector3(100,0,0);
				
		if(textureController)
			textureController.ResetWeaponsTextures();
		
		yield return new WaitForSeconds(1.5f);
		
		// If the HUD is not Idle after the wait, for example paused or showing a banner, the
		// coroutine ends without loading Ranking.
		if(GameState == HUDState.Idle)
		{
			GameState = HUDState.End;
			
			if( !Application.isEditor )
			{
				// Outside the editor, DisableDPD is called for indices 0 through 3.
				for(uint i = 0; i < 4u; i++)
				{
					WiiInput.DisableDPD( i );
				}
			}
			
			DestroyScene();
			
			// Called before LoadLevel, after the bundles and scene assets have been unloaded.
			masterState.iWillBeLoadingALevel();
			
			Application.LoadLevel("Ranking");
		}
	}
}
