using UnityEngine;
using System.Collections;

enum InstructionSheet {Notes, Wiimote, Nunchuck}

public class InstructionHandler : MonoBehaviour {

	public Texture2D[] HUDComponents;
	public Texture2D[] HUDComponentsShadow;
	public Texture2D buttonHelper;
	public GUITexture[] BGSheets;
	public AudioClip instructionsMusic;
	
	private Texture2D[] instructions;	
	public AnimationClip[] animations;
	/// <summary>
	/// Counts per sheet are copied from lvlData[1..3]; lvlData[0] is the bundle id offset, and
	/// lvlData[currentText + 5] picks each instruction's animation.
	/// </summary>
	private int[] instructionsBySheet = new int[3];

	private string nextScene;
	private int idOffset;
	private string[] instructionTypes = new string[] {"Note","Wiimote","Nunchuck"};
	
	public Fade fadeIntro;

	private InstructionSheet currentSheet;
	private int currentText;
	private int instructionAmount;
	
	private Menu mainMenu;
	private CommonRemoteControl remoteControl;
	
	private AssetBundle languageBundle;
	private OptionsData optionsData;
	
	// importing
	private GameOptions gameOptions;
	private Menu menu;
	private AudioManager sndManager;
    public GameObject fadeIn;

    public CommonButtonBehavior nextButton;
    public CommonButtonBehavior backButton;
    public CommonButtonBehavior minusButton;
    public CommonButtonBehavior plusButton;

	public GUITexture titleGUITexture;
	public GUITexture titleWoodTexture;
	public Texture t_Cursor;
	private float cursorSize = 0.05f;
		
	private Vector3 pos;
	private Vector2 texturePos;
	
	private Vector3 initialPos;
	private Vector3 chinaPos;
	public Animation chavo;
	public Animation chavoChuck;	
	   // When two buttons start the transition from 1 instruction to another, the second button is not able to get past the button-spam-protection.    
	private bool buttonCooldown = true;
	    // Used to disable the mouse-pointer cursor GUI shown in the instructions, to avoid replacing the wiimote cursor.	
	private bool killCursor = false;
	private GameStateMaster gameStateMaster;
	
	private MessageContainer messageContainer;
	
	public bool nunchuck;
	public bool hideHands;
	
	void Awake () {
		// This runs in Awake so that Start can read lvlData.
		gameStateMaster = (GameStateMaster) GameObject.FindObjectOfType( typeof( GameStateMaster ) );
	}
	
	void Start () {
		initialPos =  chavo.gameObject.transform.position;
		gameOptions = (GameOptions) GameObject.FindObjectOfType( typeof(GameOptions ) );
		menu = (Menu) GameObject.FindObjectOfType(typeof(Menu));
		sndManager = (AudioManager) GameObject.FindObjectOfType(typeof(AudioManager));
		remoteControl = (CommonRemoteControl) GameObject.FindObjectOfType(typeof(CommonRemoteControl));
		mainMenu = (Menu) GameObject.FindObjectOfType(typeof(Menu));
		messageContainer = (MessageContainer) GameObject.FindObjectOfType(typeof(MessageContainer));
		
		for(byte i=0;i<3;i++)
		{
			// get the number of instructions per sheet
			instructionsBySheet[i] = gameStateMaster.lvlData[i + 1];
		}
				
		// Instruction indexes run through all sheets in order. With counts 2,3,1 the total is 6:
		// indexes 0-1 are Notes, 2-4 Wiimote and 5 Nunchuck.
		instructionAmount = instructionsBySheet[0] + instructionsBySheet[1] + instructionsBySheet[2];
		idOffset = gameStateMaster.lvlData[0];
		
		nextScene = gameStateMaster.levelToBeLoaded;
		
		// This must run after the counts, idOffset and nextScene are set, because it uses them for
		// the bundle path, the bundle id and the array size. On failure it has already started
		// leaving the scene, so nothing is drawn.
		var languageChanged = ChangeLanguageProps();
        PlayerPrefs.SetInt("BlockHome", 69);
		if(languageChanged)
		{
			currentText = 0;
			
			remoteControl.DisableCursors();
			// Music starts only when the language bundle loaded, one second after Start.
			Invoke("PlayMainMusic", 1.0F);
			DrawSheets();
		}
		
		// Set calibration once here only so it's not recalculated everytime that the level loads again.
		Vector2 mouseSen = new Vector2( 1f, 1f );
		WiiInput.SetMouseSensitivity( mouseSen );
		WiiInput.SetMouseButtonMapping(0, WiiButton.A);
		if (!Application.isEditor) WiiInput.EnableDPD( (int) WiiIndex.One );

		
		// some sheets might have no instructions
		for(byte i=0;i<3;i++)
		{
			if(instructionsBySheet[i] == 0)
			{
				BGSheets[i].enabled = false;
			}
			
		}
				
		// enables the fadein script in case the whole scene fades in
		fadeIntro.enabled = true;
		
		// hides back button because not used in game_mode
		if(menu.GetGameMode())
		{
			backButton.gameObject.active = false;
		}			
	}
	
