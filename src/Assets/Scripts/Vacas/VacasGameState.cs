/* VacasGameState.cs
   Script component related to the game state behaviour;
   it deals with players and cows initialization.
*/

using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Runs one round of the cow game as a per-frame state machine that gives each of the four players
/// a turn. Start gathers the scene's shared managers and schedules the music. States 0 to 2 place
/// the current player, wait for the intro camera and the turn banner, then hand control to a player
/// component. State -1 idles until ReStart, which VacasCow calls when the herd stops or a jump
/// fails, leads to states 3 and 4. These move on to the next player or, after the fourth, compute
/// places and report results.
/// </summary>
[AddComponentMenu ("Scripts/Vacas/Vacas Game State")]



public class VacasGameState : MonoBehaviour {
	public GameObject[] player;					// references to the player objects in our scene
	public HudManager gameHUD;					// reference to the HUD behaviour
	public VacasGameHUD hudVacas;
	public AudioClip[] MusicClips;				// BGM background song
	public Texture2D[] playersCalls;				// player call textures
	public TarController targetController;		// reference to our targeting system 
	public VacasCameraZoomOut zoomOut;			// reference to our introduction camera
	public AudioManager audioManager;			// reference to our AudioManager script
	public VacasPool pool;						// reference to our pool
	[HideInInspector]
	public int state;							// current game state
	private int currentPlayer;					// current player
	private selectedPlayer[] currentPlayers;		// current players
	public VacasCow firstCow;					// reference to our first cow
	private CommonRemoteControl playersCursors;
	private GameStateMaster masterState;
	public CommonHUD hudController;
	public Texture[] targetColors;
	private float lapse;
	private Vector3 cameraStart,cameraFinish;
	private selectedPlayer[] playerInfo;
	private TurnHandler turnHandler;
	private bool waitingForHUD = false;
	private FaceChanger faceChanger;
	/// <summary>
	/// Dense-ranking place for each player slot, 1 for the highest score, filled by FillScores and
	/// read by FillRanking.
	/// </summary>
	private byte[] playerPlaces = new byte[4];
	string[] scoreData = new string[4];
	private TournamentManager tournamentManager;
	private Menu menuManager;
	
	// Use this for initialization
	void Start () {
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		menuManager = FindObjectOfType(typeof(Menu)) as Menu;
		turnHandler = FindObjectOfType(typeof(TurnHandler)) as TurnHandler;
		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		masterState = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		faceChanger = FindObjectOfType(typeof(FaceChanger)) as FaceChanger;
		currentPlayers = masterState.getSelectedPlayers();
		if(playersCursors)	playersCursors.DisableCursors();
		gameHUD.Ready();
		Invoke("StartMusic",2);
		state = 0;
		hudController.DoShowPlayer(false);
		cameraStart = Camera.mainCamera.transform.position;
		playerInfo = masterState.getSelectedPlayers();
		faceChanger.ChangeExpressionTo(ChavoCharacters.Chavo,Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Nono,Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Popis,Expressions.Sonrisa);
		faceChanger.ChangeExpressionTo(ChavoCharacters.Quico,Expressions.Sonrisa);
	}
	
	// Update is called once per frame
	void Update () {
		switch(state)
		{
		case 0: 		/* place the current player at the start */
			// Fixed start point of the run-up, reused every turn because state 4 parks the
			// previous player elsewhere.
			player[currentPlayer].transform.position = new Vector3(-71.68f,0.4171124f,14.13f);
			player[currentPlayer].transform.rotation = Quaternion.identity;
			state++;
		break;
		case 1:
			// lapse is never reset, so only the first turn waits four seconds and pans the camera;
			// later turns go straight to the HUD check.
			if(lapse>=4)
			{
				zoomOut.enabled = true;
				(player[currentPlayer].GetComponent(typeof(VacasPlayer)) as VacasPlayer).inPlay = true;
				hudController.DoShowAll(false);
				// Stays in state 1, re-enabling the zoom each frame, until the HUD is idle; the
				// banner's TurnCallback is what lets state 2 go on.
				if(gameHUD.GetState()==HUDState.Idle)
				{
					waitingForHUD = true;
					turnHandler.ShowNextTurn(playerInfo[currentPlayer].characterNumber,TurnCallback);
					pool.PositionCows();
					state++;
				}
			}
			else
			{
				lapse += Time.deltaTime;
				if(lapse>2)
				{
					// The camera pans from second 2 to second 4: at lapse 3 it is halfway, since
					// (3-2)/2 = 0.5.
					Camera.mainCamera.transform.position = Vector3.Lerp(cameraStart,cameraFinish,(lapse-2)/2);
				}
			}
		break;
		case 2:
			if(!waitingForHUD)
			{
				VacasPlayer thisPlayer = player[currentPlayer].GetComponent(typeof(VacasPlayer)) as VacasPlayer;
				thisPlayer.enabled = true;
				// A true npcPlayer flag adds VacasHumanPlayer and false adds VacasCPUPlayer; the
				// added component then drives the run.
				if(currentPlayers[currentPlayer].npcPlayer)
					player[currentPlayer].AddComponent(typeof(VacasHumanPlayer));
				else
					player[currentPlayer].AddComponent(typeof(VacasCPUPlayer));
				// No case handles -1, so Update does nothing until ReStart's coroutine sets state
				// 3.
				state = -1;
				hudController.DoShowAll(true);
				hudController.DoShowClock(false);
			}
		break;
		case 3:
			hudVacas.StopCount();
			state++;
		break;
		case 4:
			// Indexes 0 to 2 hand over to the next player; after index 3 the round ends.
			if(currentPlayer<3)
			{
				Vector3 nextPos = player[currentPlayer+1].transform.position;
				// Parks the finished player two units behind the next player's x, facing along Y
				// rotation 90.
				player[currentPlayer].transform.position = new Vector3(nextPos.x-2.0f,0.42f,18);
				((Animation)player[currentPlayer].GetComponentInChildren(typeof(Animation))).wrapMode=WrapMode.Loop;
				((Animation)player[currentPlayer].GetComponentInChildren(typeof(Animation))).Play("IdleWait");
				((VacasPlayer)player[currentPlayer].GetComponent(typeof(VacasPlayer))).dirtEffect.emit=false;
				player[currentPlayer].transform.rotation=Quaternion.Euler(0,90,0);
				currentPlayer ++;
				targetController.Player = player[currentPlayer].transform;
				Component tarComponenntRenderer = targetController.transform.GetComponentInChildren(typeof(Renderer));
				Renderer tarRenderer = tarComponenntRenderer as Renderer;
				// The colour index is the new player index minus one, so players 1 to 3 use
				// targetColors 0 to 2.
				tarRenderer.material.mainTexture = targetColors[currentPlayer-1];
				((VacasCamera)(Camera.mainCamera.GetComponent(typeof(VacasCamera)))).ReStart();
				firstCow.StopCry();
				// The looping cry is stopped before the first cow's pose and fallDistance go back
				// to their start values.
				firstCow.ReStart();
				state = 0;
			}
			else
			{
				hudVacas.finishDone = true;
				turnHandler.UnloadTextures();
				FillScores();
				FillRanking();
				gameHUD.End();
				// State 5 has no case, so the state machine stops here.
				state = 5;
				firstCow.StopCry();
			}
		break;	
		}
	
	}
	
