/*
 * Loads the final ranking screen's voice clips for the current language from a disc asset bundle
 * and hands them to the ranking manager. Awake reads the language from the scene's GameOptions and
 * loads the bundle into a dedicated buffer. It then picks one variant number and fills four sad
 * and four happy slots on the RankingFinalRankManager. OnDestroy unloads the same bundle by
 * rebuilding its path and id from the same language value, then frees the buffer, so language and
 * gameID must not change between the two calls.
 */
using UnityEngine;

public class FinalRankingLoadSoundBundles : MonoBehaviour 
{
	//Sound bundles
	private AssetBundle soundsBundle;
	private AssetBundleBuffer soundsBuffer;
	/// <summary>
	/// Added to the language value to form the bundle id passed to both load and unload; with
	/// language 1 the id is 10.
	/// </summary>
	public int gameID = 9; //Pozole Reto
	
	private GameOptions gameOptions;
	private OptionsData optionsData;
	private RankingFinalRankManager finalRankingManager;
	
	void Awake()
	{
		gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
		finalRankingManager =(RankingFinalRankManager)FindObjectOfType(typeof(RankingFinalRankManager));
		optionsData = gameOptions.getOptionsData();
		
		// Backing store of 1048576 bytes (1 MiB) for the bundle, kept in a field so OnDestroy can
		// dispose it after the unload.
		soundsBuffer = new AssetBundleBuffer(1048576);
		soundsBundle  = WiiDVDFile.LoadAssetBundle("/Bundles/Ranking/Ranking"+optionsData.language.ToString()+ ".unity3d", (ushort)(optionsData.language+gameID), 65535, soundsBuffer);
		// Integer Random.Range excludes its upper bound, so this is 1 or 2, and one draw is shared
		// by all eight clips: a draw of 2 under English loads names such as voice_chavo_win02_ENG.
		int random = Random.Range (1,3);
		// Only languages 0, 1 and 2 fill the slots; any other value leaves the manager's clip
		// arrays as they were. Both arrays must already exist with at least four entries, or these
		// writes throw.
		switch(optionsData.language)
		{
		case 0://ESP
			// Indexes 0 to 3 are the same slot order in both arrays; Spanish clip names carry no
			// suffix, while the other cases append _ENG or _POR.
			finalRankingManager.sndVoicesSad[0] = soundsBundle.Load("voice_chavo_loose0" + random.ToString(), typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesSad[1] = soundsBundle.Load("voice_quico_loose0" + random.ToString(), typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesSad[2] = soundsBundle.Load("voice_nono_loose0" + random.ToString(), typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesSad[3] = soundsBundle.Load("voice_popis_loose0" + random.ToString(), typeof(AudioClip)) as AudioClip;
			
			finalRankingManager.sndVoicesHappy[0] = soundsBundle.Load("voice_chavo_win0" + random.ToString(), typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesHappy[1] = soundsBundle.Load("voice_quico_win0" + random.ToString(), typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesHappy[2] = soundsBundle.Load("voice_nono_win0" + random.ToString(), typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesHappy[3] = soundsBundle.Load("voice_popis_win0" + random.ToString(), typeof(AudioClip)) as AudioClip;
			break;
		case 1://ENG
			finalRankingManager.sndVoicesSad[0] = soundsBundle.Load("voice_chavo_loose0" + random.ToString()+"_ENG", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesSad[1] = soundsBundle.Load("voice_quico_loose0" + random.ToString()+"_ENG", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesSad[2] = soundsBundle.Load("voice_nono_loose0" + random.ToString()+"_ENG", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesSad[3] = soundsBundle.Load("voice_popis_loose0" + random.ToString()+"_ENG", typeof(AudioClip)) as AudioClip;
			
			finalRankingManager.sndVoicesHappy[0] = soundsBundle.Load("voice_chavo_win0" + random.ToString()+"_ENG", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesHappy[1] = soundsBundle.Load("voice_quico_win0" + random.ToString()+"_ENG", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesHappy[2] = soundsBundle.Load("voice_nono_win0" + random.ToString()+"_ENG", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesHappy[3] = soundsBundle.Load("voice_popis_win0" + random.ToString()+"_ENG", typeof(AudioClip)) as AudioClip;
			break;
		case 2://POR
			finalRankingManager.sndVoicesSad[0] = soundsBundle.Load("voice_chavo_loose0" + random.ToString()+"_POR", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesSad[1] = soundsBundle.Load("voice_quico_loose0" + random.ToString()+"_POR", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesSad[2] = soundsBundle.Load("voice_nono_loose0" + random.ToString()+"_POR", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesSad[3] = soundsBundle.Load("voice_popis_loose0" + random.ToString()+"_POR", typeof(AudioClip)) as AudioClip;
			
			finalRankingManager.sndVoicesHappy[0] = soundsBundle.Load("voice_chavo_win0" + random.ToString()+"_POR", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesHappy[1] = soundsBundle.Load("voice_quico_win0" + random.ToString()+"_POR", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesHappy[2] = soundsBundle.Load("voice_nono_win0" + random.ToString()+"_POR", typeof(AudioClip)) as AudioClip;
			finalRankingManager.sndVoicesHappy[3] = soundsBundle.Load("voice_popis_win0" + random.ToString()+"_POR", typeof(AudioClip)) as AudioClip;
			break;
		}
		
	}
	
	void OnDestroy()
	{
		// Path and id are rebuilt from the same optionsData as in Awake, including the cast
		// through ushort, so they name the bundle that was loaded.
		WiiDVDFile.UnloadAssetBundle("/Bundles/Ranking/Ranking"+optionsData.language.ToString()+".unity3d", (int)(ushort)(optionsData.language + gameID));
		// Disposed only after the unload, since the bundle was loaded into this buffer.
		soundsBuffer.Dispose();
	}
}