	private void PlayMainMusic() {
		AudioSource curMusic = sndManager.PlayAndLoopMusic(instructionsMusic, Camera.main.transform);
		curMusic.volume = 0.8f * sndManager.masterMusicVolume;
	}
	
	void DrawSheets() {
		
		for(byte i=0;i<3;i++)
		{
			if(i != (int)currentSheet)
			{
				BGSheets[i].texture = HUDComponentsShadow[i];
				
				BGSheets[i].transform.localPosition = new Vector3(BGSheets[i].transform.localPosition.x, BGSheets[i].transform.localPosition.y, 0);
			}else{
				BGSheets[i].texture = HUDComponents[i];
				
				// The active sheet sits at z 0.01 and the others at 0, so it draws in front of the
				// shadowed ones.
				BGSheets[i].transform.localPosition = new Vector3(BGSheets[i].transform.localPosition.x, BGSheets[i].transform.localPosition.y, 0.01f);
				// BGSheets[3] shows the current instruction text, so BGSheets needs at least four
				// entries and the HUD arrays at least three.
				BGSheets[3].texture = instructions[currentText];
			}
		}
		
		if(currentSheet == InstructionSheet.Nunchuck)
		{	
			
			// Only the active character stands at initialPos and plays. The other is moved to
			// chinaPos.
			chavoChuck.gameObject.transform.position = initialPos;
			chavo.gameObject.transform.position = chinaPos;
			
			chavoChuck.clip = animations[gameStateMaster.lvlData[(currentText + 5 )]];
			chavoChuck.wrapMode = WrapMode.Loop;
			chavoChuck.Play();
			
			nunchuck = true;
		}else{
			
			chavo.gameObject.transform.position = initialPos;
			chavoChuck.gameObject.transform.position = chinaPos;
			
			chavo.clip = animations[gameStateMaster.lvlData[(currentText + 5 )]];
			chavo.wrapMode = WrapMode.Loop;
			chavo.Play();		
			
			nunchuck = false;
		}
		
		
		
		// enable or disable next and prev arrows
		// if it's on the first one, disable the minusBtn
		if(currentText == 0)
		{
            minusButton.guiTexture.enabled = false;
		}else{
			minusButton.guiTexture.enabled = true; 
		}
		// if it's on the last one, disable the plusBtn
		if(currentText == (instructionAmount-1))
		{
			plusButton.guiTexture.enabled = false;
		}else{
			plusButton.guiTexture.enabled = true;
		}
	}
	
