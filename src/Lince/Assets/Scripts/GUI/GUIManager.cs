/*
 * Runs a paged game-selection menu driven by the mouse or the first Wii remote. Start gathers
 * every GUI-tagged MenuEntry into currentGames, opens the page holding the last played game and
 * applies the language textures. Each frame, Update polls the four buttons (next page, previous
 * page, back, play) and the option slots, until back blocks it. Slot i on page p shows
 * currentGames[p * options.Length + i]. Play or back hide the controls, activate the fade and load
 * a scene through LoadSceneWait. buttonCooldown, restored by DoWaitForCooldown after 0.1 seconds,
 * keeps one press from firing twice.
 */
using UnityEngine;
using System.Collections;

public class GUIManager : MonoBehaviour {

	public GameObject fadeIn;
	public CommonButtonBehavior[] buttons;
	public CommonButtonBehavior[] options;
	public Texture[] optionFrames;
	public GUITexture selectionImage;
	public GUITexture selectionLogo;
	public GUITexture title;
	public GameObject masterGameState;
	public GameObject gameOptionsObj;
	public GameObject masterMenu;
	/// <summary>
	/// When set, each MenuEntry is stored at its own gameNumber, so gameNumbers must be distinct
	/// and below the number of GUI-tagged objects; otherwise entries are stored in the order they
	/// are found.
	/// </summary>
	public bool followMenuEntryNumeration;
	/// <summary>
	/// Only read together with followMenuEntryNumeration: a saved gamesUnblock flag of 1 makes the
	/// entry active, and any other value makes it inactive.
	/// </summary>
	public bool tournamentUnlock;
	public AudioClip music;
	/// <summary>
	/// True while a button press may be accepted; each accepted press clears it and
	/// DoWaitForCooldown sets it again.
	/// </summary>
	private bool buttonCooldown = true;
	[HideInInspector]
	public Menu menu;
	[HideInInspector]
	public MenuEntry[] currentGames;
	[HideInInspector]
	public int lastGame;
	private GameStateMaster masterState;
	private GameOptions gameOptions;
	private MenuState currentScreen;
	private CommonRemoteControl commonRemoteControl;
	private GameSelectionManager selectionManager;
	private MessageContainer messageContainer;
	private int currentPage;
	/// <summary>
	/// -1 means no slot is selected on the current page; otherwise it is an index into options.
	/// </summary>
	private int currentSelection;
	private bool changingPage;
	private float changePageTime;
	private float selectionCooldown;
	private float lastSelectionChange;
	private AudioManager audioManager;
	private Vector2 optionSize;
	private bool mainMusicPlayed;
	/// <summary>
	/// Set when back is pressed so Update stops reading buttons and slots while the scene changes.
	/// </summary>
	private bool blockMyself;
	
	public Texture t_Cursor;
	float cursorSize = 0.08f;
	Vector3 pos;
	Vector2 texturePos;
	public Texture[] titleTextures;
	public Texture[] backOnTextures;
	public Texture[] backOffTextures;
	public Texture[] playOnTextures;
	public Texture[] playOffTextures;

	
	//wiimote var
	WiiRemote firstRemote;
	/// <summary>
	/// Set by HideButtons so OnGUI stops drawing the cursor.
	/// </summary>
	bool killCursor;
	
