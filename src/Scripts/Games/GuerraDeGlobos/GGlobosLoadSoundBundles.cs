/*
 * Loads the voice clips for the selected language from a disc asset bundle when the scene wakes,
 * and fills the shared GGlobosAudioClips arrays with them. Awake needs GameStateMaster,
 * GameOptions and GGlobosAudioClips to already exist in the scene, because it reads the language
 * and the shared buffer from them. The language index chooses the bundle path, the bundle ID and
 * the clip names. KillBundle later unloads the bundle by rebuilding the same path and ID.
 */
using UnityEngine;

public class GGlobosLoadSoundBundles : MonoBehaviour {

	/// <summary>
	/// Added to the language index to form the bundle ID: language 1 gives 172.
	/// </summary>
	public int gameID=171;
	
	private AssetBundle soundsBundle;
	
	private GameStateMaster gameStateMaster;
	private GameOptions gameOptions;
	private OptionsData optionsData;
	private GGlobosAudioClips gGlobosAudioClips;
	
	void Awake () {
		gameStateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		gameOptions = FindObjectOfType(typeof(GameOptions)) as GameOptions;
		gGlobosAudioClips = FindObjectOfType(typeof(GGlobosAudioClips)) as GGlobosAudioClips;
		// The options must be read first, because the language drives the path, the ID and every
		// clip name below.
		optionsData = gameOptions.getOptionsData();
		
		//---------------- SOUNDS -------------------
		soundsBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Audio/GuerraGlobos/GuerraGlobos"+optionsData.language+".unity3d", (ushort)(optionsData.language+gameID),(ushort) 0xffff, gameStateMaster.bigLanguageBuffer);
		// Language 2 loads ".../GuerraGlobos2.unity3d" with ID 173. Only indices 0, 1 and 2 fill
		// the arrays; any other value leaves them as they were.
		switch(optionsData.language){
			
		case 0:
			// ESP
			gGlobosAudioClips.audioClipNinosVoices[0] = soundsBundle.Load("voice_nono_Al ataque01", typeof(AudioClip)) as AudioClip;
			// For languages 0 and 1 both ninos slots get the same clip, so either index plays the
			// same voice; language 2 loads a distinct second clip.
			gGlobosAudioClips.audioClipNinosVoices[1] = soundsBundle.Load("voice_nono_Al ataque01", typeof(AudioClip)) as AudioClip;
			// Game master slot 0 gets the presentation clip and slots 1–3 get risa01 to risa03 in
			// order.
			gGlobosAudioClips.audioClipGameMasterVoices[0] = soundsBundle.Load("voice_rufino_presentation01", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[1] = soundsBundle.Load("voice_rufino_risa01", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[2] = soundsBundle.Load("voice_rufino_risa02", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[3] = soundsBundle.Load("voice_rufino_risa03", typeof(AudioClip)) as AudioClip;
			break;
			
		case 1:
			// ENG
			gGlobosAudioClips.audioClipNinosVoices[0] = soundsBundle.Load("voice_nono_Al ataque01_ENG", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipNinosVoices[1] = soundsBundle.Load("voice_nono_Al ataque01_ENG", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[0] = soundsBundle.Load("voice_rufino_presentation01_ENG", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[1] = soundsBundle.Load("voice_rufino_risa01_ENG", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[2] = soundsBundle.Load("voice_rufino_risa02_ENG", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[3] = soundsBundle.Load("voice_rufino_risa03_ENG", typeof(AudioClip)) as AudioClip;
			break;
			
		case 2:
			// POR
			gGlobosAudioClips.audioClipNinosVoices[0] = soundsBundle.Load("voice_nono_Al ataque01_POR", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipNinosVoices[1] = soundsBundle.Load("voice_nono_Al ataque02_POR", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[0] = soundsBundle.Load("voice_rufino_presentation01_POR", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[1] = soundsBundle.Load("voice_rufino_risa01_POR", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[2] = soundsBundle.Load("voice_rufino_risa02_POR", typeof(AudioClip)) as AudioClip;
			gGlobosAudioClips.audioClipGameMasterVoices[3] = soundsBundle.Load("voice_rufino_risa03_POR", typeof(AudioClip)) as AudioClip;
			break;

		}
		
	}

	/// <summary>
	/// The path and ID are rebuilt from the current language, so the language must still match the
	/// one used in Awake for this to hit the loaded bundle.
	/// </summary>
	public void KillBundle() {
		WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/GuerraGlobos/GuerraGlobos"+optionsData.language+".unity3d",(int) (ushort)(optionsData.language+gameID));
	}
	
}