	void OnGUI () {
		
		WiiRemote wiimote = WiiInput.GetControllerState(0);

		// With no pointer, the remote disconnected or input blocked, no buttons are handled and no
		// cursor is drawn.
		if (((PointingDevice.DeviceType)wiimote.deviceType == PointingDevice.DeviceType.None) || messageContainer.curMessage == ChavoMessageType.WiimoteNonConnected || messageContainer.auxMessage == ChavoMessageType.BlockInput)
        {
			return;
		}

        if (currentText > 0)
        {
			// Wiimote or GUITexture for minusButton (go back) has been pressed
            if (minusButton.down || wiimote.GetButtonDown(WiiButton.Left))
            {
				// One cooldown flag covers every button, so two presses in the same moment advance
				// only once. It is reset 0.1 s later by DoWaitForCooldown.
				if(buttonCooldown) {
					minusButton.Activate();
                    // Clearing down keeps the same click from being handled again, since OnGUI
                    // runs several times per frame.
                    minusButton.down = false;
					buttonCooldown = false;
					
					currentText--;
					
					// manages sheets
					if(currentText == (instructionsBySheet[0]-1))
					{
						currentSheet = InstructionSheet.Notes;
					}
                    if (currentText == (instructionsBySheet[0] + instructionsBySheet[1] - 1))
                    {
						currentSheet = InstructionSheet.Wiimote;
					}
					
					DrawSheets();
					StartCoroutine(DoWaitForCooldown());
				}
			}
		}
        if (currentText < (instructionAmount - 1))
        {
			// Wiimote or GUITexture for plusButton (go next) has been pressed
            if (plusButton.down || wiimote.GetButtonDown(WiiButton.Right))
            {
                if(buttonCooldown) {
					plusButton.Activate();
					plusButton.down = false;
					buttonCooldown = false;
					
					currentText++;
					
					// manages sheets
					if(currentText == instructionsBySheet[0])
					{
						currentSheet = InstructionSheet.Wiimote;
					}
					if(currentText == instructionsBySheet[0]+instructionsBySheet[1])
					{
						currentSheet = InstructionSheet.Nunchuck;
					}
					
					DrawSheets();
					StartCoroutine(DoWaitForCooldown());
				}				
			}
		}
		
		if(!mainMenu.GetGameMode())
		{
			// Wiimote or GUITexture for back arrow
            if (backButton.down || wiimote.GetButtonDown(WiiButton.Minus))
            {
                if(buttonCooldown) {
					backButton.Activate();				
					// Back and Next never start DoWaitForCooldown, so the flag stays false and
					// further presses are ignored while the scene fades out.
					buttonCooldown = false;
					backButton.down = false;
					
					HideAllButtons();
					StartCoroutine(WaitAndLoadMenu());
				}
			}
		}
		// Wiimote or GUITexture for forward arrow
        if (nextButton.down || wiimote.GetButtonDown(WiiButton.Plus))
        {

            if (buttonCooldown)
            {
				nextButton.Activate();
				buttonCooldown = false;
				nextButton.down = false;
				
				HideAllButtons();
				StartCoroutine(WaitAndLoadNextScene());
			}			
		}
		
		
		float ratio_he = (float)Screen.height;
		float ratio_wi = (float)Screen.width;
		float widthSpacing = 0.16f; // for 4:3
		float widthSpacing_val = 0.12f; // for 16:9
		Vector3 positions = new Vector3(0.44f, 0.5675f, 0.695f); // for 16:9
		float widthCurSp = widthSpacing_val;
		if(WiiConsoleSettings.aspectRatio == WiiConsoleSettings.AspectRatio.Normal)
		{
			positions = new Vector3(0.38f, 0.5475f, 0.715f); // for 4:3
			widthCurSp = widthSpacing;
		}
		
		Rect rect;
		// At 640x480 in 16:9 the first tab is at x 281.6, y 307.2, and is 76.8 by 72 px.
		rect = new Rect(ratio_wi*positions.x, ratio_he*0.64f, ratio_wi*widthCurSp, ratio_he*0.15f);
        // These invisible tab buttons skip the cooldown. The empty-sheet checks come after
        // GUI.Button, so a click on an empty tab is still taken but does nothing.
        if (GUI.Button(rect, "", GUIStyle.none))
        {
			currentSheet = InstructionSheet.Notes;
			currentText = 0;
			
			DrawSheets();
		}
		rect = new Rect(ratio_wi*positions.y, ratio_he*0.64f, ratio_wi*widthCurSp, ratio_he*0.15f);
        if (GUI.Button(rect, "", GUIStyle.none) && instructionsBySheet[1] > 0)
        {
			currentSheet = InstructionSheet.Wiimote;
			currentText = instructionsBySheet[0];
			
			DrawSheets();
		}
		rect = new Rect(ratio_wi*positions.z, ratio_he*0.64f, ratio_wi*widthCurSp, ratio_he*0.15f);
        if (GUI.Button(rect, "", GUIStyle.none) && instructionsBySheet[2] > 0)
        {
			currentSheet = InstructionSheet.Nunchuck;
			currentText = instructionsBySheet[0] + instructionsBySheet[1];
			
			DrawSheets();
		}
		
		
		
		// If the cursor isn't being 'killed', it will be drawn.
		// Guess the cursor width and height now
		var cursorWidth = cursorSize * Screen.height;
		var cursorHeight = cursorSize * Screen.height;
		
		pos = new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0);
		// A position of exactly (0,0) counts as no pointer, and the last valid position is kept
		// instead.
		if ((pos.x!=0) || (pos.y!=0)) // Update latest valid position, if any
		{
			texturePos.x = pos.x;
			texturePos.y = pos.y;
		}			
		// Convert the texture coordinates into X-Y coordinates.
		// Probably because GUI controls use (0,0) top-left screen coordinates.		
		float xposition = (texturePos.x * Screen.width) - (cursorWidth * 0.5F);
		// Input.mousePosition starts at the bottom-left and GUI at the top-left, so y is flipped.
		// At height 480 the cursor is 24 px, and y 0.75 gives 480 - 360 - 12 = 108.
		float yposition = Screen.height - (texturePos.y * Screen.height) - (cursorHeight * 0.5F);
		
