/*
 * Skins the ranking screen for the selected language by loading one language asset bundle and
 * copying its button textures, title texture and voice clips into whichever ranking manager is in
 * the scene. Awake finds the GameStateMaster, Start gathers the options and managers and reads the
 * language, then ChangeLanguage starts the LoadAndChangeAssets coroutine, which loads the bundle
 * and fills in the assets. When a RankingFinalRankManager is present, the final ranking gets only
 * a Next button; otherwise the RankingManager gets Next and Retry buttons. KillBundle unloads the
 * same bundle, rebuilding its path and slot from the same language value.
 */
using UnityEngine;
using System.Collections;

public class RankingLanguageManager : MonoBehaviour {
		
	//<summary>
	// Holds the AssetBundle for the language and optionsData to get the current language
	//<summary>
	private AssetBundle languageBundle;
	/// <summary>
	/// Read once in Start. Its language field picks the bundle file name, the cache slot and the
	/// voice switch case, so LoadAndChangeAssets and KillBundle both depend on Start having run.
	/// </summary>
	private OptionsData optionsData;
	
	//<summary>
	// Holds the GameOptions
	//<summary>
	private GameOptions gameOptions;
	
	//<summary>
	// Holds the Ranking Manager
	//<summary>
	private RankingManager rankingManager;
	
	//<summary>
	// Holds the Final Ranking Manager
	//<summary>
	private RankingFinalRankManager finalRankingManager;
	
	//<summary>
	// Checks if it's the last level
	//<summary>
	private bool isFinalRanking = false;
	
	//<summary>
	// Holds the GameStateMaster
	//<summary>
	private GameStateMaster gameStateMaster;
	
	//<summary>
	// Holds the Offset Value for correct language
	//<summary>
	private int offsetValue=9;
	
	/// <summary>
	/// The GameStateMaster is looked up in Awake because the coroutine later passes its
	/// smallLanguageBuffer to the bundle load. Unity runs every Awake in a scene before any Start,
	/// so it is in place by the time Start triggers the load.
	/// </summary>
	void Awake() {
		
		// Find the GameStateMaster
		gameStateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		
	}
	
	// Use this for initialization
	void Start () {
				
		// Find the GameOptions
		gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
		
		// Find the Ranking Manager
		rankingManager = (RankingManager)FindObjectOfType(typeof(RankingManager));

		// Check the Final Ranking Manager
		finalRankingManager = (RankingFinalRankManager)FindObjectOfType(typeof(RankingFinalRankManager));

		// Get the OptionsData struct
		optionsData = gameOptions.getOptionsData();
		
		// A found UnityEngine.Object converts to true, so the presence of a
		// RankingFinalRankManager in the scene alone decides which manager receives the assets.
		if(finalRankingManager){
			isFinalRanking = true;
		}
	    
		// Change the Language
		ChangeLanguage();	
		
	}
	
