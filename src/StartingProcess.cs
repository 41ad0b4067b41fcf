using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the startup flow once options are initialised and picks the next scene from PlayerPrefs
/// flags.
/// </summary>
public class StartingProcess : MonoBehaviour {
	private GameOptions gameOptions;
	private GameStateMaster gameStateMaster;
	private bool blockMyself = false;

	// Use this for initialization
	void Start () {
		gameOptions			= (GameOptions)FindObjectOfType(typeof(GameOptions));
		gameStateMaster		= (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		
		/* to disconnect the wiimote from Wiigee and set it at the End User
		 * state. Because Wiigee let the wiimote in a very ugly mode (DPD active)*/
		if(!Application.isEditor) {
			// Checks Wii slots 0 to 3, outside the editor only.
			for(uint i=0; i<4; i++) {
				WiiDevType temp = WiiInput.GetControllerState(i).deviceType;
				if(temp != WiiDevType.Unknown) {
					WiiInput.DisableDPD(i);
				}
			}
		}

		// protect the system if something wrong happened
		if (PlayerPrefs.GetInt("SafetyReset") == 1) {
			// GamesSelected is cast to byte, so stored values above 255 wrap.
			TournamentManager tManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
			tManager.NewTournament((byte)PlayerPrefs.GetInt("GamesSelected"));
		}
	}

	/// <summary>
	/// OnGUI can run several times per frame. blockMyself is set before any load starts, so each
	/// path queues only one scene load.
	/// </summary>
	void OnGUI() {
		// To avoid loading the common level twice, this script must do nothing
		// if the common level was already loaded
		if (blockMyself)
			return;
		
		// Polled until initialisation is done; nothing happens before that.
		if (gameOptions != null && gameOptions.initializationProcessDone) {
			if (PlayerPrefs.GetInt("ControlFlag") == 0) {
				if (PlayerPrefs.GetInt("InitialScene") == 1) {
					blockMyself = true;       // let do not execute this again just one time is necessary

					if (PlayerPrefs.GetInt("CharacterSelection") == 1) {
						Menu menu = (Menu)FindObjectOfType(typeof(Menu));
						menu.SetLastState(MenuState.CharacterSelection);
						
						gameStateMaster.ModifySelectedPlayerArray();

					} else {
						/* to disable the individual behaviour for each player that was not selected
						 * on the CharacterSellection */
						for(int i = 0; i < 4; i++)
							gameStateMaster.nonInvitedPlayer[i] = false;
					}						
					
					// Cleared so the next start does not repeat this path.
					PlayerPrefs.SetInt("CharacterSelection", 0);
					PlayerPrefs.SetInt("InitialScene", 0);
					PlayerPrefs.SetInt("LastGame", 0);
					
					StartCoroutine(DoSaveDataAndCallNewScene("TitleScreen"));
					
				} else {
					blockMyself = true;       // let do not execute this again just one time is necessary
					PlayerPrefs.SetInt("LastGame", 0);
					Application.LoadLevel("Slang");
				}
			}

			// Nothing in the branch above changes ControlFlag, so at most one of the two branches
			// runs.
			if (PlayerPrefs.GetInt("ControlFlag") != 0) {
				Menu menu = (Menu)FindObjectOfType(typeof(Menu));
				if (PlayerPrefs.GetInt("SafetyReset") == 1) {
					blockMyself = true;       // let do not execute this again just one time is necessary
					if (PlayerPrefs.GetInt("IsTournament") == 1)
						menu.SetGameMode(true);
					else
						menu.SetGameMode(false);

					gameStateMaster.ModifySelectedPlayerArray();
					StartCoroutine(DoSaveDataAndCallNewScene(PlayerPrefs.GetString("SafetyScene")));
				} else {
					blockMyself = true;       // let do not execute this again just one time is necessary
					PlayerPrefs.SetInt("ControlFlag", 0);
					menu.SetLastGame((byte)PlayerPrefs.GetInt("LastGame"));
					gameStateMaster.ModifySelectedPlayerArray();
					StartCoroutine(DoSaveDataAndCallNewScene("MainMenu"));
				}
			}
			return;
		}
	}
	
	IEnumerator DoSaveDataAndCallNewScene(string sceneName) {
		// Waits 0.5 s, then notifies gameStateMaster before the load.
		yield return new WaitForSeconds(0.5f);

		gameStateMaster.iWillBeLoadingALevel();
		Application.LoadLevel(sceneName);
		yield break;				
	}
}