		// Don't draw it in case it's killed, or the game is basically stopped.
		if ((!killCursor) && (Time.timeScale!=0))
		{
		   Rect newRect = new Rect(xposition,yposition,cursorWidth,cursorHeight);
	       GUI.DrawTexture(newRect, t_Cursor);    
		}
		
	}
	
    IEnumerator DoWaitForCooldown()
    {
        yield return new WaitForSeconds(.1F);
        buttonCooldown = true;
    }
	
    IEnumerator WaitAndLoadMenu () {
		
		fadeIn.active = true;
		// This undoes the EnableDPD call in Start, again only outside the editor.
		if (!Application.isEditor) WiiInput.DisableDPD( (int) WiiIndex.One );
		
        yield return new WaitForSeconds(3);
		
		// Every return to MainMenu from this scene takes one off gamesPlayed.
		menu.gamesPlayed--;

		DestroyScene();
		
        gameStateMaster.iWillBeLoadingALevel();
		
		Application.LoadLevel("MainMenu");  // back to MainMenu in case of nonGameMode
    }
	
    IEnumerator WaitAndLoadNextScene () {
		
		killCursor = true;
		
		fadeIn.active = true;
		

		if (!Application.isEditor) WiiInput.DisableDPD((int)WiiIndex.One);

		yield return new WaitForSeconds(3);
		
		DestroyScene();
	
		// An empty nextScene means there is no level to go to, so it returns to MainMenu as the
		// back button does.
		if(nextScene != "")
        {
			gameStateMaster.iWillBeLoadingALevel();
			Application.LoadLevel(nextScene);
		}else{
			menu.gamesPlayed--;
			gameStateMaster.iWillBeLoadingALevel();
			Application.LoadLevel("MainMenu");  // back to MainMenu in case of nonGameMode
		}
    }
	void HideAllButtons () {
		
		// disable instruction buttons
        minusButton.enabled = false;
        minusButton.guiTexture.enabled = false;

        plusButton.enabled = false;
        plusButton.guiTexture.enabled = false;

        nextButton.enabled = false;
        nextButton.guiTexture.enabled = false;

        backButton.enabled = false;
        backButton.guiTexture.enabled = false;

		titleGUITexture.enabled = false;
		titleWoodTexture.enabled = false;
		for(short i=0;i<BGSheets.Length; i++)
		{
			BGSheets[i].enabled = false;
		}
		
		hideHands = true;
	}
	
	void ShowAllButtons() {
		
		// enable instruction buttons
        minusButton.enabled = true;
        minusButton.guiTexture.enabled = true;

        plusButton.enabled = true;
        plusButton.guiTexture.enabled = true;

        nextButton.enabled = true;
        nextButton.guiTexture.enabled = true;

        backButton.enabled = true;
		backButton.guiTexture.enabled = true;
		titleGUITexture.enabled = true;
		titleWoodTexture.enabled = true;
		
		// sheets without instructions are not drawn
		for(byte i=0;i<3;i++)
		{
			if(instructionsBySheet[i] > 0)
			{
				BGSheets[i].enabled = true;
			}else{
				BGSheets[i].enabled = false;
			}
		}
		// The instruction text sheet is always shown again, even when some tab sheets stay hidden.
		BGSheets[3].enabled = true;
		
		// enable or disable next and prev arrows
		// if it's on the first one, disable the minusBtn
		if(currentText == 0)
		{
            minusButton.guiTexture.enabled = false;
		}else{
			minusButton.guiTexture.enabled = true; 
		}
		// if it's on the last one, disable the plusBtn
		if(currentText == (instructionAmount-1))
		{
            plusButton.guiTexture.enabled = false;
		}else{
			plusButton.guiTexture.enabled = true;
		}
		
		hideHands = false;
	}
	
	bool ChangeLanguageProps()
	{		
		optionsData = gameOptions.getOptionsData();

		var fileName = string.Format("/Bundles/Instructions/{0}/{0}{1}.unity3d", nextScene, optionsData.language);
		// The id is language plus idOffset. DestroyScene unloads with the same path and id, so
		// both must stay in step.
		languageBundle = WiiDVDFile.LoadAssetBundle( fileName, (ushort)(optionsData.language + idOffset), 0xffff, gameStateMaster.bigLanguageBuffer );
		
		if (languageBundle == null)
        {
			StartCoroutine(WaitAndLoadNextScene());
			return false;
		}
		
		nextButton.mouseNormalTexture = languageBundle.Load("Next_Off", typeof(Texture)) as Texture;
		nextButton.mouseClickTexture = languageBundle.Load("Next_On", typeof(Texture)) as Texture;
        nextButton.guiTexture.texture = nextButton.mouseNormalTexture;
        nextButton.guiTexture.enabled = true;
		
		titleGUITexture.texture = languageBundle.Load("Title", typeof(Texture)) as Texture;
		
        backButton.enabled = false;
        backButton.guiTexture.enabled = false;

		if(!menu.GetGameMode())
		{
			backButton.mouseNormalTexture = languageBundle.Load("Back_Off", typeof(Texture)) as Texture;
			backButton.mouseClickTexture = languageBundle.Load("Back_On", typeof(Texture)) as Texture;
            backButton.guiTexture.texture = backButton.mouseNormalTexture;
            backButton.guiTexture.enabled = true;
		}
		
		var BEGIN_NOTES = 0;
		var BEGIN_WIIMOTE = instructionsBySheet[0];
		var BEGIN_NUNCHUCK = instructionsBySheet[0] + instructionsBySheet[1];

		// The array is only replaced when too small, so entries past instructionAmount may be left
		// from an earlier load.
		if(instructions == null || instructions.Length < instructionAmount)
		{
			instructions = new Texture2D[instructionAmount];
		}

		// loop to load instructions and stock them in an array
		for(short i=0;i<instructionAmount;i++)
		{			
			// load the nunchuck instructions
			if(i >= BEGIN_NUNCHUCK) { // start loading the "nunchuck" type in the last sheet
				// Names are one-based within each sheet. With counts 2,3,1, index 2 loads Wiimote1
				// and index 5 loads Nunchuck1.
				instructions[i] = languageBundle.Load(instructionTypes[2]+(i-BEGIN_NUNCHUCK+1), typeof(Texture2D)) as Texture2D; // e.g. Nunchuck1, Nunchuck2
			}
			
		    // load the note, wii instructions
			if(i < BEGIN_WIIMOTE) { // start loading the "notes" type in the 1st sheet
				instructions[i] = languageBundle.Load(instructionTypes[0]+(i-BEGIN_NOTES+1), typeof(Texture2D)) as Texture2D; // e.g. Note1, Note2
			}
			
			if(i >= BEGIN_WIIMOTE && i < BEGIN_NUNCHUCK) { // start loading the "wiimote" type in the 2nd sheet
				instructions[i] = languageBundle.Load(instructionTypes[1]+(i-BEGIN_WIIMOTE+1), typeof(Texture2D)) as Texture2D; // e.g. Wiimote1, Wiimote2
			}

		}
		
		return true;
	}
	
	void DestroyScene() {
		
		killCursor = true;
		
		// This path must match the one built in ChangeLanguageProps, or the loaded bundle stays in
		// memory.
		string fileName = "/Bundles/Instructions/" + nextScene + "/" + nextScene
			+ optionsData.language + ".unity3d";
		WiiDVDFile.UnloadAssetBundle(fileName, (ushort)(optionsData.language + idOffset));
		
		GameLoading gamLoading = (GameLoading) GameObject.FindObjectOfType( typeof( GameLoading ) );
		gamLoading.KillBundle();

		Application.UnloadLevelAssets(Application.loadedLevelName,false);
		
	}
	
}
