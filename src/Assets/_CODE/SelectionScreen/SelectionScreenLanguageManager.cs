/*
 * Swaps the title and selection screen's language-dependent art and voice clips to match the
 * language stored in the game options. On Start it finds the shared GameStateMaster, GameOptions
 * and SelectionScreenManager objects. It then loads one asset bundle per language from the Wii DVD
 * and pulls out textures for the buttons, labels and volume-slider skins, plus the characters'
 * voice clips. The bundle stays loaded until KillBundle or ChangeLanguage unloads it.
 * ChangeLanguage reloads everything for the current option value, so the options are updated first
 * and it is called afterwards.
 */
using UnityEngine;

public class SelectionScreenLanguageManager : MonoBehaviour {
	/// <summary>
	/// Bundle for the current language; every texture and clip below is read from it, and it is
	/// unloaded by path and language rather than through this reference.
	/// </summary>
	private AssetBundle languageBundle;
	/// <summary>
	/// Receives two Don Ramon clips in fxSounds slots 0 and 1; the four shields below each get a
	/// new sndHappy clip.
	/// </summary>
	public TitleScreenPlayer donRamonTitleScreenPlayer;
	public TitleScreenShield chavoTitleScreenPlayer;
	public TitleScreenShield quicoTitleScreenPlayer;
	public TitleScreenShield nonoTitleScreenPlayer;
	public TitleScreenShield popisTitleScreenPlayer;
	/// <summary>
	/// Public, but Start overwrites it with the SelectionScreenManager on this same GameObject. It
	/// receives only the voiceAllRun clip, while selectManager, found anywhere in the scene, gets
	/// the button and slider textures.
	/// </summary>
	public SelectionScreenManager selectionScreenManager;
	/// <summary>
	/// Taken at each load. KillBundle and ChangeLanguage rebuild the bundle path from its language,
	/// so they unload the bundle matching whatever language it holds.
	/// </summary>
	private OptionsData optionsData;
	private GameOptions gameOptions;
	private SelectionScreenManager selectManager;
	
	public GUITexture titleLabel;
	public GUITexture pressALabel;
	public GUITexture charSelectionLabel;
	public GUITexture cupSelectionLabel;
	public GUITexture languageLabel;
	public GUITexture musicLabel;
	public GUITexture fxLabel;
	public GUITexture flagLabel;
	private GameStateMaster gameStateMaster;
	
	/// <summary>
	/// The three lookups must run before LoadAndChangeAssets, which uses gameOptions,
	/// gameStateMaster and selectManager directly.
	/// </summary>
	void Start () {
		gameStateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		gameOptions = (GameOptions)FindObjectOfType(typeof (GameOptions));
		selectManager = (SelectionScreenManager)FindObjectOfType(typeof (SelectionScreenManager));
		selectionScreenManager = (SelectionScreenManager)gameObject.GetComponent(typeof(SelectionScreenManager));
		LoadAndChangeAssets();
	}
	
