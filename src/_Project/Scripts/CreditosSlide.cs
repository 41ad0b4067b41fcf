/*
 * Scrolls credit slides upward and plays looping credits music. The slide textures come from an
 * asset bundle chosen by the current language. Start finds the scene services, loads one texture
 * per slide and records each slide's start position. Update moves every slide by speed times
 * deltaTime until it reaches maxHeight, then hides it. When no slide is still moving, all slides
 * are reset so the credits loop. Releasing A on remote 0, unless the unsupported-extension message
 * is showing, hides the slides, shows fadeExit and returns to the title screen 1.5 seconds later.
 */
using UnityEngine;

public class CreditosSlide : MonoBehaviour {
	//Remote control
	CommonRemoteControl commonControl;
	public Menu menu;				//Menu state machine
	public AudioClip creditsMusic;
	public GameObject fadeExit;
	// AudioManager script
	private AudioManager sndManager;
	private bool onDestroy = false;
	//GameStateMaster State machine
	GameStateMaster gameStateMaster;
	AssetBundle languageBundle;
	OptionsData optionsData;
	GameOptions gameOptions;
	MessageContainer messageContainer;
	public float speed = 0.01f;
	/// <summary>
	/// In the same units as a slide's position.y; a slide at or above this value stops moving and
	/// is hidden.
	/// </summary>
	private float maxHeight = 1.0f;
	public Transform[] slides = new Transform[0];

	// Language offset
	private const int languageOffset = 195;

	/// <summary>
	/// Fixed at 8 entries, so Start throws if more than 8 slides are assigned.
	/// </summary>
	private Vector3 [] initialPos = new Vector3[8];

	void Start (){
		//Find elements
		menu = GameObject.Find( "MainMenu" ).GetComponent( typeof( Menu ) ) as Menu;
		gameStateMaster = (GameStateMaster) FindObjectOfType(typeof(GameStateMaster));
		gameOptions = (GameOptions) FindObjectOfType(typeof(GameOptions));
		optionsData = gameOptions.getOptionsData();
		commonControl = FindObjectOfType( typeof( CommonRemoteControl ) ) as CommonRemoteControl;
		sndManager = (AudioManager) FindObjectOfType(typeof(AudioManager));
		messageContainer = (MessageContainer) FindObjectOfType(typeof(MessageContainer));
		//Disable DPD in WIIMotes to speed up
		if (!Application.isEditor) {
			WiiInput.DisableDPD(0);
			WiiInput.DisableDPD(1);
			WiiInput.DisableDPD(2);
			WiiInput.DisableDPD(3);
		}
		//Load Bundle
		languageBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Credits/Credits" + optionsData.language + ".unity3d", (ushort) (optionsData.language + languageOffset), 0xFFFF, gameStateMaster.bigLanguageBuffer);

		// Texture names are 1-based, so slide index 0 loads "Slide1".
		for(byte i=0; i<slides.Length; i++){
			slides[i].guiTexture.texture = languageBundle.Load("Slide" + (i+1), typeof(Texture)) as Texture;		
			initialPos[i] = slides[i].position;
		}
		sndManager.PlayAndLoopMusic(creditsMusic, Camera.main.transform);
	}

	void Update(){
		
		float move = speed * Time.deltaTime;
		byte moving = 0;
		if(!onDestroy){
			for(byte i=0; i<slides.Length; i++){
				if(slides[i].position.y < maxHeight){
					slides[i].Translate (0f, move, 0f);
					moving++;
				}
				else if(slides[i].guiTexture.enabled){
					slides[i].guiTexture.enabled = false;
				}
			}
			// onDestroy is set here so later frames neither scroll nor accept input while the fade
			// runs.
			if(commonControl.GetButtonUp( 0, WiiButton.A ) && messageContainer.curMessage != ChavoMessageType.UnsupportedExtension){
				onDestroy = true;
				for(byte i=0; i<slides.Length; i++){
					slides[i].guiTexture.enabled = false;
				}
				fadeExit.active = true;
				// Invoke by name calls the public Destroy below, which gives the fade 1.5 seconds
				// before the scene changes.
				Invoke("Destroy", 1.5f);
			}
			// moving counts the slides still below maxHeight this frame; zero means every slide
			// has passed, so the credits restart.
			if(moving == 0){
				onDestroy = true;
				for(byte i=0; i<slides.Length; i++){
					slides[i].guiTexture.enabled = true;
					slides[i].position = initialPos[i];
				}
				onDestroy = false;

			}
		}
		
		
	}
	
	/// <summary>
	/// Records Options as the menu's last state, unloads this level's assets and warns
	/// GameStateMaster of the coming load before TitleScreen is loaded.
	/// </summary>
	public void Destroy(){
		menu.SetLastState( MenuState.Options );
		DestroyScene();
		gameStateMaster.iWillBeLoadingALevel();
		Application.LoadLevel( "TitleScreen" );
	}
	
	private void DestroyScene(){
		Application.UnloadLevelAssets( Application.loadedLevelName, false );
	}
}
