/*
 * On Awake, loads the audio bundle for the current language and takes the voice clip for languages
 * 0, 1 and 2 into the audio container. Any other language leaves that clip unset. KillBundle
 * unloads the bundle with the same path and id, so it needs the optionsData that Awake read.
 */
using UnityEngine;

public class TendederoLoadSoundBundles : MonoBehaviour
{	
	public int gameID = 189;
	AssetBundle soundsBundle;
	GameStateMaster gameStateMaster;
	GameOptions gameOptions;
	OptionsData optionsData;
	TendederoAudioContainer tendederoAudioContainer;
	
	void Awake()
	{			
        gameStateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
        tendederoAudioContainer = (TendederoAudioContainer)FindObjectOfType(typeof(TendederoAudioContainer));

        optionsData     = gameOptions.getOptionsData();

		// The path and the id both come from the language number. The id is language + gameID, so
		// language 1 gives 190.
		soundsBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Audio/Tendedero/Tendedero" + optionsData.language + ".unity3d", (ushort)(optionsData.language + gameID), (ushort)0xFFFF, gameStateMaster.bigLanguageBuffer);

		switch (optionsData.language) 
		{
            case 0:
			{
                tendederoAudioContainer.donaFlorinda = soundsBundle.Load("voice_florinda_Profesor Jirafales", typeof(AudioClip)) as AudioClip;
				break;
			}

            case 1:
			{
                tendederoAudioContainer.donaFlorinda = soundsBundle.Load("voice_florinda_Profesor Jirafales_ENG", typeof(AudioClip)) as AudioClip;
				break;
			}

            case 2:
			{
                tendederoAudioContainer.donaFlorinda = soundsBundle.Load("voice_florinda_Profesor Jirafales_POR", typeof(AudioClip)) as AudioClip;
				break;
			}
        }
    }
    
    public void KillBundle()
    {
        WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/Tendedero/Tendedero" + optionsData.language + ".unity3d", (ushort)(optionsData.language + gameID));
    }
}