	void LoadAndChangeAssets() {		
		optionsData = gameOptions.getOptionsData();
		
		// The language value is appended as text to build the path and passed as a ushort, and the
		// bundle is read into the GameStateMaster's shared bigLanguageBuffer. LoadSoundBundles
		// runs right after and reads the same bundle.
		languageBundle = WiiDVDFile.LoadAssetBundle("/Bundles/TitleScreen/TitleScreen" + optionsData.language + ".unity3d",(ushort)optionsData.language,65535,gameStateMaster.bigLanguageBuffer);
		LoadSoundBundles();
		
		// Textures are assigned only when the bundle loaded; otherwise the previous textures stay
		// in place.
		if(languageBundle) {
			//Buttons
#region BUTTONS
			selectManager.buttonFreeMode.mouseNormalTexture = languageBundle.Load("FreeMode_Off", typeof(Texture)) as Texture;
			selectManager.buttonFreeMode.mouseClickTexture = languageBundle.Load("FreeMode_On", typeof(Texture)) as Texture;
			selectManager.buttonTournamentMode.mouseNormalTexture = languageBundle.Load("CupMode_Off", typeof(Texture)) as Texture;
			selectManager.buttonTournamentMode.mouseClickTexture = languageBundle.Load("CupMode_On", typeof(Texture)) as Texture;
			selectManager.buttonOptions.mouseNormalTexture = languageBundle.Load("Options_Off", typeof(Texture)) as Texture;
			selectManager.buttonOptions.mouseClickTexture = languageBundle.Load("Options_On", typeof(Texture)) as Texture;
			selectManager.buttonNext.mouseNormalTexture = languageBundle.Load("Next_Off", typeof(Texture)) as Texture;
			selectManager.buttonNext.mouseClickTexture = languageBundle.Load("Next_On", typeof(Texture)) as Texture;
			selectManager.buttonBack.mouseNormalTexture = languageBundle.Load("Back_Off", typeof(Texture)) as Texture;
			selectManager.buttonBack.mouseClickTexture = languageBundle.Load("Back_On", typeof(Texture)) as Texture;
			selectManager.buttonCredits.mouseNormalTexture = languageBundle.Load("Credits_Off", typeof(Texture)) as Texture;
			selectManager.buttonCredits.mouseClickTexture = languageBundle.Load("Credits_On", typeof(Texture)) as Texture;
			// Shows the new normal texture at once; otherwise a button keeps displaying its old
			// texture until something else sets guiTexture.texture.
			selectManager.buttonFreeMode.guiTexture.texture = selectManager.buttonFreeMode.mouseNormalTexture;
			selectManager.buttonTournamentMode.guiTexture.texture = selectManager.buttonTournamentMode.mouseNormalTexture;
			selectManager.buttonOptions.guiTexture.texture = selectManager.buttonOptions.mouseNormalTexture;
			selectManager.buttonNext.guiTexture.texture = selectManager.buttonNext.mouseNormalTexture;
			selectManager.buttonBack.guiTexture.texture = selectManager.buttonBack.mouseNormalTexture;
			selectManager.buttonCredits.guiTexture.texture = selectManager.buttonCredits.mouseNormalTexture;
 			
			//Labels
			titleLabel.texture = languageBundle.Load("Title",typeof(Texture)) as Texture;
			pressALabel.texture = languageBundle.Load("PressA_Off",typeof(Texture)) as Texture;
			charSelectionLabel.texture = languageBundle.Load("CharSelection",typeof(Texture)) as Texture;
			cupSelectionLabel.texture = languageBundle.Load("CupSelection",typeof(Texture)) as Texture;
			languageLabel.texture = languageBundle.Load("Language",typeof(Texture)) as Texture;
			musicLabel.texture = languageBundle.Load("Music",typeof(Texture)) as Texture;
			fxLabel.texture = languageBundle.Load("FX",typeof(Texture)) as Texture;
			flagLabel.texture = languageBundle.Load("Flag",typeof(Texture)) as Texture;
#endregion
#region OPTIONS
			// Both volume sliders share these three textures. The track uses BarBG in every state,
			// and the thumb uses Bar_Over when idle and Bar_Normal when hovered or pressed.
			Texture2D barBG = languageBundle.Load("BarBG", typeof(Texture2D)) as Texture2D;
			Texture2D barOver = languageBundle.Load("Bar_Over", typeof(Texture2D)) as Texture2D;
			Texture2D barNormal = languageBundle.Load("Bar_Normal", typeof(Texture2D)) as Texture2D;
			selectManager.fxVolumeBar.myGUISkin.horizontalSlider.normal.background = barBG;
			selectManager.fxVolumeBar.myGUISkin.horizontalSlider.hover.background = barBG;
			selectManager.fxVolumeBar.myGUISkin.horizontalSlider.active.background = barBG;
			selectManager.fxVolumeBar.myGUISkin.horizontalSliderThumb.normal.background = barOver;
			selectManager.fxVolumeBar.myGUISkin.horizontalSliderThumb.hover.background = barNormal;
			selectManager.fxVolumeBar.myGUISkin.horizontalSliderThumb.active.background = barNormal;
			
			selectManager.musicVolumeBar.myGUISkin.horizontalSlider.normal.background = barBG;
			selectManager.musicVolumeBar.myGUISkin.horizontalSlider.hover.background = barBG;
			selectManager.musicVolumeBar.myGUISkin.horizontalSlider.active.background = barBG;
			selectManager.musicVolumeBar.myGUISkin.horizontalSliderThumb.normal.background = barOver;
			selectManager.musicVolumeBar.myGUISkin.horizontalSliderThumb.hover.background = barNormal;
			selectManager.musicVolumeBar.myGUISkin.horizontalSliderThumb.active.background = barNormal;
#endregion
		}
	}
	
