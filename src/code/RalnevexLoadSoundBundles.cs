/*
 * Loads the Ralnevex voice bundle for the chosen language and fills the game state's lose-clip
 * arrays with two clips for each of four characters. Awake finds the game state master, options
 * and Ralnevex game state, then loads the bundle. It then picks clip names by language and fetches
 * each through LoadClip. KillBundle later unloads that bundle.
 */
using UnityEngine;

//This class loads the voice clips of the characters from the language sound bundle

public class RalnevexLoadSoundBundles : MonoBehaviour
{
	private AssetBundle soundsBundle;
	private GameStateMaster gameStateMaster;
	private GameOptions gameOptions;
	private OptionsData optionsData;
	private RalnevexGameState ralnevexGS;
	/// <summary>
	/// Added to the language to form the bundle id, so language 1 gives 181.
	/// </summary>
	public int gameID = 180;
	
	void Awake()
	{
		gameStateMaster = (GameStateMaster) FindObjectOfType(typeof(GameStateMaster));
		gameOptions = (GameOptions) FindObjectOfType(typeof(GameOptions));
		ralnevexGS = (RalnevexGameState) FindObjectOfType(typeof(RalnevexGameState));
		// Requires a GameOptions object in the scene, because the language read here drives both
		// the bundle path and the id.
		optionsData = gameOptions.getOptionsData();
		// The bundle must be loaded before any LoadClip call below. For language 1 the path ends
		// in Ralnevex1.unity3d.
		soundsBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Audio/Ralnevex/Ralnevex" + optionsData.language.ToString() + ".unity3d", (ushort)(optionsData.language + gameID), (ushort)0xFFFF, gameStateMaster.bigLanguageBuffer);
		
		/* Each language has its own clip names */
		switch (optionsData.language)
		{
		// Language values other than 0, 1 and 2 match no case and leave the arrays untouched. Each
		// array needs at least two slots.
		case 0:
			ralnevexGS.chavoLose[0] = LoadClip("voice_chavo_loose01");
			ralnevexGS.chavoLose[1] = LoadClip("voice_chavo_loose02");
			ralnevexGS.quicoLose[0] = LoadClip("voice_quico_loose01");
			ralnevexGS.quicoLose[1] = LoadClip("voice_quico_loose02");
			ralnevexGS.nonoLose[0] = LoadClip("voice_nono_loose01");
			ralnevexGS.nonoLose[1] = LoadClip("voice_nono_loose02");
			ralnevexGS.popisLose[0] = LoadClip("voice_popis_loose01");
			ralnevexGS.popisLose[1] = LoadClip("voice_popis_loose02");
			break;
		case 1:
			ralnevexGS.chavoLose[0] = LoadClip("voice_chavo_loose01_ENG");
			ralnevexGS.chavoLose[1] = LoadClip("voice_chavo_loose02_ENG");
			ralnevexGS.quicoLose[0] = LoadClip("voice_quico_loose01_ENG");
			ralnevexGS.quicoLose[1] = LoadClip("voice_quico_loose02_ENG");
			ralnevexGS.nonoLose[0] = LoadClip("voice_nono_loose01_ENG");
			ralnevexGS.nonoLose[1] = LoadClip("voice_nono_loose02_ENG");
			ralnevexGS.popisLose[0] = LoadClip("voice_popis_loose01_ENG");
			ralnevexGS.popisLose[1] = LoadClip("voice_popis_loose02_ENG");
			break;
		case 2:
			ralnevexGS.chavoLose[0] = LoadClip("voice_chavo_loose01_POR");
			ralnevexGS.chavoLose[1] = LoadClip("voice_chavo_loose02_POR");
			ralnevexGS.quicoLose[0] = LoadClip("voice_quico_loose01_POR");
			ralnevexGS.quicoLose[1] = LoadClip("voice_quico_loose02_POR");
			ralnevexGS.nonoLose[0] = LoadClip("voice_nono_loose01_POR");
			ralnevexGS.nonoLose[1] = LoadClip("voice_nono_loose01_POR");
			ralnevexGS.popisLose[0] = LoadClip("voice_popis_loose01_POR");
			ralnevexGS.popisLose[1] = LoadClip("voice_popis_loose01_POR");
			break;
		}
	}
	
	/* Loads one audio clip from the sound bundle */
	AudioClip LoadClip(string clipName)
	{
		// The as cast yields null when the named object is not an AudioClip.
		return soundsBundle.Load(clipName, typeof(AudioClip)) as AudioClip;
	}
	
	/* Unloads the sound bundle */
	public void KillBundle()
	{
		// Rebuilds the path and id from the current language the same way Awake did.
		WiiDVDFile.UnloadAssetBundle("/Bundles/Audio/Ralnevex/Ralnevex" + optionsData.language.ToString() + ".unity3d", (ushort)(optionsData.language + gameID));
	}
}
