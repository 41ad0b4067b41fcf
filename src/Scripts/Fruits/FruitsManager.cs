using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu ("Scripts/Fruits/FruitsManager")]
public class FruitsManager : MonoBehaviour
{
	// Manager of the mini game
	
	public Transform[] 		point;
	public	bool[]			pointsFree;
	public FruitsFruit[]	fruits;
	public FruitsFruit[]	stack;
	[HideInInspector]
	public	State			state = State.Preload;
	
	[HideInInspector]
	public	float			timeBetweenEachFruit = 0.3f;
	
	// audios for the game
	WiiAudioStream		musicStream;
	
	// packreferences for the gui
	public FruitsGUIManager		guiManager;
	
	// container for the game audios
	private FruitsAudioContainer	audioContainer;
	
	//--
	//bonus/malus pontuation for the fruits
	[HideInInspector]
	public	int		fruitLightValue = 2;
	[HideInInspector]
	public	int		fruitHeavyValue = 1;
	
	[HideInInspector]
	public	int		fruitLightBonusValue = 1;
	[HideInInspector]
	public	int		fruitHeavyBonusValue = 1;
	
	//--
	//physics properties of the fruits
	//drag
	[HideInInspector]
	public	float	fruitLightDragValue = 2;
	[HideInInspector]
	public	float	fruitHeavyDragValue = 4;
	//fall down gravity
	[HideInInspector]
	public	float	fruitHeavyDeceleration = 2.5f;
	[HideInInspector]
	public	float	fruitLightDeceleration = 1.0f;
	
	//--
	[HideInInspector]
	public	float	timeSinceGameStart;
	[HideInInspector]
	public	int		numberOfFruitsInScene;
	[HideInInspector]
	public	int		maxNumberOfFruitsInScene;
	
	/// <summary>
	/// These arrays are sized for four players. The tournament and menu loops in Update always
	/// index all four.
	/// </summary>
	private	int[]	playersPlaces = new int[] { 0, 0, 0, 0 };
	private string[] playersScores = new string[4];
	/// <summary>
	/// Slots not filled by the selected players keep the default of true.
	/// </summary>
	private	bool[]	playersData = new bool[] { true, true, true, true };

	//--
	private	FruitsPlayer[]		players;
	private	HudManager			hudManager;
	private	int					randomNumber;
	private	int					nextPoint;
	
	private CommonRemoteControl	playersCursors;
	
	public Transform chavo;
	public Transform quico;
	public Transform nono;
	public Transform popis;
	
	//hacking tournament manager access
	private TournamentManager	tournamentManager;
	private Menu				menuManager;
	public	GameStateMaster	stateMaster;
	private selectedPlayer[]	masterPlayersData;
	private selectedPlayer[]	currentPlayers;
	
	public	enum	State
	{
		Preload = 100,
		Initialization,
		Running,
		Pause,
		Finish,
		Ending
	}
	
