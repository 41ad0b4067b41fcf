/*
 * Loads this game's language-specific voice bundle in Awake and fills the CazaTesorosSound clip
 * fields from it. The language number in the saved options picks both the bundle file and which
 * set of clip names to load. KillBundle later releases the same bundle.
 */
using UnityEngine;

public class CazaTesorosLoadSoundBundles : MonoBehaviour 
{
	private AssetBundle soundsBundle;
	private GameStateMaster gameStateMaster;
	private GameOptions gameOptions;
	private OptionsData optionsData;
	private CazaTesorosSound casaTesorosSound;
	/// <summary>
	/// Added to the language number to form the bundle id, so language 1 gives id 187.
	/// </summary>
	public int gameID=186;
	
	void Awake () 
	{
		gameStateMaster=(GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		gameOptions=(GameOptions)FindObjectOfType(typeof(GameOptions));
		casaTesorosSound=(CazaTesorosSound)FindObjectOfType(typeof(CazaTesorosSound));
		// All three Find results are used at once, so GameStateMaster, GameOptions and
		// CazaTesorosSound must already be in the scene when this Awake runs.
		optionsData=gameOptions.getOptionsData();
		// Path and id both come from the language. For example, language 0 loads
		// CazaTesoros0.unity3d with id 186. The load uses the shared bigLanguageBuffer from
		// GameStateMaster.
		soundsBundle=WiiDVDFile.LoadAssetBundle("/Bundles/Audio/CazaTesoros/CazaTesoros"+optionsData.language+".unity3d",(ushort)(optionsData.language+gameID),65535,gameStateMaster.bigLanguageBuffer);		
		// Only languages 0, 1 and 2 fill the clips. Any other value leaves them unset.
		switch(optionsData.language){
		case 0:
			casaTesorosSound.rufino_Necesito=soundsBundle.Load("voice_rufino_necesito el tesoro",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_RicoElTesoro=soundsBundle.Load("voice_rufino_rico el tesoro",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Rico=soundsBundle.Load("voice_rufino_rico",typeof(AudioClip)) as AudioClip;
			// rufino_Angry must already have at least four slots, because clips are written to
			// indices 0 to 3.
			casaTesorosSound.rufino_Angry[0]=soundsBundle.Load("voice_rufino_angry01",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[1]=soundsBundle.Load("voice_rufino_angry02",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[2]=soundsBundle.Load("voice_rufino_risa01",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[3]=soundsBundle.Load("voice_rufino_risa02",typeof(AudioClip)) as AudioClip;

		break;
		case 1:
			// Loads the same clips as case 0, with the _ENG suffix.
			casaTesorosSound.rufino_Necesito=soundsBundle.Load("voice_rufino_necesito el tesoro_ENG",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_RicoElTesoro=soundsBundle.Load("voice_rufino_rico el tesoro_ENG",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Rico=soundsBundle.Load("voice_rufino_rico_ENG",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[0]=soundsBundle.Load("voice_rufino_angry01_ENG",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[1]=soundsBundle.Load("voice_rufino_angry02_ENG",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[2]=soundsBundle.Load("voice_rufino_risa01_ENG",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[3]=soundsBundle.Load("voice_rufino_risa02_ENG",typeof(AudioClip)) as AudioClip;
		break;
		case 2:
			casaTesorosSound.rufino_Necesito=soundsBundle.Load("voice_rufino_angry01_POR",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_RicoElTesoro=soundsBundle.Load("voice_rufino_rico el tesoro_POR",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Rico=soundsBundle.Load("voice_rufino_angry02_POR",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[0]=soundsBundle.Load("voice_rufino_angry01_POR",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[1]=soundsBundle.Load("voice_rufino_angry02_POR",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[2]=soundsBundle.Load("voice_rufino_risa01_POR",typeof(AudioClip)) as AudioClip;
			casaTesorosSound.rufino_Angry[3]=soundsBundle.Load("voice_rufino_risa02_POR",typeof(AudioClip)) as AudioClip;
		break;
		}
	}	
	
	/// <summary>
	/// Rebuilds the path and id from optionsData.language, so they match what Awake loaded only
	/// while that value is unchanged. It must not run before Awake has set optionsData.
	/// </summary>
	public void KillBundle(){
		WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/CazaTesoros/CazaTesoros"+optionsData.language+".unity3d",(ushort)(optionsData.language+gameID));
	}
}
