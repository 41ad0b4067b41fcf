/*
 * Drives the shared HUD for this minigame. Start collects the player scripts by player number,
 * sizes a cursor rect from the console aspect ratio, and starts a coroutine that polls until
 * CommonHUD reports filled references. Once that coroutine sets filledHUD, Update pushes the four
 * scores from ArosGameState into the HUD every frame and feeds the clock fill from TimerManager.
 * It raises the alarm once when danger time begins, then stops the alarm and hides the clock when
 * time runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Aros/ArosGUI")]
public class ArosGUI : MonoBehaviour {
	public ArosPlayer[] players;
	
	private CommonHUD commonHUD;
	private bool filledHUD;
	private float waitTime;
	
	private bool warningTimeDone;
	
	private TimerManager timeManager;
	
	private ArosGameState gameState;
	
	private Rect cursorPosition;
	
	void Start () {
		gameState = GameObject.Find("GameState").GetComponent(typeof(ArosGameState)) as ArosGameState;
		
		timeManager = (TimerManager)GameObject.Find("HUDManager").GetComponent(typeof(TimerManager));

		//Llena arreglo de scripts de los jugadores
		GameObject[] tmp = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject player in tmp){
			ArosPlayer cTmp = player.GetComponent(typeof(ArosPlayer)) as ArosPlayer;

			// Slots are indexed by GetPlayerNumber()-1, so player numbers must run from 1 up to
			// the array length; player 1 goes to slot 0.
			players[(cTmp.GetPlayerNumber() - 1)] = cTmp;
		}

		if(WiiConsoleSettings.aspectRatio == WiiConsoleSettings.AspectRatio.AR_4by3) {
			cursorPosition.width = Screen.width * 0.08f;
			cursorPosition.height = Screen.height * 0.12f;
		}else {
			cursorPosition.width = Screen.width * 0.06f;
			cursorPosition.height = Screen.height * 0.12f;
		}

		// Anchors the cursor rect to the bottom edge: on a 480-pixel-high screen the height is
		// 57.6 and y is 422.4.
		cursorPosition.y =	Screen.height-cursorPosition.height;
		StartCoroutine(DoWaitForHUDReferences());
	}

	/// <summary>
	/// Retries by starting a fresh copy of itself after waitTime until filledReferences is true.
	/// Only then are the HUD parts shown and filledHUD set, and filledHUD gates all of Update.
	/// </summary>
	IEnumerator DoWaitForHUDReferences () {
		commonHUD = GameObject.Find("CommonHUD").GetComponent(typeof(CommonHUD)) as CommonHUD;
		gameState.commonHUD = commonHUD;
		if(!commonHUD.filledReferences) {
			yield return new WaitForSeconds(waitTime);
			StartCoroutine(DoWaitForHUDReferences());
		}else {
			commonHUD.DoShowPlayer(true);
			commonHUD.DoShowScore(true);
			commonHUD.DoShowClock(true); 
			commonHUD.DoShowGlows(true, false); 

			filledHUD = true;
		}
		yield return new WaitForSeconds(waitTime);
	}
	
	void Update () {
		if(filledHUD){
			// Indices 0 to 3 go to DoUpdateScore as zero-based player numbers.
			for(int i=0; i<4; i++) {
				printScores(i, gameState.PlayersScore[i]);
			}
			
			// Elapsed fraction from 0 to 1: with Limit 60 and 45 seconds remaining, (60-45)/60 =
			// 0.25.
			commonHUD.clockPercent = (timeManager.Limit - timeManager.getRemainingTime())/timeManager.Limit;
			
			// warningTimeDone makes the alarm start only once per game.
			if(timeManager.isDangerTime() && !warningTimeDone) {
				commonHUD.DoAlarmClock(true);
				warningTimeDone = true;
			}
			
			if (timeManager.getRemainingTime() <= 0.0f && warningTimeDone) {
				commonHUD.DoAlarmClock(false); 
				commonHUD.DoShowClock(false);
				warningTimeDone = true;
			}				
		}
	}
	
	void printScores (int playerNumber, int playerScore) {
		commonHUD.DoUpdateScore(playerNumber, playerScore);
	}
}