	void	Start ()
	{
		// This function initialize the components of the game
		
		// getting the players of the tournament, npc characters are ignored
		tournamentManager = FindObjectOfType(typeof(TournamentManager)) as TournamentManager;
		
		// hacking the game manager for tournament management
		guiManager = FindObjectOfType(typeof(FruitsGUIManager)) as FruitsGUIManager;
		menuManager = FindObjectOfType(typeof(Menu)) as Menu;
	
		// collecting the players data
		players = FindObjectsOfType(typeof(FruitsPlayer)) as FruitsPlayer[];
	
		// getting the main information about the players and the characters
		// npc players are found in the stateMaster vital to npc removal
		stateMaster = FindObjectOfType(typeof(GameStateMaster)) as GameStateMaster;
		currentPlayers = stateMaster.getSelectedPlayers();
	
		// Players are sorted by playerNumber so that index i matches slot i of the selected player
		// data, both for the character mesh and for the control component.
		Sort(players);
	
		// instance each player character mesh and set it as a child of the character class
		masterPlayersData = stateMaster.getSelectedPlayers();
	
		for (int i = 0; i < masterPlayersData.Length; i++)
		{
			playersData[i] = masterPlayersData[i].npcPlayer;
			
			Transform playerCharacter = null;
			
			switch(currentPlayers[i].characterNumber)
			{
				// initial pos is players[i].position but the character rotation remains the same
			
				case (Characters.Chavo):
					playerCharacter = (Transform)Instantiate(chavo, players[i].playerPointPosition.position, chavo.rotation);
					playerCharacter.parent = players[i].transform;
					break;
				case (Characters.Quico):
					playerCharacter = (Transform)Instantiate(quico, players[i].playerPointPosition.position, quico.rotation);
					playerCharacter.parent = players[i].transform;
					break;
				case (Characters.Nhonho):
					playerCharacter = (Transform)Instantiate(nono, players[i].playerPointPosition.position, nono.rotation);
					playerCharacter.parent = players[i].transform;
					break;
				case (Characters.Popis):
					playerCharacter = (Transform)Instantiate(popis, players[i].playerPointPosition.position, popis.rotation);
					playerCharacter.parent = players[i].transform;
					break;
			}
		}
	
		for (int i = 0; i < players.Length; i++)
		{	
			if(playersData[i])
				players[i].gameObject.AddComponent(typeof(FruitsHumanPlayer));
			else
				players[i].gameObject.AddComponent(typeof(FruitsCPUPlayer));		
		}
		
		// assigning a reference to the component audio container
		audioContainer = FindObjectOfType(typeof(FruitsAudioContainer)) as FruitsAudioContainer;
				
		// disable the cursor for all the players
		playersCursors = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		playersCursors.DisableCursors();

		// fill the free points used for the fruit randomness
		pointsFree = new bool[point.Length];
		for (int i = 0; i < point.Length; i++)
			pointsFree[i] = true;

		// initialize the max number of fruits in the scene
		maxNumberOfFruitsInScene = 6;
		
		hudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
		state = FruitsManager.State.Preload;
		
		// StartGame is invoked by name, so renaming the method breaks the delay. LaunchRanking is
		// called the same way below.
		Invoke("StartGame", 0.5f);
		
	} // FruitsManager.Start ()
	
	public	void	StartGame ()
	{
		state = FruitsManager.State.Initialization;
		hudManager.Ready();
	}
	
	void	Update ()
	{
		// This function update the mechanics of the mini game
		
		switch (state)
		{
			case State.Initialization:
			
				if (hudManager.GetState() == HUDState.Idle)
				{
					// this function plays the game and the music
					state = State.Running;
					timeSinceGameStart = Time.time;
				
					// run the music
					audioContainer.PlayMusic();
				
					// enable the gui
					guiManager.enableGUI = true;
					
					//start counting for the games
					StartCoroutine(MakeFruitCoroutine());
				}
			
				break;
			case State.Running:
				break;
			case State.Pause:
				break;
			case State.Finish:
				
				if (hudManager.GetState() == HUDState.Idle)
				{		
					// Changing to Ending first means this block runs only once, even though Update
					// keeps being called.
					state = State.Ending;
				
					// set the places of the players
					SortPlaces();
					
					for (int numPlayers = 0; numPlayers < players.Length; numPlayers++)
						playersPlaces[numPlayers] = players[numPlayers].playerPosition;
				
					for (int numPlayers = 0; numPlayers < players.Length; numPlayers++)
						playersScores[numPlayers] = "" + players[numPlayers].score;
				
					// send the information about the score to the manager
					if (menuManager.GetGameMode())
					{
						tournamentManager.SetResult(playersScores);
						
						byte[]	positions = new byte[4];
						
						// update the positions and scores
						for (byte numPlayers = 0; numPlayers < 4; numPlayers++)
						{
							tournamentManager.UpdatePlayerPosition((byte)playersPlaces[numPlayers], numPlayers);
							// Places start at 1, while the positions passed to UpdateScores start
							// at 0.
							positions[numPlayers] = (byte)(playersPlaces[numPlayers] - 1);
						}
					
						tournamentManager.UpdateScores(positions);
					}
					else
					{
						menuManager.SetResult(playersScores);
						
						for (byte numPlayers = 0; numPlayers < 4; numPlayers++)
						{
							// update positions only
							menuManager.UpdatePlayerPosition((byte)playersPlaces[numPlayers], numPlayers);
						}
					}
				
					//Invoke the ranking...
					Invoke("LaunchRanking", 1);
				}
			
				break;
		}
	} // FruitsManager.Update ()
	
	void	LaunchRanking ()
	{
		hudManager.End();
	}
	
