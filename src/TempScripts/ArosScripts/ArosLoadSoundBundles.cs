/*
 * Awake loads the language-specific audio asset bundle and stores that language's voice clip in
 * ArosGameState.barrigaSound. KillBundle unloads the bundle using a path and id built the same
 * way, so both expressions must stay identical. For a language outside the three cases, the bundle
 * still loads but barrigaSound is left as it was.
 */
using UnityEngine;

public class ArosLoadSoundBundles : MonoBehaviour {

	private AssetBundle soundsBundle;
	
	public int gameID = 159;
	
	private GameOptions gameOptions;
	private OptionsData optionsData;
	
	private ArosGameState arosGS;
	
	private GameStateMaster gameStateMaster;
	
	void Awake () {
		gameStateMaster = 
			GameObject.FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		gameOptions = 
			(GameOptions)GameObject.FindObjectOfType(typeof(GameOptions));
		arosGS = (ArosGameState)GameObject.FindObjectOfType(typeof(ArosGameState));
		
		optionsData = gameOptions.getOptionsData();
		
		// The path appends the enum name, so ENGLISH gives AroENGLISH-style names ending in
		// .unity3d. The id is the language's numeric value plus gameID, cast to ushort.
		soundsBundle
					=	WiiDVDFile.LoadAssetBundle("/Bundles/Audio/Aros/Aros" 
						+ optionsData.language.ToString() + ".unity3d",
					(ushort)(optionsData.language + gameID),
						(ushort)0xFFFF, gameStateMaster.bigLanguageBuffer);
		switch(optionsData.language) {
			//Espanol
			case GameOptions.available_languages.ESPANOL:
				arosGS.barrigaSound = soundsBundle.Load("voice_barriga_Tenia que ser el  chavo01", typeof(AudioClip)) as AudioClip;
				break;
			//Ingles
			case GameOptions.available_languages.ENGLISH:
				arosGS.barrigaSound = soundsBundle.Load("voice_barriga_Tenia que ser el  chavo01_ENG", typeof(AudioClip)) as AudioClip;
				break;
			//Portugues
			case GameOptions.available_languages.BRAZILIAN_PORTUGUESE:
				arosGS.barrigaSound = soundsBundle.Load("voice_barriga_Tenia que ser el  chavo01_POR", typeof(AudioClip)) as AudioClip;
				break;
		}
	}
	
	public void KillBundle() {
		WiiDVDFile.UnloadAssetBundle( "/Bundles/Audio/Aros/Aros" + optionsData.language.ToString() + ".unity3d",
					(ushort)(optionsData.language + gameID));
	}
}
