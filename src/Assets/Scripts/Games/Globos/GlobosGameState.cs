/*
 * Holds the Globos round state and scores and reacts to each state change. Awake publishes itself
 * as the static current instance, which the HUD and the players read and write. Update calls
 * ChangeState whenever globosState differs from globosStateAux, the last state that was handled.
 * ChangeState starts the HUD intro, starts the music and turns players on at the first Playing,
 * and on Finish it stops the water, destroys the music source and calls FinishHUD. Update also
 * sends every score to the HUD each frame and moves the main camera along myPathCam.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using selectedPlayers = System.Collections.Generic.List<selectedPlayer>;

public class GlobosGameState : MonoBehaviour
{
	// PUBLIC MEMBERS //
	
	public static GlobosGameState current;
	
	/// <summary>
	/// Four bytes, one per player, created in Awake; the HUD shows them and EndHUD ranks the
	/// players from them.
	/// </summary>
	public byte[] PlayerScore;
	public GlobosPlayer[] players;
	
	public GlobosGameHud globosGameHud;
	public GlobosState globosState;
	/// <summary>
	/// A mismatch with globosState makes the next Update run ChangeState once for the new state.
	/// </summary>
	public GlobosState globosStateAux;

	public bool[] IsNPC = new bool[4];
	
	private CommonRemoteControl remoteControl;
	private GameStateMaster gameStateMaster;
	
	public AudioClip mainMusic;
	AudioSource loopMainMusic;
	private bool playinLoop;
	
	[HideInInspector()]
	public AudioManager audioManager;
	
	//********** Camera *********//
	public Transform[] myPathCam = new Transform[2];
	private bool isFirstPlaying = true;
	private float a;
	
	// CONSTRUCTOR METHOD //
	
	public GlobosGameState()
	{
	}
	
	// PRIVATE METHODS //
	void Awake ()
	{
		current = this;
		
		PlayerScore = new byte[4];

		globosState = GlobosState.Intro;
		globosStateAux = GlobosState.Intro;
		isFirstPlaying = true;
		
		globosGameHud = GameObject.Find("GameHUD").GetComponent(typeof(GlobosGameHud)) as GlobosGameHud;
		
		audioManager = (AudioManager)GameObject.Find("AudioManager").GetComponent(typeof(AudioManager)) as AudioManager;
	}
	
	IEnumerator Start()
	{
		// Waits one frame before it finds the remote control and runs the first ChangeState for
		// Intro.
		yield return 1;
		
		remoteControl = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		remoteControl.DisableCursors();
		playinLoop = false;
		
		ChangeState();
		
		GameObject tmpGameObject = GameObject.Find("GameStateMaster");
		gameStateMaster = (GameStateMaster)tmpGameObject.GetComponent(typeof(GameStateMaster));
		
		selectedPlayer[] tmpSelectedPlayersArray = gameStateMaster.getSelectedPlayers();
		
		for(int i = 0; i< 4; i++)
		{
			this.IsNPC[i] = tmpSelectedPlayersArray[i].npcPlayer;
			if(IsNPC[i])
				players[i].isHuman = true;
			else
				players[i].isHuman = false;
		}
	}	
	
	void Update ()
	{
			if(globosState != globosStateAux)
			{
				ChangeState();
			}
		
		for(int i= 0; i < PlayerScore.Length;i++)
		{
			globosGameHud.UpdateScore(i,PlayerScore[i]);
		}
		
		//*********** Camera *********//
		if(a < 1)
		{
			// Path position from 0 to 1 that grows each frame; it takes about 154 frames to reach
			// the end.
			a = a + 0.0065f;
			iTween.PutOnPath(Camera.mainCamera.gameObject,myPathCam, a);
		}
	}
	
	private void ChangeState() 
	{
		globosStateAux = globosState;
		
		switch(globosState)
		{			
		case GlobosState.Intro:
			remoteControl.DisableCursors();
			globosGameHud.InitialSecuence();
			break;
		case GlobosState.Playing:
			if(!playinLoop)
			{
				loopMainMusic = audioManager.PlayAndLoopMusic(mainMusic,Camera.main.transform);
				playinLoop = true;
			}
			
			// Players are turned on and given water only the first time Playing is entered.
			if(this.isFirstPlaying == true)
			{
				for(int i=0; i<players.Length; i++)
				{
					players[i].enabled = true;
					players[i].openWater = true;
				}
				
				this.isFirstPlaying = false;
			}
			
			break;
		case GlobosState.Finish:
			
			//Cuando acaban de echarse con las pistolas de globos para cambiar la posición de estas
			for(int i=0; i<4;i++)
				players[i].openWater = false;
			
			Destroy(loopMainMusic);
			globosGameHud.FinishHUD();
			break;
		}
	}
}