	IEnumerator	MakeFruitCoroutine ()
	{
		// The loop condition is checked only between spawns, so one more wait may finish after the
		// state changes.
		while (state != State.Finish)
		{
			// creates an interval for each fruit
			yield return new WaitForSeconds(Random.Range(0, timeBetweenEachFruit));

			// This loop can run for a long time when every point is locked, retrying each
			// millisecond until an UnlockPosition coroutine frees one.
			if (numberOfFruitsInScene < maxNumberOfFruitsInScene)
			{
				// check the next point of generation
				// for avoiding the same generation of fruits
				do
				{
					// avoid look always in the same point
					yield return new WaitForSeconds(0.001f);
					nextPoint = Random.Range(0, point.Length);
				}
				while (pointsFree[nextPoint] == false);
				// lock the point
				pointsFree[nextPoint] = false;
				
				// This keeps drawing fruits until it finds one in the stack that is not already in
				// play.
				do
				{
					// avoid look always in the same place
					yield return new WaitForSeconds(0.001f);
					// generate randomized fruits
					// avoiding one play while the other in position
					randomNumber = Random.Range(0, stack.Length);
				}
				while (stack[randomNumber].isPlaying == true);

				// generate a fruit if the game is running
				if (state == State.Running)
				{
					// set the position of the fruit
					stack[randomNumber].transform.position = point[nextPoint].position;

					// set the rotation of the fruit
					stack[randomNumber].transform.rotation = Quaternion.identity;

					// apply gravity
					stack[randomNumber].rigidbody.useGravity = true;

					// set the timer limit
					stack[randomNumber].timeSleep = Time.time;

					// save the position of the fruit
					stack[randomNumber].position = nextPoint;
				
					// put the fruit down
					stack[randomNumber].isPlaying = true;

					// a started coroutine is counted down and the position is unlocked
					// this coroutine will take in average 0.5 (value higher than the
					// looping in the start method) seconds
					stack[randomNumber].UnlockPosition();

					// increase the numbers of fruits in scene                    	
					numberOfFruitsInScene++;

					// play the falling sound
					audioContainer.PlayFruitFalling(stack[randomNumber].transform);
				}
			}
		}
	} // FruitsManager.MakeFruitCoroutine ()
	
	public void	ReduceNumberOfFruits ()
	{
		// This function reduce the number of the fruits used for the game
		
		numberOfFruitsInScene--;
	}
	
	
	void	Sort ( FruitsPlayer[] targets )
	{
		// This function sort the vector of the players
		
		FruitsPlayer temp;
		
		for (int i = 0; i < players.Length; i++)
		{
			for (int j = 0; j < players.Length; j++)
			{
				if (targets[i].playerNumber < targets[j].playerNumber)
				{
					temp = targets[i];
					targets[i] = targets[j];
					targets[j] = temp;
				}
			}
		}
	}
	
	void	SortPlaces ( )
	{
		// The p array holds player indices sorted by score, highest first. Equal scores then share
		// a place, and the next lower score takes the next place. For example, scores 10, 7, 7, 3
		// give places 1, 2, 2, 3.
		byte[]	p = new byte[] { 0, 1, 2, 3 };
		int[]	b = new int[] { 1, 1, 1, 1 };
		int		qtdd = 1;
		int		score = 0;
		
		bool	control = true;
		while (control)
		{
			control = false;
			// This compares exactly four players, whatever the length of players is.
			for (byte i = 0; i < 3; i++)
			{
				if (players[p[i]].score < players[p[i+1]].score)
				{
					byte	temp = p[i];
					p[i] = p[i+1];
					p[i+1] = temp;
					control = true;
				}
			}
		}
		
		score = players[p[0]].score;

		for (byte i = 0; i < 4; i++)
		{
			if (players[p[i]].score < score)
			{
				score = players[p[i]].score;
				qtdd++;
			}
			
			b[p[i]] = qtdd;
		}
		
		for (int i = 0; i < players.Length; i++)
			players[i].playerPosition = b[i];
	}
	
	public	void	Finish ()
	{
		// Function to finish the game
		
		// stop the music
		audioContainer.StopMusic();
		
		// fire the hud sign
		hudManager.Finish();
		
		// The state is set last, after the music stops and the HUD is signalled. Update then waits
		// for the HUD to go Idle before ranking.
		state = FruitsManager.State.Finish;
	}
} // class FruitsManager