	//<summary>
	// Loads and Apply the Language File
	//<summary>
	IEnumerator LoadAndChangeAssets() {
				
		//create the cached version and give unique number for cache slot...
		// Wii Disc-Read semaphores that gets the AssetBundle from the disc
		languageBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Ranking/Ranking" + optionsData.language.ToString() + ".unity3d", (ushort) (optionsData.language + offsetValue), 65535, gameStateMaster.smallLanguageBuffer);
		
		// The final ranking has no Retry button, so only Next and the title are textured in this
		// branch.
		if(isFinalRanking){
			
			//////////////////////////////
			// Load the Next Button
			//////////////////////////////
			finalRankingManager.t_Next.mouseNormalTexture = languageBundle.Load("Next_Off", typeof(Texture)) as Texture;
			finalRankingManager.t_Next.mouseClickTexture = languageBundle.Load("Next_On", typeof(Texture)) as Texture;
			// The button starts out showing its normal texture. The click texture is only stored
			// here for the button to swap in later.
			finalRankingManager.t_Next.guiTexture.texture = finalRankingManager.t_Next.mouseNormalTexture;
			
			//////////////////////////////
			// Load the Title
			//////////////////////////////
			finalRankingManager.t_Title.texture = languageBundle.Load("Ranking", typeof(Texture)) as Texture; // Title
						
			//////////////////////////////
			// Load the Speeches
			//////////////////////////////
			int randomGlobalValue = Random.Range(1,3);
			// Unity's integer Random.Range excludes its upper bound. randomGlobalValue is
			// therefore 1 or 2, and randomNoNoValue is always 1. Both are drawn once, so every
			// clip that uses the same variable gets the same variant number.
			int randomNoNoValue = Random.Range(1,2);
					
			// The case labels are 0, 1 and 2, and there is no default. Any other language value
			// leaves the voice arrays untouched, although the textures above are still set.
			switch(optionsData.language){
				case 0:
					// Names are built by appending the variant digit to a fixed prefix. For
					// example, randomGlobalValue 2 gives "voice_chavo_loose02".
					finalRankingManager.sndVoicesSad[0] = languageBundle.Load("voice_chavo_loose0"+randomGlobalValue.ToString(), typeof(AudioClip)) as AudioClip; //Chavo
					finalRankingManager.sndVoicesSad[1] = languageBundle.Load("voice_quico_loose0"+randomGlobalValue.ToString(), typeof(AudioClip)) as AudioClip; //Quico
					finalRankingManager.sndVoicesSad[2] = languageBundle.Load("voice_nono_loose0"+randomNoNoValue.ToString(), typeof(AudioClip)) as AudioClip; //No No
					finalRankingManager.sndVoicesSad[3] = languageBundle.Load("voice_popis_loose01", typeof(AudioClip)) as AudioClip; //Popis 
					
					finalRankingManager.sndVoicesHappy[0] = languageBundle.Load("voice_chavo_win01", typeof(AudioClip)) as AudioClip; //Chavo
					finalRankingManager.sndVoicesHappy[1] = languageBundle.Load("voice_quico_win0"+randomGlobalValue.ToString(), typeof(AudioClip)) as AudioClip; //Quico
					finalRankingManager.sndVoicesHappy[2] = languageBundle.Load("voice_nono_win0"+randomGlobalValue.ToString(), typeof(AudioClip)) as AudioClip; //No No
					finalRankingManager.sndVoicesHappy[3] = languageBundle.Load("voice_popis_win01", typeof(AudioClip)) as AudioClip; //Popis
					break;
				
				case 1:
					// The English clip names take an "_ENG" suffix after the variant digit, so
					// variant 1 gives "voice_chavo_loose01_ENG".
					finalRankingManager.sndVoicesSad[0] = languageBundle.Load("voice_chavo_loose0"+randomGlobalValue.ToString()+"_ENG", typeof(AudioClip)) as AudioClip; //Chavo
					finalRankingManager.sndVoicesSad[1] = languageBundle.Load("voice_quico_loose0"+randomGlobalValue.ToString()+"_ENG", typeof(AudioClip)) as AudioClip; //Quico
					// In this case the third sad clip and the fourth happy clip do not follow the
					// Spanish pattern: one uses a fixed name and the other uses randomNoNoValue.
					finalRankingManager.sndVoicesSad[2] = languageBundle.Load("voice_nono_loose01_ENG", typeof(AudioClip)) as AudioClip; //No No
					finalRankingManager.sndVoicesSad[3] = languageBundle.Load("voice_popis_loose03_ENG", typeof(AudioClip)) as AudioClip; //Popis 
				
					finalRankingManager.sndVoicesHappy[0] = languageBundle.Load("voice_chavo_win01_ENG", typeof(AudioClip)) as AudioClip; //Chavo
					finalRankingManager.sndVoicesHappy[1] = languageBundle.Load("voice_quico_win0"+randomGlobalValue.ToString()+"_ENG", typeof(AudioClip)) as AudioClip; //Quico
					finalRankingManager.sndVoicesHappy[2] = languageBundle.Load("voice_nono_win0"+randomGlobalValue.ToString()+"_ENG", typeof(AudioClip)) as AudioClip; //No No
					finalRankingManager.sndVoicesHappy[3] = languageBundle.Load("voice_popis_win0"+randomNoNoValue.ToString()+"_ENG", typeof(AudioClip)) as AudioClip; //Popis
					break;
				
				case 2:
					// The Portuguese clip names take a "_POR" suffix. The second sad clip here
					// uses randomNoNoValue, so it always resolves to variant 01.
					finalRankingManager.sndVoicesSad[0] = languageBundle.Load("voice_chavo_loose0"+randomGlobalValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //Chavo
					finalRankingManager.sndVoicesSad[1] = languageBundle.Load("voice_quico_loose0"+randomNoNoValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //Quico
					finalRankingManager.sndVoicesSad[2] = languageBundle.Load("voice_nono_loose0"+randomNoNoValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //No No
					finalRankingManager.sndVoicesSad[3] = languageBundle.Load("voice_popis_loose01_POR", typeof(AudioClip)) as AudioClip; //Popis 
				
					// Unlike cases 0 and 1, the first happy clip here is randomized with
					// randomGlobalValue.
					finalRankingManager.sndVoicesHappy[0] = languageBundle.Load("voice_chavo_win0"+randomGlobalValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //Chavo
					finalRankingManager.sndVoicesHappy[1] = languageBundle.Load("voice_quico_win0"+randomGlobalValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //Quico
					finalRankingManager.sndVoicesHappy[2] = languageBundle.Load("voice_nono_win0"+randomGlobalValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //No No
					finalRankingManager.sndVoicesHappy[3] = languageBundle.Load("voice_popis_win0"+randomGlobalValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //Popis
					break;
			}
						
		} else {

			//////////////////////////////
			// Load the Next Button
			//////////////////////////////
			rankingManager.nextButton.mouseNormalTexture = languageBundle.Load("Next_Off", typeof(Texture)) as Texture;
			rankingManager.nextButton.mouseClickTexture = languageBundle.Load("Next_On", typeof(Texture)) as Texture;
			// The Next and Retry textures are set the same way: the off image becomes both the
			// stored normal texture and the texture shown at first.
			rankingManager.nextButton.guiTexture.texture = rankingManager.nextButton.mouseNormalTexture;
		
			//////////////////////////////
			// Load the Retry Button
			//////////////////////////////
			rankingManager.retryButton.mouseNormalTexture = languageBundle.Load("Retry_Off", typeof(Texture)) as Texture;
			rankingManager.retryButton.mouseClickTexture = languageBundle.Load("Retry_On", typeof(Texture)) as Texture;
			rankingManager.retryButton.guiTexture.texture = rankingManager.retryButton.mouseNormalTexture;
			
			//////////////////////////////
			// Load the Title
			//////////////////////////////
			rankingManager.t_Title.texture = languageBundle.Load("Ranking", typeof(Texture)) as Texture; // Title
		
			//////////////////////////////
			// Load the Speeches
			//////////////////////////////
			int randomGlobalValue = Random.Range(1,3);
			// These values are drawn in the same way as in the final-ranking branch, so the
			// per-language clip selection below repeats that branch's pattern with RankingManager
			// as the target.
			int randomNoNoValue = Random.Range(1,2);
		
			// The indices 0 to 3 match the clip comments, which name one character per slot in
			// both the sad and happy arrays.
			switch(optionsData.language){
				case 0:
					rankingManager.sndVoicesSad[0] = languageBundle.Load("voice_chavo_loose0"+randomGlobalValue.ToString(), typeof(AudioClip)) as AudioClip; //Chavo
					rankingManager.sndVoicesSad[1] = languageBundle.Load("voice_quico_loose0"+randomGlobalValue.ToString(), typeof(AudioClip)) as AudioClip; //Quico
					rankingManager.sndVoicesSad[2] = languageBundle.Load("voice_nono_loose0"+randomNoNoValue.ToString(), typeof(AudioClip)) as AudioClip; //No No
					rankingManager.sndVoicesSad[3] = languageBundle.Load("voice_popis_loose01", typeof(AudioClip)) as AudioClip; //Popis 
			
					rankingManager.sndVoicesHappy[0] = languageBundle.Load("voice_chavo_win01", typeof(AudioClip)) as AudioClip; //Chavo
					rankingManager.sndVoicesHappy[1] = languageBundle.Load("voice_quico_win0"+randomGlobalValue.ToString(), typeof(AudioClip)) as AudioClip; //Quico
					rankingManager.sndVoicesHappy[2] = languageBundle.Load("voice_nono_win0"+randomGlobalValue.ToString(), typeof(AudioClip)) as AudioClip; //No No
					rankingManager.sndVoicesHappy[3] = languageBundle.Load("voice_popis_win01", typeof(AudioClip)) as AudioClip; //Popis
					break;
				
				case 1:
					rankingManager.sndVoicesSad[0] = languageBundle.Load("voice_chavo_loose0"+randomGlobalValue.ToString()+"_ENG", typeof(AudioClip)) as AudioClip; //Chavo
					rankingManager.sndVoicesSad[1] = languageBundle.Load("voice_quico_loose0"+randomGlobalValue.ToString()+"_ENG", typeof(AudioClip)) as AudioClip; //Quico
					rankingManager.sndVoicesSad[2] = languageBundle.Load("voice_nono_loose01_ENG", typeof(AudioClip)) as AudioClip; //No No
					rankingManager.sndVoicesSad[3] = languageBundle.Load("voice_popis_loose03_ENG", typeof(AudioClip)) as AudioClip; //Popis 
				
					rankingManager.sndVoicesHappy[0] = languageBundle.Load("voice_chavo_win01_ENG", typeof(AudioClip)) as AudioClip; //Chavo
					rankingManager.sndVoicesHappy[1] = languageBundle.Load("voice_quico_win0"+randomGlobalValue.ToString()+"_ENG", typeof(AudioClip)) as AudioClip; //Quico
					rankingManager.sndVoicesHappy[2] = languageBundle.Load("voice_nono_win0"+randomGlobalValue.ToString()+"_ENG", typeof(AudioClip)) as AudioClip; //No No
					rankingManager.sndVoicesHappy[3] = languageBundle.Load("voice_popis_win0"+randomNoNoValue.ToString()+"_ENG", typeof(AudioClip)) as AudioClip; //Popis
					break;
				
				case 2:
					rankingManager.sndVoicesSad[0] = languageBundle.Load("voice_chavo_loose0"+randomGlobalValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //Chavo
					rankingManager.sndVoicesSad[1] = languageBundle.Load("voice_quico_loose0"+randomNoNoValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //Quico
					rankingManager.sndVoicesSad[2] = languageBundle.Load("voice_nono_loose0"+randomNoNoValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //No No
					rankingManager.sndVoicesSad[3] = languageBundle.Load("voice_popis_loose01_POR", typeof(AudioClip)) as AudioClip; //Popis 
				
					rankingManager.sndVoicesHappy[0] = languageBundle.Load("voice_chavo_win0"+randomGlobalValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //Chavo
					rankingManager.sndVoicesHappy[1] = languageBundle.Load("voice_quico_win0"+randomGlobalValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //Quico
					rankingManager.sndVoicesHappy[2] = languageBundle.Load("voice_nono_win0"+randomGlobalValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //No No
					rankingManager.sndVoicesHappy[3] = languageBundle.Load("voice_popis_win0"+randomGlobalValue.ToString()+"_POR", typeof(AudioClip)) as AudioClip; //Popis
					break;
			}
		}
		
		// Every load above runs synchronously in the coroutine's first step. This single yield
		// only delays the coroutine's end until the frame finishes rendering.
		yield return new WaitForEndOfFrame();
	}
	
	//<summary>
	// Kill the AssetBundle after use
	//<summary>
	public void KillBundle(){
		
		// The path and slot are recomputed from optionsData.language. If the language changed
		// after the load, this would name a different bundle from the one that was loaded.
		WiiDVDFile.UnloadAssetBundle("/Bundles/Ranking/Ranking" + optionsData.language.ToString() + ".unity3d", (ushort)(optionsData.language + offsetValue));
	
	}	
	
	//<summary>
	// Change the language of the RankingScene
	//<summary>
	public void ChangeLanguage() {
		// The coroutine runs on this component, so it is tied to this object's lifetime. Each call
		// loads the bundle again and overwrites the manager's textures and clips.
		StartCoroutine(LoadAndChangeAssets());
	}
}
