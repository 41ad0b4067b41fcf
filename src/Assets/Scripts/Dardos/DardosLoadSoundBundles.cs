/*
 * Loads the language-specific darts voice bundle in Awake and hands its greeting clip to
 * DardosGameMaster; KillBundle later unloads the same bundle.
 */
using UnityEngine;

public class DardosLoadSoundBundles : MonoBehaviour {

	public int gameID = 165;
	
	private AssetBundle soundsBundle;
	
	private GameStateMaster gameStateMaster;
	
	private GameOptions gameOptions;
	private OptionsData optionsData;

	public DardosGameMaster dardosGameMaster;	
	
	private void Awake () 
	{
		gameStateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
		
		optionsData = gameOptions.getOptionsData();

 		// Path and id both come from the language number: language 1 with gameID 165 gives
 		// Dardos1.unity3d and id 166, and KillBundle must rebuild the same pair.
 		soundsBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Audio/Dardos/Dardos" + optionsData.language.ToString() + ".unity3d",(ushort)(optionsData.language+gameID),65535,gameStateMaster.bigLanguageBuffer);

		// Only languages 0, 1 and 2 set the clip; any other value leaves despuesDeUsted unchanged.
		switch (optionsData.language)
		{
		case 0:
			dardosGameMaster.despuesDeUsted = soundsBundle.Load("voice_jirafales_Despues de usted",typeof(AudioClip)) as AudioClip;
			break;
		case 1:
			dardosGameMaster.despuesDeUsted = soundsBundle.Load("voice_jirafales_Despues de usted_ENG",typeof(AudioClip)) as AudioClip;
			break;
		case 2:
			dardosGameMaster.despuesDeUsted = soundsBundle.Load("voice_jirafales_Despues de usted_POR",typeof(AudioClip)) as AudioClip;
			break;

		}
	}
	
	public void KillBundle()
	{
		WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/Dardos/Dardos" + optionsData.language.ToString() + ".unity3d",(ushort)(optionsData.language + gameID));
	}
}