	// Use this for initialization
	void Start () {
		
		GameObject currentObj = GameObject.Find("MainMenu");
		if(currentObj == null) {
			currentObj = Instantiate(masterMenu, Vector3.zero, Quaternion.identity) as GameObject;
			currentObj.name = "MainMenu";
		}
		
		GameObject state = GameObject.Find("GameStateMaster"); 
		GameObject options = GameObject.Find("GameOptions"); 
		masterState = state.GetComponent(typeof(GameStateMaster)) as GameStateMaster;
		gameOptions = options.GetComponent(typeof(GameOptions)) as GameOptions;
		
		selectionManager = (GameSelectionManager) gameObject.GetComponent(typeof(GameSelectionManager));
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
		
		messageContainer = (MessageContainer) FindObjectOfType(typeof(MessageContainer));
		
		OptionsData data = gameOptions.getOptionsData();
		
		menu = currentObj.GetComponent(typeof(Menu)) as Menu;
		GameObject[] temp = GameObject.FindGameObjectsWithTag("GUI");
		currentGames = new MenuEntry[temp.Length];
		int c = 0;
		foreach(GameObject go in temp){
			MenuEntry iter = go.GetComponent(typeof(MenuEntry)) as MenuEntry;
			if(followMenuEntryNumeration){
				currentGames[iter.gameNumber] = iter;
				if(tournamentUnlock){
					if(data.gamesUnblock[iter.gameNumber] == 1){
						currentGames[iter.gameNumber].isActive = true;
					} else {
						currentGames[iter.gameNumber].isActive = false;
					}
				}
				
			} else {
				currentGames[c++] = iter;
			}
		}
		
		WiiInput.SetMouseSensitivity(new Vector2(1f, 1f));
			
		WiiInput.SetMouseButtonMapping(0, WiiButton.ButtonA);
		
		lastGame = menu.GetLastGame();		
		// Opens the page that holds the last game; for example, lastGame 7 with 4 slots gives page
		// 1.
		currentPage = Mathf.FloorToInt((float) lastGame / this.options.Length);
		FillPage(currentPage);
		
		ReadLanguage();
		
		commonRemoteControl = (CommonRemoteControl) FindObjectOfType(typeof(CommonRemoteControl));
		if(commonRemoteControl){
			commonRemoteControl.DisableCursors();
		}
		
		if(!Application.isEditor){
			// Outside the editor, remote 0 is the only one that keeps DPD enabled.
			for(uint i = 1; i < 4; i++){
				WiiInput.DisableDPD(i);
			}
			WiiInput.EnableDPD(0);
		}
		
		// The back button stays hidden until EnableBackButton shows it 1.1 seconds later.
		buttons[2].guiTexture.enabled = false;
		StartCoroutine(EnableBackButton());
	}
	
