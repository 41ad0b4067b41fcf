/*
 * Shows an animated "next turn" banner for a character and then runs a callback. Start loads a
 * title and four character textures from an asset bundle chosen by language. ShowNextTurn plays
 * Intro and, after the Intro length plus idleTime, HideNextTurn plays Outro. After the Outro
 * length, SendCallBack hides both textures and runs the stored callback.
 */
using UnityEngine;

public class TurnHandler : MonoBehaviour {
	
	public GUITexture titleGUI;
	public GUITexture playerGUI;
	public float idleTime = 1.0f;
	
	private Texture2D[] playerTextures = null;
	private turnHandlerDelegate theCallback;
	private AssetBundle languageBundle;
	private GameStateMaster gameStateMaster;
	/// <summary>
	/// The bundle id is this offset plus the language code, so language 1 uses id 154.
	/// UnloadTextures must use the same value.
	/// </summary>
	private int bundleIdOffset = 153;
	
	/// <summary>
	/// Found in Awake so that LoadTextures in Start can pass its language buffer.
	/// </summary>
	void Awake () {
		gameStateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
	}
	
	// Use this for initialization
	void Start () {
		titleGUI.enabled = false;
		playerGUI.enabled = false;
		LoadTextures();
	}
	
	public void ShowNextTurn(Characters player, turnHandlerDelegate callback){
		// A second call before the callback fires replaces the stored callback.
		theCallback = callback;
		titleGUI.enabled = true;
		playerGUI.enabled = true;
		// The character's enum value indexes the four loaded textures, so it must be 0 to 3.
		playerGUI.texture = playerTextures[(int)player];
		titleGUI.transform.parent.animation.Play("Intro");
		playerGUI.transform.parent.animation.Play("Intro");
		// Both parents are assumed to share the Intro length, since only the title's is timed.
		Invoke("HideNextTurn", titleGUI.transform.parent.animation["Intro"].length + idleTime);
	}
	
	public void UnloadTextures(){
		GameOptions gameSetts = FindObjectOfType(typeof(GameOptions)) as GameOptions;
		OptionsData optionsData = gameSetts.getOptionsData();
		// The language is read again here, so if it changed since loading, this names a different
		// bundle from the one loaded.
		WiiDVDFile.UnloadAssetBundle("/Bundles/TurnHandler/TurnHandler"+optionsData.language+".unity3d", (ushort)(bundleIdOffset+optionsData.language));
	}
	
	private void HideNextTurn(){
		titleGUI.transform.parent.animation.Play("Outro");
		playerGUI.transform.parent.animation.Play("Outro");
		Invoke("SendCallBack", titleGUI.transform.parent.animation["Outro"].length);
	}
	
	private void SendCallBack(){
		titleGUI.enabled = false;
		playerGUI.enabled = false;
		theCallback();
	}
	
	private void LoadTextures(){
		GameOptions gameSetts = FindObjectOfType(typeof(GameOptions)) as GameOptions;
		OptionsData optionsData = gameSetts.getOptionsData();
		languageBundle = WiiDVDFile.LoadAssetBundle("/Bundles/TurnHandler/TurnHandler"+optionsData.language+".unity3d", (ushort)(bundleIdOffset+optionsData.language), (ushort)0xffff, gameStateMaster.bigLanguageBuffer);
		titleGUI.texture = languageBundle.Load("Title", typeof(Texture2D)) as Texture2D;
		playerTextures = new Texture2D[4];
		for(byte i=0; i<4; i++){
			// Asset names run from Character0 to Character3, matching the texture index.
			playerTextures[i] = languageBundle.Load("Character" + i, typeof(Texture2D)) as Texture2D;
		}
	}
	
}