	private void TurnCallback()
	{
		waitingForHUD = false;
	}
	
	/* ReStart();
	   ReStart the state, first call the last cow..., 
	*/
	public void ReStart()
	{
		StartCoroutine("ReStartAll");
	}
	
	private IEnumerator ReStartAll()
	{
		// Two seconds after the herd settles or a jump fails, the turn wraps up through state 3.
		yield return new WaitForSeconds(2);		// wait 2 seconds
		state = 3;
	}
	
	/* StartMusic();
	   After 2 seconds play the music intro, and schedule the music loop.
	*/
	private void StartMusic()
	{
		audioManager.Play(MusicClips[0],audioManager.transform,1.0f,1.0f,false,false);
		// The loop is scheduled 0.2 s before the intro ends, so the music has no gap.
		Invoke("StartMusicLoop",(MusicClips[0].length-.2f));
	}
	
	/* StartMusicLoop();
	   Play and Loop the music.
	*/
	private void StartMusicLoop()
	{
		audioManager.PlayAndLoopMusic(MusicClips[1],Camera.mainCamera.transform);
	}
	
	private void FillScores()
	{
		int[] unordered = new int[4];

		int z;
		for(z=0;z<player.Length;z++)
		{
			VacasPlayer vPlayer = player[z].GetComponent(typeof(VacasPlayer)) as VacasPlayer;
			// Scores are stored by playerNumber, not array order, so unordered and scoreData are
			// indexed by player slot.
			unordered[vPlayer.playerNumber] = vPlayer.score;
		}
		for(byte i=0;i<scoreData.Length;i++)
		{
			scoreData[i] = unordered[i].ToString();
		}
		System.Collections.ArrayList ordered = new System.Collections.ArrayList(unordered.Length);
		for(byte i=0;i<unordered.Length;i++)
		{
			// Each score becomes score.slot, e.g. score 7 in slot 2 gives 7.3, so the slot can be
			// read back from the fraction after sorting.
			ordered.Add(
					float.Parse(
					unordered[i].ToString() + "."+(i+1)));
		}
		ordered.Sort();
			
		int temp = -1;
		int orderPos = 0;

		// Walks from highest to lowest: scores 7,12,7,3 sort to 3.4,7.1,7.3,12.2 and give places
		// 2,1,2,3, so equal scores share a place and the next distinct score takes the next
		// number.
		for(byte i=0;i<playerPlaces.Length;i++)
		{

			string theValue=ordered[unordered.Length-1-i].ToString();
			// Reads the single digit after the point as the slot; one digit is enough since slots
			// run 1 to 4.
			int index = Int32.Parse(theValue.Substring(theValue.IndexOf('.')+1,1))-1;
			int ordValue = Int32.Parse(theValue.Substring(0,theValue.IndexOf('.')));
			

			if(ordValue!=temp)
			{
				orderPos ++;
				temp = ordValue;
			}

			playerPlaces[index] = (byte)orderPos;
		}

	}
	
	private void FillRanking()
	{
		// Tournament mode also gets zero-based places through UpdateScores; otherwise only the
		// menu gets the scores and one-based places.
		if(menuManager.GetGameMode())
		{
			tournamentManager.SetResult(scoreData);
			byte[] places = new byte[4];
			for(byte i=0;i<4;i++)
			{
				tournamentManager.UpdatePlayerPosition(playerPlaces[i],i);
				places[i] = (byte)(playerPlaces[i]-1);

			}
			tournamentManager.UpdateScores(places);
		}
		else
		{
			menuManager.SetResult(scoreData);
			for(byte i=0;i<4;i++)
			{
				menuManager.UpdatePlayerPosition(playerPlaces[i],i);
			}
		}

	}
}