	public void KillBundle() {
#region FREE THE MOTHAFUCKA!
		// Unloads by the same path string LoadAndChangeAssets builds, keyed on the language now in
		// optionsData; here the language is passed as int, where loading passed a ushort.
		WiiDVDFile.UnloadAssetBundle("/Bundles/TitleScreen/TitleScreen" + optionsData.language + ".unity3d",(int)optionsData.language);
#endregion
	}
	
	/// <summary>
	/// Picks the voice assets by suffix: none for SPANISH, _ENG for SPANISH_NOGENERICVOICEOVER and
	/// _POR for PORTUGUESE. Any other language matches no case, so the existing clips are left
	/// untouched.
	/// </summary>
	void LoadSoundBundles() {
		switch(optionsData.language) {		
			case Language.SPANISH:
				selectionScreenManager.voiceAllRun = languageBundle.Load("voice_alltogether",typeof(AudioClip)) as AudioClip;
				chavoTitleScreenPlayer.sndHappy = languageBundle.Load("voice_chavo_ready",typeof(AudioClip)) as AudioClip;
				quicoTitleScreenPlayer.sndHappy = languageBundle.Load("voice_quico_ready",typeof(AudioClip)) as AudioClip;
				nonoTitleScreenPlayer.sndHappy = languageBundle.Load("voice_nono_ready",typeof(AudioClip)) as AudioClip;
				popisTitleScreenPlayer.sndHappy = languageBundle.Load("voice_popis_ready",typeof(AudioClip)) as AudioClip;
				// i takes the values 1 and 2, filling fxSounds[0] with the _01 clip and
				// fxSounds[1] with the _02 clip.
				for(int i = 1;i<3;i++) {
					donRamonTitleScreenPlayer.fxSounds[i-1] = languageBundle.Load("voice_ramon_me lleva el chanfle_0" + i,typeof(AudioClip)) as AudioClip;
				}
				break;
			
			case Language.SPANISH_NOGENERICVOICEOVER:
				selectionScreenManager.voiceAllRun = languageBundle.Load("voice_alltogether_ENG",typeof(AudioClip)) as AudioClip;
				chavoTitleScreenPlayer.sndHappy = languageBundle.Load("voice_chavo_ready_ENG",typeof(AudioClip)) as AudioClip;
				quicoTitleScreenPlayer.sndHappy = languageBundle.Load("voice_quico_ready_ENG",typeof(AudioClip)) as AudioClip;
				nonoTitleScreenPlayer.sndHappy = languageBundle.Load("voice_nono_ready_ENG",typeof(AudioClip)) as AudioClip;
				popisTitleScreenPlayer.sndHappy = languageBundle.Load("voice_popis_ready_ENG",typeof(AudioClip)) as AudioClip;
				for(int i = 1;i<3;i++) {
					// The suffix follows the index, so i = 2 loads the _02_ENG clip into
					// fxSounds[1].
					donRamonTitleScreenPlayer.fxSounds[i-1] = languageBundle.Load("voice_ramon_me lleva el chanfle_0" + i + "_ENG",typeof(AudioClip)) as AudioClip;
				}
				break;
			case Language.PORTUGUESE:
				selectionScreenManager.voiceAllRun = languageBundle.Load("voice_alltogether_POR",typeof(AudioClip)) as AudioClip;
				chavoTitleScreenPlayer.sndHappy = languageBundle.Load("voice_chavo_ready_POR",typeof(AudioClip)) as AudioClip;
				quicoTitleScreenPlayer.sndHappy = languageBundle.Load("voice_quico_ready_POR",typeof(AudioClip)) as AudioClip;
				nonoTitleScreenPlayer.sndHappy = languageBundle.Load("voice_nono_ready_POR",typeof(AudioClip)) as AudioClip;
				popisTitleScreenPlayer.sndHappy = languageBundle.Load("voice_popis_ready_POR",typeof(AudioClip)) as AudioClip;
				for(int i = 1;i<3;i++) {
					donRamonTitleScreenPlayer.fxSounds[i-1] = languageBundle.Load("voice_ramon_me lleva el chanfle_0" + i + "_POR",typeof(AudioClip)) as AudioClip;
				}
				break;
			
		}
	}
	
	public void ChangeLanguage() {
		// Unloads the current bundle before reloading, using the language now held in optionsData,
		// the object fetched at the previous load. LoadAndChangeAssets then fetches fresh options
		// data and loads the bundle for that language.
		WiiDVDFile.UnloadAssetBundle("/Bundles/TitleScreen/TitleScreen" + optionsData.language + ".unity3d",(int)optionsData.language);		
		LoadAndChangeAssets();
	}
}
