/*
 * Loads the audio asset bundle for the chosen language and puts two voice clips into the audio
 * container's donaFlorinda slots. The clip names get a suffix that depends on the language: none
 * for 0, "_ENG" for 1 and "_POR" for 2. KillBundle later unloads the same bundle.
 */
using UnityEngine;

public class FrioCerebralLoadSoundBundles : MonoBehaviour {

	private AssetBundle  soundsBundle;
	public 	int			 gameID = 156;
	private GameStateMaster gameStateMaster;
	private GameOptions gameOptions;
	private OptionsData optionsData;
	private FrioCerebralAudioContainer frioAC;
	
	// Use this for initialization
	void Awake () {

		gameStateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		
		gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
		
		frioAC = (FrioCerebralAudioContainer) FindObjectOfType (typeof(FrioCerebralAudioContainer));
		
		optionsData = gameOptions.getOptionsData();

		// The bundle id is the language value plus gameID, cast to ushort; KillBundle has to
		// rebuild the same path and id.
		soundsBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Audio/Pozole/Pozole"+optionsData.language.ToString()+".unity3d",(ushort)(optionsData.language+gameID),(ushort)65535,gameStateMaster.bigLanguageBuffer);
		
			switch(optionsData.language)
			{
			case 0:
				// The loop runs for i = 1 and 2 and fills slots 0 and 1; for a language value
				// outside 0 to 2, no case runs and the slots keep what they had.
				for(int i=1; i<3; i++)
				{
					frioAC.donaFlorinda[i-1] 		= 		soundsBundle.Load("voice_florinda_pase usted0"+i.ToString(),typeof(AudioClip)) as AudioClip;	

				}
				break;
			case 1:
				for(int i=1; i<3; i++)
				{
					frioAC.donaFlorinda[i-1] 		= 		soundsBundle.Load("voice_florinda_pase usted0"+i.ToString()+"_ENG",typeof(AudioClip)) as AudioClip;	

				}
				break;
			case 2:
				for(int i=1; i<3; i++)
				{
					frioAC.donaFlorinda[i-1] 		= 		soundsBundle.Load("voice_florinda_pase usted0"+i.ToString()+"_POR",typeof(AudioClip)) as AudioClip;	

				}
				break;
			}
		
	}
	
	public void KillBundle()
	{
		WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/Pozole/Pozole"+optionsData.language.ToString()+".unity3d",(int)(ushort)(optionsData.language+gameID));
	}	
}
