/*
 * Loads a language-specific sound bundle in Awake and writes four clips from it into the first
 * four roundSounds slots of the SillasGameState in the scene, which picks among them at random.
 * Unity runs Awake before Start for scene objects, so the clips are in place before the first
 * round sound plays. KillBundle, called from SillasGameState's EndGame, unloads that same bundle.
 */
using UnityEngine;

public class SillasLoadSoundBundles : MonoBehaviour {
	AssetBundle soundsBundle;
	GameStateMaster gameStateMaster;
	GameOptions gameOptions;
	OptionsData optionsData;

	SillasGameState sillasGS;
	
	public int gameID = 177;

	// Use this for initialization
	void Awake () {
		gameStateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		gameOptions = FindObjectOfType(typeof(GameOptions)) as GameOptions;
		sillasGS = (SillasGameState)FindObjectOfType(typeof(SillasGameState));
		
		optionsData = gameOptions.getOptionsData ();
		// The path and the numeric id both come from optionsData.language, the id being the
		// language's enum value plus gameID; KillBundle rebuilds both from the same fields, so
		// they match the ones used here only while the language is unchanged.
		soundsBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Audio/Sillas/Sillas" + optionsData.language.ToString () + ".unity3d",(ushort)(optionsData.language+gameID),65535,gameStateMaster.bigLanguageBuffer);
		// roundSounds needs at least four slots; for any language other than these three, the
		// clips assigned in the inspector stay as they are.
		switch(optionsData.language)
			{
				case Language.Spanish:
					sillasGS.roundSounds[0] = soundsBundle.Load("voice_clotilde_Ahhy chinguenguenchon", typeof(AudioClip)) as AudioClip;
					sillasGS.roundSounds[1] = soundsBundle.Load("voice_clotilde_Don ramon", typeof(AudioClip)) as AudioClip;
					sillasGS.roundSounds[2] = soundsBundle.Load("voice_clotilde_Don Ramoncito", typeof(AudioClip)) as AudioClip;
					sillasGS.roundSounds[3] = soundsBundle.Load("voice_clotilde_Mi rorro mi mangazooo", typeof(AudioClip)) as AudioClip;
				break;
				case Language.English:
					sillasGS.roundSounds[0] = soundsBundle.Load("voice_clotilde_Ahhy chinguenguenchon_ENG", typeof(AudioClip)) as AudioClip;
					sillasGS.roundSounds[1] = soundsBundle.Load("voice_clotilde_Don ramon_ENG", typeof(AudioClip)) as AudioClip;
					sillasGS.roundSounds[2] = soundsBundle.Load("voice_clotilde_Don ramoncito_ENG", typeof(AudioClip)) as AudioClip;
					sillasGS.roundSounds[3] = soundsBundle.Load("voice_clotilde_Mi rorro mi mangazoo_ENG", typeof(AudioClip)) as AudioClip;
				break;
				case Language.Portuguese:
					sillasGS.roundSounds[0] = soundsBundle.Load("voice_clotilde_Ahhy chinguenguenchon_POR", typeof(AudioClip)) as AudioClip;
					sillasGS.roundSounds[1] = soundsBundle.Load("voice_clotilde_Don ramon_POR", typeof(AudioClip)) as AudioClip;
					sillasGS.roundSounds[2] = soundsBundle.Load("voice_clotilde_Don ramoncito_POR", typeof(AudioClip)) as AudioClip;
					sillasGS.roundSounds[3] = soundsBundle.Load("voice_clotilde_Mi rorro mi mangazoo_POR", typeof(AudioClip)) as AudioClip;
				break;
			}
					
	}
	
	public void KillBundle()
	{
		WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/Sillas/Sillas" + optionsData.language.ToString () + ".unity3d", (ushort)(optionsData.language+gameID));
	}
}
