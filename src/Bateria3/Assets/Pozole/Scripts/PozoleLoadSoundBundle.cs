/*
 * Loads the language's sound bundle at wake, copies two voice clips into the audio container, and
 * unloads the bundle when KillBundle is called.
 */
using UnityEngine;

public class PozoleLoadSoundBundle : MonoBehaviour
{
	private AssetBundle soundsBundle;
	private GameStateMaster gameStateMaster;
	private GameOptions gameOptions;
	public int gameID = 156;
	private OptionsData optionsData;
	private PozoleAudioContainer pozoleAC;
	
	void Awake ()
	{	
		gameStateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
		pozoleAC = (PozoleAudioContainer)FindObjectOfType(typeof(PozoleAudioContainer));
			
		optionsData = gameOptions.getOptionsData();
		// Path and ID both come from the language value: language 1 loads Pozole1.unity3d with ID
		// 157, and KillBundle must repeat both.
		soundsBundle = WiiDVDFile.LoadAssetBundle(
				"/Bundles/Audio/Pozole/Pozole"+optionsData.language.ToString()+".unity3d",
				(ushort)(optionsData.language + gameID),
				65535,
				gameStateMaster.bigLanguageBuffer
		);
		
		// Each case loads clips 01 and 02 into donaFlorinda slots 0 and 1, differing only in the
		// name suffix; a language outside 0 to 2 leaves the container's clips as they were.
		switch(optionsData.language)
		{
			case 0:
			for(int i = 1 ; i < 3; i++)
				{
					pozoleAC.donaFlorinda[i - 1] = soundsBundle.Load("voice_florinda_pase usted0" + i.ToString() , typeof(AudioClip)) as AudioClip;
				}
			break;
			
			case 1:
				for(int i = 1 ; i < 3; i++)
				{
					pozoleAC.donaFlorinda[i - 1] = soundsBundle.Load("voice_florinda_pase usted0" + i.ToString() + "_ENG", typeof(AudioClip)) as AudioClip;
				}
			break;
			
			case 2:
				for(int i = 1 ; i < 3; i++)
				{
					pozoleAC.donaFlorinda[i - 1] = soundsBundle.Load("voice_florinda_pase usted0" + i.ToString() + "_POR", typeof(AudioClip)) as AudioClip;
				}
			break;
		}
	}
	
	public void KillBundle()
	{
		WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/Pozole/Pozole"+optionsData.language.ToString()+".unity3d",
				gameID + optionsData.language);
	}
}
