/*
 * Loads the tournament's language-specific asset bundle when the scene wakes and fills other
 * components from it: thirteen banner textures for the HUD, twelve voice clips for the audio
 * container and three instruction textures for the game manager. The bundle's path and numeric id
 * both derive from the chosen language, and KillBundle rebuilds the same pair to unload it, so the
 * language and gameID must stay unchanged between the two calls. Because the filling happens in
 * Awake, the HUD's banner slots are set before TournamentHUD.Start runs and before any PlayMessage
 * call.
 */
using UnityEngine;


public class TournamentLoadSoundBundles : MonoBehaviour
{
	AssetBundle languageBundle;
	
	GameStateMaster gameStateMaster;
	GameOptions gameOptions;
	OptionsData optionsData;
	
	TournamentAudioContainer tournamentAC;
	
	TournamentHUD tournamentHUD;
	TournamentGameManager tournamentTable;
	
	/// <summary>
	/// Base for the bundle id; the language value is added to it, so language 1 gives id 193 with
	/// the default. Loading and unloading both use it.
	/// </summary>
	public int   gameID = 192;
		
	GameObject instructions;
	GUITexture instructionsText;
	
	void Awake ()
	{
		// Each of these lookups must succeed, since the assignments below dereference the results
		// and would throw on a missing object.
		gameStateMaster   = (GameStateMaster) FindObjectOfType(typeof(GameStateMaster));
		gameOptions       = (GameOptions) FindObjectOfType(typeof(GameOptions));
		tournamentAC      = (TournamentAudioContainer) FindObjectOfType(typeof(TournamentAudioContainer));
		
		tournamentTable   = FindObjectOfType(typeof(TournamentGameManager)) as TournamentGameManager;

		tournamentHUD    = FindObjectOfType(typeof(TournamentHUD)) as TournamentHUD;
		
		optionsData = gameOptions.getOptionsData();
		
		// The language's text form is part of the file name, so each language has its own bundle
		// file.
		string path = "/Bundles/Tournament/Tournament" + optionsData.language.ToString() + ".unity3d";
		// The id is language + gameID cast to ushort; KillBundle repeats this sum to name the same
		// bundle.
		languageBundle = WiiDVDFile.LoadAssetBundle(path, (ushort)((int)optionsData.language + gameID), 65535, gameStateMaster.bigLanguageBuffer);
		
		// Slot numbers are the ones TournamentHUD.PlayMessage and OnGUI index; for instance slot 2
		// is the banner that PlayAMessageCoroutine swaps for slot 3. Reordering these lines
		// changes which banner each message shows, and an asset of the wrong type leaves its slot
		// null through the as cast.
		tournamentHUD.commonHUD[0 ] = languageBundle.Load("CupMode", typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[1 ] = languageBundle.Load("PressA",   typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[2 ] = languageBundle.Load("CupOver",  typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[3 ] = languageBundle.Load("Play",     typeof(Texture2D)) as Texture2D;
		
		tournamentHUD.commonHUD[4 ] = languageBundle.Load("EndOfRound", typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[5 ] = languageBundle.Load("FindThePairs", typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[6 ] = languageBundle.Load("LapCompleted", typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[7 ] = languageBundle.Load("StepDown",     typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[8 ] = languageBundle.Load("StepUp",     typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[9 ] = languageBundle.Load("ToyCompleted",   typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[10] = languageBundle.Load("ToyPiece",       typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[11] = languageBundle.Load("YouLostAMedal",   typeof(Texture2D)) as Texture2D;
		tournamentHUD.commonHUD[12] = languageBundle.Load("YouWonAMedal",   typeof(Texture2D)) as Texture2D;
		
		// Only values 0, 1 and 2 load voices and instructions; any other value leaves those slots
		// as they were. Each case fills the same slots, indices 0 to 3 of ready, lose and win and
		// instruction pages 0 to 2, and only the asset names differ.
		switch(optionsData.language)
		{
			case 0:
				
				tournamentAC.ready[0] = languageBundle.Load("voice_chavo_ready", typeof(AudioClip)) as AudioClip;
				tournamentAC.ready[1] = languageBundle.Load("voice_quico_ready", typeof(AudioClip)) as AudioClip;
				tournamentAC.ready[2] = languageBundle.Load("voice_nono_ready",  typeof(AudioClip)) as AudioClip;
				tournamentAC.ready[3] = languageBundle.Load("voice_popis_ready", typeof(AudioClip)) as AudioClip;
				
				tournamentAC.lose[0] = languageBundle.Load("voice_chavo_loose", typeof(AudioClip)) as AudioClip;
				tournamentAC.lose[1] = languageBundle.Load("voice_quico_loose", typeof(AudioClip)) as AudioClip;
				tournamentAC.lose[2] = languageBundle.Load("voice_nono_loose",  typeof(AudioClip)) as AudioClip;
				tournamentAC.lose[3] = languageBundle.Load("voice_popis_loose", typeof(AudioClip)) as AudioClip;
				
				tournamentAC.win[0] = languageBundle.Load("voice_chavo_win", typeof(AudioClip)) as AudioClip;
				tournamentAC.win[1] = languageBundle.Load("voice_quico_win", typeof(AudioClip)) as AudioClip;
				tournamentAC.win[2] = languageBundle.Load("voice_nono_win",  typeof(AudioClip)) as AudioClip;
				tournamentAC.win[3] = languageBundle.Load("voice_popis_win", typeof(AudioClip)) as AudioClip;
				
				tournamentTable.instructionsInLaguanges[0] = languageBundle.Load("Instrucciones 1", typeof(Texture2D)) as Texture2D;
				tournamentTable.instructionsInLaguanges[1] = languageBundle.Load("Instrucciones 2", typeof(Texture2D)) as Texture2D;
				tournamentTable.instructionsInLaguanges[2] = languageBundle.Load("Instrucciones 3", typeof(Texture2D)) as Texture2D;
				
				break;
				
			case 1:
				
				// Same slots as the case above, with asset names carrying the _ENG suffix and
				// English-named instruction pages.
				tournamentAC.ready[0] = languageBundle.Load("voice_chavo_ready_ENG", typeof(AudioClip)) as AudioClip;
				tournamentAC.ready[1] = languageBundle.Load("voice_quico_ready_ENG", typeof(AudioClip)) as AudioClip;
				tournamentAC.ready[2] = languageBundle.Load("voice_nono_ready_ENG",  typeof(AudioClip)) as AudioClip;
				tournamentAC.ready[3] = languageBundle.Load("voice_popis_ready_ENG", typeof(AudioClip)) as AudioClip;
				
				tournamentAC.lose[0] = languageBundle.Load("voice_chavo_loose_ENG", typeof(AudioClip)) as AudioClip;
				tournamentAC.lose[1] = languageBundle.Load("voice_quico_loose_ENG", typeof(AudioClip)) as AudioClip;
				tournamentAC.lose[2] = languageBundle.Load("voice_nono_loose_ENG",  typeof(AudioClip)) as AudioClip;
				tournamentAC.lose[3] = languageBundle.Load("voice_popis_loose_ENG", typeof(AudioClip)) as AudioClip;
				
				tournamentAC.win[0] = languageBundle.Load("voice_chavo_win_ENG", typeof(AudioClip)) as AudioClip;
				tournamentAC.win[1] = languageBundle.Load("voice_quico_win_ENG", typeof(AudioClip)) as AudioClip;
				tournamentAC.win[2] = languageBundle.Load("voice_nono_win_ENG",  typeof(AudioClip)) as AudioClip;
				tournamentAC.win[3] = languageBundle.Load("voice_popis_win_ENG", typeof(AudioClip)) as AudioClip;
				
				tournamentTable.instructionsInLaguanges[0] = languageBundle.Load("Instructions 1", typeof(Texture2D)) as Texture2D;
				tournamentTable.instructionsInLaguanges[1] = languageBundle.Load("Instructions 2", typeof(Texture2D)) as Texture2D;
				tournamentTable.instructionsInLaguanges[2] = languageBundle.Load("Instructions 3", typeof(Texture2D)) as Texture2D;
				
				break;
				
			case 2:
				
				// Same slots again, with the _POR suffix on every voice clip name.
				tournamentAC.ready[0] = languageBundle.Load("voice_chavo_ready_POR", typeof(AudioClip)) as AudioClip;
				tournamentAC.ready[1] = languageBundle.Load("voice_quico_ready_POR", typeof(AudioClip)) as AudioClip;
				tournamentAC.ready[2] = languageBundle.Load("voice_nono_ready_POR",  typeof(AudioClip)) as AudioClip;
				tournamentAC.ready[3] = languageBundle.Load("voice_popis_ready_POR", typeof(AudioClip)) as AudioClip;
				
				tournamentAC.lose[0] = languageBundle.Load("voice_chavo_loose_POR", typeof(AudioClip)) as AudioClip;
				tournamentAC.lose[1] = languageBundle.Load("voice_quico_loose_POR", typeof(AudioClip)) as AudioClip;
				tournamentAC.lose[2] = languageBundle.Load("voice_nono_loose_POR",  typeof(AudioClip)) as AudioClip;
				tournamentAC.lose[3] = languageBundle.Load("voice_popis_loose_POR", typeof(AudioClip)) as AudioClip;

				tournamentAC.win[0] = languageBundle.Load("voice_chavo_win_POR", typeof(AudioClip)) as AudioClip;
				tournamentAC.win[1] = languageBundle.Load("voice_quico_win_POR", typeof(AudioClip)) as AudioClip;
				tournamentAC.win[2] = languageBundle.Load("voice_nono_win_POR",  typeof(AudioClip)) as AudioClip;
				tournamentAC.win[3] = languageBundle.Load("voice_popis_win_POR", typeof(AudioClip)) as AudioClip;
				
				tournamentTable.instructionsInLaguanges[0] = languageBundle.Load("Instrucoes 1", typeof(Texture2D)) as Texture2D;
				tournamentTable.instructionsInLaguanges[1] = languageBundle.Load("Instrucoes 2", typeof(Texture2D)) as Texture2D;
				tournamentTable.instructionsInLaguanges[2] = languageBundle.Load("Instrucoes 3", typeof(Texture2D)) as Texture2D;
				
				break;
		}
	}
	
	/// <summary>
	/// Rebuilds the path and id exactly as Awake did, so the unload names the same bundle; it needs
	/// Awake to have run first because optionsData is set there.
	/// </summary>
	public void KillBundle()
	{
		string path = "/Bundles/Tournament/Tournament" + optionsData.language.ToString() + ".unity3d";
		
		int genImageID = (int)((int)optionsData.language + gameID);
		// The ushort cast keeps only the low 16 bits, matching the cast used when loading: 193
		// stays 193, while 65537 would become 1.
		WiiDVDFile.UnloadAssetBundle(path, (int)((ushort)genImageID));
	}
}