	void Update () {
		firstRemote = WiiInput.GetControllerState(0);
		// Scales the mouse position to the 0..1 range of the screen for OnGUI.
		pos = new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0);
		if(!blockMyself) {
			ButtonCheck();
			OptionCheck();
		}
	}
	
	void OnGUI () {
		
		firstRemote = WiiInput.GetControllerState(0);
		float cursorX = cursorSize * Screen.height;
		float cursorY = cursorSize * Screen.height;
		
		// A position of exactly (0,0) is skipped, so the cursor stays where it was last drawn.
		if (pos.x != 0 || pos.y != 0) {
			texturePos.x = pos.x;
			texturePos.y = pos.y;
		}
		
		// GUI y grows downward while mouse y grows upward, so y is flipped, and half the cursor
		// size is subtracted to centre it on the pointer. Both sizes use Screen.height, so the
		// cursor stays square.
		float drawY = Screen.height - texturePos.y * Screen.height - cursorY * 0.5f;
		
		float drawX = texturePos.x * Screen.width - cursorX * 0.5f;
		if (commonRemoteControl && !killCursor && commonRemoteControl.curTextures[0] != null ){
			Rect rect = new Rect(drawX,
				drawY,
				cursorX,
				cursorY);
            GUI.DrawTexture(rect, commonRemoteControl.curTextures[0]);
		}
	}
	
	void ButtonCheck() {
		if(buttons[0].down || firstRemote.GetButtonDown(WiiButton.ButtonRight)) {
			if(buttons[0].guiTexture.enabled && buttonCooldown) {
				buttons[0].Activate();
				buttonCooldown = false;
				buttons[0].down = false;
				// Pages run from 0 to currentGames.Length / options.Length before wrapping to 0;
				// for example, 10 games and 4 slots give pages 0 to 2.
				if(currentPage < currentGames.Length / options.Length) {
					currentPage++;
				} else {
					currentPage = 0;	
				}
				StartCoroutine(FillPageEffect(currentPage));
				StartCoroutine(DoWaitForCooldown());
			}
		}
		if(buttons[1].down || firstRemote.GetButtonDown(WiiButton.ButtonLeft)) {
			if(buttons[1].guiTexture.enabled && buttonCooldown) {
				buttons[1].Activate();
				buttonCooldown = false;
				buttons[1].down = false;
				if(currentPage > 0) {
					currentPage--;
				} else {
					// Wrapping backwards from page 0 lands on the same highest page index that the
					// forward button reaches.
					currentPage = Mathf.FloorToInt((float) currentGames.Length / options.Length);	
				}
				StartCoroutine(FillPageEffect(currentPage));
				StartCoroutine(DoWaitForCooldown());
			}
		}
		if(buttons[2].down || firstRemote.GetButtonDown(WiiButton.ButtonMinus)) {
			if(buttons[2].guiTexture.enabled && buttonCooldown) {
				buttons[2].Activate();
				buttonCooldown = false;
				buttons[2].down = false;
				HideButtons();
				menu.SetLastState(MenuState.CharacterSelection);
				fadeIn.active = true;
				blockMyself = true;
				StartCoroutine(LoadSceneWait("TitleScreen"));
				StartCoroutine(DoWaitForCooldown());
			}
		}
		// Play only responds after a slot has been selected on the current page.
		if(currentSelection != -1) {
			if(buttons[3].down || firstRemote.GetButtonDown(WiiButton.ButtonPlus)) {
				if(buttons[3].guiTexture.enabled && buttonCooldown) {
					buttons[3].Activate();
					buttonCooldown = false;
					buttons[3].down = false;
					HideButtons();
					menu.SetLastState(currentScreen);
			
					// For example, page 1 and slot 2 with 4 slots give game index 6.
					int gameIndex = currentPage * options.Length + currentSelection;
					menu.SetLastGame((byte) gameIndex);
					menu.SetLastGameName(currentGames[gameIndex].gameName);
					
					// The level name is the part of gameName before "Loading", so XLoading loads
					// X; every gameName must contain "Loading".
					int loadingIndex = currentGames[gameIndex].gameName.IndexOf("Loading");
					masterState.levelToBeLoaded = currentGames[gameIndex].gameName.Substring(0,loadingIndex);
					fadeIn.active = true;
					menu.gamesPlayed++;
					// GenericINS is loaded while the chosen level name waits in
					// masterState.levelToBeLoaded.
					StartCoroutine(LoadSceneWait("GenericINS"));
					StartCoroutine(DoWaitForCooldown());
				}
			}
		}
	}
	
	/// <summary>
	/// Reads currentPage rather than page, so callers must set currentPage first.
	/// </summary>
	void FillPage(int page) {
		int index = currentPage * options.Length;
		for(short i = 0; i < options.Length; i++) {
			// Slots past the end of currentGames have every child texture hidden.
			if(index + i < currentGames.Length) {
				for(short j = 0; j < options[i].transform.parent.childCount; j++) {
					options[i].transform.parent.GetChild(j).guiTexture.enabled = true;
				}
				if(currentGames[index + i].gameScreen != null){
					// Child 0 of a slot's parent takes the frame texture, child 1 the game screen,
					// and child 2 is shown only for inactive games.
					options[i].transform.parent.GetChild(1).guiTexture.texture = currentGames[index + i].gameScreen;
				}
				
				options[i].transform.parent.GetChild(2).guiTexture.enabled = !currentGames[index + i].isActive;
			} else {
				for(short j = 0; j < options[i].transform.parent.childCount; j++) {
					options[i].transform.parent.GetChild(j).guiTexture.enabled = false;
				}
			}
			
			if(optionFrames[1] != null){
				options[i].transform.parent.GetChild(0).guiTexture.texture = optionFrames[1];
			}
			options[i].LockButton(false);
		}
		// Any page fill drops the selection and hides the play button.
		currentSelection = -1;	
		selectionManager.ClearSelection();
		buttons[3].guiTexture.enabled = false;
	}
	
	void OptionCheck() {
		for(short i = 0; i < options.Length; i++) {
			if(options[i].down) {
				options[i].down = false;
				// A press within selectionCooldown of the last change is cleared but ignored.
				if(Time.time - lastSelectionChange > selectionCooldown) {
					SelectGame(i);	
					lastSelectionChange = Time.time;
				}
			}
		}
	}
	
	void SelectGame(short selection) {
		// Puts the previous slot back to the unselected frame and unlocks it before locking the
		// new one.
		if(currentSelection >= 0) {
			if(optionFrames[1] != null){
				options[currentSelection].transform.parent.GetChild(0).guiTexture.texture = optionFrames[1];
			}
			options[currentSelection].LockButton(false);
		}
		if(optionFrames[0] != null){
			options[selection].transform.parent.GetChild(0).guiTexture.texture = optionFrames[0];
		}
		options[selection].LockButton(true);
		currentSelection = selection;
		int index = currentPage * options.Length;
		// Reports the game's own gameNumber, which differs from the list index when entries are
		// stored in the order found.
		selectionManager.UpdateSelection(currentGames[index + selection].gameNumber);
		
		buttons[3].guiTexture.enabled = true;
	}
	
	void DestroyScene(){
		Application.UnloadLevelAssets(Application.loadedLevelName,false);
	}
	
	void ReadLanguage(){
		// Without a GameStateMaster, the textures are left as they are.
		if(!masterState){
			return;
		}
		OptionsData data = gameOptions.getOptionsData();
		
		// The language value indexes every texture array, so each array needs an entry for each
		// language.
		int langIndex = data.language;
		if(titleTextures[langIndex] != null) {
				title.guiTexture.texture = titleTextures[langIndex];
		}
		
		if(backOffTextures[langIndex] != null) {
				buttons[2].guiTexture.texture = backOffTextures[langIndex];
		}
		if(playOffTextures[langIndex] != null) {
			buttons[3].guiTexture.texture = playOffTextures[langIndex];
		}
		
		((CommonButtonBehavior) buttons[2].GetComponent(typeof(CommonButtonBehavior))).mouseNormalTexture = backOffTextures[langIndex];
		((CommonButtonBehavior) buttons[2].GetComponent(typeof(CommonButtonBehavior))).mouseClickTexture = backOnTextures[langIndex];
		((CommonButtonBehavior) buttons[3].GetComponent(typeof(CommonButtonBehavior))).mouseNormalTexture = playOffTextures[langIndex];
		((CommonButtonBehavior) buttons[3].GetComponent(typeof(CommonButtonBehavior))).mouseClickTexture = playOnTextures[langIndex];
	}
	
	void HideButtons() {
		// Assumes at least four buttons and four option slots.
		for(int i=0;i<4;i++){
			buttons[i].LockButton(true);
			buttons[i].guiTexture.enabled = false;
			options[i].LockButton(true);
			options[i].guiTexture.enabled = false;
		}
		killCursor = true;
	}
	
	IEnumerator LoadSceneWait(string scene) {
		selectionManager.ClearSelection();
		// Waits 1.5 seconds before unloading assets and turning off DPD on all four remotes.
		yield return new WaitForSeconds(1.5f);
		DestroyScene();
		if(!Application.isEditor){
			for(uint i = 0; i < 4; i ++){
				WiiInput.DisableDPD(i);
			}			
		}
		
		// Going back to the title after more than the required number of games saves the four
		// players' characters, NPC flags and non-invited flags to PlayerPrefs, then loads Executor
		// instead of TitleScreen.
		if(scene == "TitleScreen" && menu.gamesPlayed > menu.minGamesNeededForResetInSkipToTitleScreenProcess){
			PlayerPrefs.SetInt ("InitialScene", 1);
			selectedPlayer[] temp = masterState.getSelectedPlayers();
			for(int i=0; i<4; i++){
			PlayerPrefs.SetInt ("P" + i + "Char", (int)temp[i].characterNumber);
				if(temp[i].npcPlayer){
					PlayerPrefs.SetInt ("P" + i + "Status", 1);
				} else {
					PlayerPrefs.SetInt ("P" + i + "Status", 0);
				}
				
				if(masterState.nonInvitedPlayer[i]){
					PlayerPrefs.SetInt ("P" + i + "NonInvited", 1);
				} else {
					PlayerPrefs.SetInt ("P" + i + "NonInvited", 0);	
				}
			}
			PlayerPrefs.SetInt ("ControlFlag", 0);
			PlayerPrefs.SetInt ("CharacterSelection", 1);
			yield return new WaitForSeconds (0.5f);
			masterState.iWillBeLoadingALevel();
			Application.LoadLevel("Executor");
		} else {//Play a game
			masterState.iWillBeLoadingALevel();
			Application.LoadLevel(scene);
		}
	}
	
	/// <summary>
	/// Fills the page at once, then keeps changingPage true for 1.5 seconds per slot, or 2 seconds
	/// for the selected one; for example, 4 unselected slots take 6 seconds. FillPage has just
	/// cleared the selection, so the longer wait applies only if a slot is picked during the
	/// effect.
	/// </summary>
	IEnumerator FillPageEffect(int page) {
		FillPage(page);
		changingPage = true;
		changePageTime = Time.time;
		float colorMax = 1.0f;
		float timer;
			
		for(short i = 0; i < options.Length; i++) {
			timer = Time.time;
			while(Time.time - timer < 1f) {
				
				yield return 0;
			}
			timer = Time.time;
			
			if(currentSelection != -1 && i == currentSelection){
				while(Time.time - timer < 1f) {
				
					yield return 0;
				}
			} else {
				while(Time.time - timer < 0.5f) {

					yield return 0;
				}
			}
			
		}
		changingPage = false;
	}

	/// <summary>
	/// Lets button presses through again 0.1 seconds after the last accepted press.
	/// </summary>
	IEnumerator DoWaitForCooldown() {
		yield return new WaitForSeconds(0.1f);
		buttonCooldown = true;
	}
	
	/// <summary>
	/// Enables and shows the back button, then plays the Intro animation of its parent, 1.1 seconds
	/// after Start.
	/// </summary>
	IEnumerator EnableBackButton() {
		Animation anim = buttons[2].transform.parent.GetComponent(typeof(Animation)) as Animation; 
		yield return new WaitForSeconds (1.1f);
		buttons[2].enabled = true;
		buttons[2].guiTexture.enabled = true;
		anim.Play("Intro");
	}
	
}
