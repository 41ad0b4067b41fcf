/*
 * Runs the end-of-round ranking scene for four players. It places each chosen character on a
 * podium slot, ranks players by a weighted medal total, and then handles one player at a time: it
 * slides the player forward, plays the medal HUD intro, converts medals into crowns and trophies,
 * and shows the place. Update steps through the states Intro, Conversion, ReturnToOrigin and End,
 * and coroutines make the transitions; introInAction keeps Update idle while a player's sequence
 * runs. In End, OnGUI draws a pointer cursor and waits for Next or Plus, then either shows the
 * winner art and loads "Executor" or loads the next minigame.
 */
using UnityEngine;
using System.Collections;

//ESTE CODIGO ES PARA EL WII
public class RankingFinalRankManager : MonoBehaviour {
	
	//CHARACTERS
	public Transform[] characterInstances;
	public Transform[] parentContainer;
	public Transform[] playerPositions;
	public Transform platformCenter;
	public Transform centralLight;
	private TournamentManager tournamentManager;
	private CommonRemoteControl remoteControl;
	private RankingState myState;
	public TitleScreenParticles[] emitters;
	private GameStateMaster gameStateMaster;
	private selectedPlayer[] characters;
	
	public GUITexture[] t_Medals;
	public GUITexture[] t_BGs;
	public GUITexture[] t_Places;
	public GUITexture t_Title;
	public GUIText[] t_Score;
	public Animation[] t_Animations;
	public CommonButtonBehavior t_Next;
	
	public Texture[] t_PlacesTextures;
	public Texture[] t_BGTextures;
	
	public Texture2D finalFadeOut;
	//Scale Control
	private float screenW, screenH;
	private Vector3 titleScale;
	/// <summary>
	/// The narrow and wide X positions hold equal values, so DoResizeHUD changes only scales
	/// between layouts.
	/// </summary>
	private float medalXPos = 0.3f, medalXPosWide = 0.3f;
	private float BGsXPos = 0.35f;
	private float scoreXPos = 0.4f, scoreXPosWide = 0.4f;
	private float[] placeXPos = {0.2f, 0.4f, 0.6f, 0.8f}, placeXPosWide = {0.2f, 0.4f, 0.6f, 0.8f};
	/// <summary>
	/// Components 0 and 1 are the place X scale for 4:3 and wide layouts (0.12 times 0.75 and
	/// 0.5625); component 2 is the Y scale.
	/// </summary>
	private Vector3 placeScale = new Vector3(0.09f, 0.0675f, 0.12f);
	/// <summary>
	/// Indexed per medal row 0..2; DoResizeHUD multiplies each component by the aspect offset for
	/// X, e.g. 0.12 * 0.75 = 0.09 on 4:3.
	/// </summary>
	private Vector3 medalYScale = new Vector3(0.12f, 0.12f, 0.12f), BGsYScale = new Vector3(0.12f, 0.12f, 0.12f), BGsYFactor = new Vector3(0.24f, 0.24f, 0.24f);

	/// <summary>
	/// One target per player slot; DoMoveToPoint eases the current slot toward it and DoMoveWinner
	/// uses it for the winner's last move.
	/// </summary>
	public Transform[] playerDestinations;
	
	private HudManager hudManager;
	
	private FaceChanger faceChanger;
	
	private bool introInAction;
	private bool placesReady;
	private bool isFinalRanking;
	
	
	/// <summary>
	/// Rows are player slots 0..3; columns are 0 trophies (gold), 1 crowns (silver) and 2 medals
	/// (bronze), as HUDIntro and DoMedalsConvertion read them.
	/// </summary>
	private byte[,] finalScores;
	/// <summary>
	/// Start assigns it the same array as finalScores, so conversion results written here also
	/// change finalScores.
	/// </summary>
	private byte[,] newScores;
	/// <summary>
	/// One-based place per player slot, set by DoAssignPlaces; tied totals share a place.
	/// </summary>
	private byte[] playerPlaces = new byte[4];
	/// <summary>
	/// Player slots, reordered by DoAssignPlaces from highest to lowest total.
	/// </summary>
	private int[] tempPlayerNumbers = {0, 1, 2, 3};
	
	public string[] textToBeDisplayed;
	
	public byte[] nativePositions;
	public byte[] indexPositions;
	
	public Texture t_Cursor;
	private float cursorSize = 0.08f;
	private Vector3 pos;
	private Vector2 texturePos;

	#region Conversion Variables
	private float convertionTime = 0.1f;
	#endregion
	
	//Selection Variables
	private float minDistanceToCenter;
	/// <summary>
	/// Slot whose intro is running, 0..3; reaching 4 ends the intros.
	/// </summary>
	private short curPlayer;
	private bool moving;
	private float speed;
	private bool killCursor;
	
	private AudioManager sndManager;
	public AudioClip sndFireworks;
	
	public GameObject fadeIn;

	//FinalWinner
	public Texture[] winnerTextures;
	public GUITexture winnerGUITexture;
	public float winnerDelay;
	
	#region Voices
	public AudioClip[] sndVoicesHappy;
	public AudioClip[] sndVoicesSad;
	#endregion
	
	public AudioClip[] musicSnd;
	
	private AudioSource fadeOfMusic;
	
	
	
	#region Options
	private GameOptions gameOptions;
	#endregion
	
	private MessageContainer messageContainer;
	
	void Awake() {
		tournamentManager = (TournamentManager)FindObjectOfType(typeof(TournamentManager));
		remoteControl = (CommonRemoteControl)FindObjectOfType(typeof(CommonRemoteControl));
		gameStateMaster = (GameStateMaster)FindObjectOfType(typeof(GameStateMaster));
		hudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
		
		// characters[i] is the selection for slot i; its characterNumber picks the model from
		// characterInstances.
		characters = gameStateMaster.getSelectedPlayers();	
			
		faceChanger = (FaceChanger)FindObjectOfType(typeof(FaceChanger));
		sndManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
		
		messageContainer = (MessageContainer)FindObjectOfType(typeof(MessageContainer));
		#region Options
		gameOptions = (GameOptions)FindObjectOfType(typeof(GameOptions));
		#endregion
		
		for(byte i=0; i<4; i++)
		{
			byte t = (byte)characters[i].characterNumber;
			// Reparenting and then zeroing the local position and rotation snaps the model onto
			// its container.
			characterInstances[t].parent = parentContainer[i];
			characterInstances[t].localPosition = Vector3.zero;
			characterInstances[t].localRotation = Quaternion.identity;
		}
		
		// The pointer is enabled only outside the editor, and DoGoToTitleScreen disables it under
		// the same test.
		if(!Application.isEditor)
			WiiInput.EnableDPD(0);
		
	}

	// Use this for initialization
	void Start () 
	{
		for(byte i=0; i<4; i++)
		{
			// indexPositions chooses which container, and so which character, stands on podium
			// slot i.
			parentContainer[indexPositions[i]].parent = playerPositions[i];
			parentContainer[indexPositions[i]].localPosition = Vector3.zero;
			parentContainer[indexPositions[i]].localRotation = Quaternion.identity;
		}
		
		finalScores = tournamentManager.RetrieveScores();
		// Arrays are reference types, so this aliases rather than copies.
		newScores = finalScores;		
	
		remoteControl.DisableCursors();

		t_Animations[0]["EndLoop"].wrapMode = WrapMode.Loop;
		
		DoResizeHUD();		
		
		#region MouseSensitivity
		Vector2 foo = new Vector2(1f,1f);
		WiiInput.SetMouseSensitivity(foo);
		WiiInput.SetMouseButtonMapping(0, WiiButton.A);
		#endregion
		
		// Casting 0..3 to ChavoCharacters sets all four faces to Sonrisa, whoever was picked.
		for(short i=0; i<4; i++)
		{
			faceChanger.ChangeExpressionTo( (ChavoCharacters)i, Expressions.Sonrisa );
		}
		
		
		// Places are ranked from unconverted counts, and conversion keeps the 4/2/1 weighted total
		// unchanged. Setting placesReady here lets the first Update start the intros.
		DoAssignPlaces();
	}
	
	// Each player in turn steps to its place while its medals are counted and converted and its place is shown; then the winner rises
	void Update()
	{
		// Pointer position scaled to 0..1 on each axis; OnGUI draws the cursor from it.
		pos = new Vector3(Input.mousePosition.x / Screen.width, Input.mousePosition.y / Screen.height, 0);
		if(!placesReady || introInAction)
			return;
		
		// Both coroutines start together. HUDIntro sets Conversion at once, and DoMedalsConvertion
		// later sets ReturnToOrigin and clears introInAction, which re-enables this method.
		if(myState == RankingState.Intro)
		{
			introInAction = true;
			StartCoroutine(DoMoveToPoint(playerPositions[curPlayer]));
			StartCoroutine(HUDIntro(curPlayer));
		}
		else if(myState == RankingState.ReturnToOrigin)
		{
			// Places are one-based, so place 1 shows t_PlacesTextures[0].
			t_Places[curPlayer].texture = t_PlacesTextures[playerPlaces[curPlayer] - 1];
			t_Places[curPlayer].enabled = true;
			if(++curPlayer < 4)
				myState = RankingState.Intro;
			else
			{
				myState = RankingState.End;
				PlayLoop();
				StartCoroutine(DoMoveWinner(playerDestinations));
			}
		}
	}
	
	void OnGUI()
	{
		// Compares against the size DoResizeHUD stored, so the layout is redone only after a
		// resolution change.
		if(screenW != Screen.width || screenH != Screen.height)
			DoResizeHUD();
		
		if(myState == RankingState.End)
		{			
			WiiRemote ws = WiiInput.GetControllerState(0);
			
			if(ws.deviceType == WiiDeviceType.None || messageContainer.curMessage == ChavoMessageType.WiimoteNonConnected || messageContainer.auxMessage == ChavoMessageType.BlockInput)
				return;
			
			// && binds tighter than ||, so t_Next.down alone triggers, while Plus triggers only
			// when the Next button is visible.
			if(t_Next.down || ws.GetButtonDown(WiiButton.Plus) && t_Next.guiTexture.enabled)
			{
				t_Next.down = false;
				t_Next.enabled = false;
				t_Next.guiTexture.enabled = false;
				t_Title.enabled = false;
				killCursor = true;
				for(short i=0; i<4; i++)
				{
					faceChanger.ChangeExpressionTo( (ChavoCharacters)i, Expressions.Sonrisa );
				}
				
				if(isFinalRanking)
					StartCoroutine(DoShow2DWinners());
				else					
					StartCoroutine(DoGoToTitleScreen());
			}
			
			
			// The cursor is a square sized from the screen height, e.g. 0.08 * 480 = 38.4 pixels.
			float foo2 = cursorSize * Screen.height;
			float foo1 = cursorSize * Screen.height;
			
			// A reading of exactly (0,0) keeps the last cursor position.
			if(pos.x != 0 || pos.y != 0)
			{
				texturePos.x = pos.x;
				texturePos.y = pos.y;
			}
			
			float x = ((texturePos.x * Screen.width) - (foo1 * 0.5f));
			// GUI rectangles start at the top left and mousePosition at the bottom left, so Y is
			// flipped; both axes shift by half the size to centre the texture. At 640x480 with pos
			// (0.5, 0.5): x = 320 - 19.2 = 300.8, y = 480 - 240 - 19.2 = 220.8.
			float y = Screen.height - (texturePos.y * Screen.height) - foo2 * 0.5f ;
			

			
			
			// The cursor is hidden after Next is used and while time is paused.
			if(!killCursor && Time.timeScale != 0)
			{
				Rect rect = new Rect(x, y, foo1, foo2);// take care of account the 0.5 of the size of the texture
				GUI.DrawTexture(rect, t_Cursor);	
			}
		}
		
	}
	
	
	void PlayLoop() {
		// The returned source is kept so DoGoToTitleScreen can fade it out.
		fadeOfMusic = sndManager.PlayAndLoopMusic(musicSnd[1], Camera.main.transform);
		fadeOfMusic.volume = 0.8f * sndManager.masterMusicVolume;
	}
	
	IEnumerator DoShow2DWinners()
	{
		float offset = 1f;
		// Vertical scale is 0.75 on 4:3 output and 1 otherwise.
		if(WiiConsoleSettings.aspectRatio == WiiConsoleSettings.AspectRatio.AR_4_3)
			offset = .75f;
		winnerGUITexture.transform.localScale = new Vector3(1f, offset, 1f);
		
		if(fadeIn)
			fadeIn.active = true;
		
		// Only the first first-place slot in order gets the winner art before the loop breaks;
		// other tied winners get no picture.
		for(short i=0; i<4; i++)
		{
			if(playerPlaces[i] == 1)
			{
				winnerGUITexture.texture = winnerTextures[(short)characters[i].characterNumber];
		
				yield return new WaitForSeconds(winnerDelay);
				
				break;
			}
		}
		
		StartCoroutine(DoGoToTitleScreen());
		
	}
	
	IEnumerator DoGoToTitleScreen() {
		yield return new WaitForSeconds(1.5f);
		RankingLanguageManager rankLanMngr = (RankingLanguageManager)FindObjectOfType(typeof(RankingLanguageManager));
		rankLanMngr.KillBundle();
		
		DestroyScene();
		
		if(!Application.isEditor)
			WiiInput.DisableDPD(0);
		
		// The final ranking fades music and screen, resets the PlayerPrefs flags, waits for the
		// HUD to reach Idle and loads "Executor". Otherwise the places are hidden and "GenericINS"
		// loads additively with "JalaLaCuerda" as the level to load.
		if(isFinalRanking)
		{
			yield return new WaitForSeconds(4f);
			sndManager.FadeOut(fadeOfMusic, 1.5f , true);
			iTween.CameraFadeAdd( finalFadeOut, 1 );
			iTween.CameraFadeTo( 2.5f, 1.5f); 
			
			yield return new WaitForSeconds(3f);
			
			// GUITexture positions are in viewport units, so Y = 10 puts the art far above the
			// screen before the fade back.
			winnerGUITexture.transform.position = Vector3.up * 10f;
			iTween.CameraFadeTo( 0f, 0.5f);
			
			PlayerPrefs.SetInt("InitialScene", 1);
			
			PlayerPrefs.SetInt("ControlFlag", 0);
			
			PlayerPrefs.SetInt("CharacterSelection", 0);
			
			
			hudManager.Finish();
			// Polls once per frame, so the level load waits until Finish has brought the HUD to
			// Idle.
			while(hudManager.GetState() != HUDState.Idle)
			{
				yield return new WaitForSeconds(0f);
			}
			
			gameStateMaster.iWillBeLoadingALevel();
			Application.LoadLevel("Executor");
		}
		else
		{
			for(short i=0; i<4; i++)
			{
				t_Places[i].enabled = false;
			}
			fadeIn.active = true;
			yield return new WaitForSeconds(1.5f);
			gameStateMaster.levelToBeLoaded = "JalaLaCuerda";
			gameStateMaster.iWillBeLoadingALevel();
			Application.LoadLevelAdditive("GenericINS");
		}
	}
	
	void DestroyScene() {
		Application.UnloadLevelAssets(Application.loadedLevelName,false);
	}
	
	//Scale Control
	
	void DoResizeHUD()
	{
		screenH = Screen.height;
		screenW = Screen.width;
		
		
		
		
		float offset = 0.75f ;
		
		// A height/width ratio above 0.7 counts as 4:3 (480/640 = 0.75) and uses X offset 0.75.
		// Wider screens such as 16:9 use 0.5625, narrowing X scales so the graphics keep their
		// shape.
		if((screenH / screenW) > 0.7f)
		{
			// Medals, backgrounds and scores have three rows (gold, silver, bronze); places have
			// four.
			for(short i=0; i<3; i++)
			{
				t_Medals[i].transform.localPosition = new Vector3(medalXPos, t_Medals[i].transform.localPosition.y, t_Medals[i].transform.localPosition.z);
				t_Medals[i].transform.localScale = new Vector3(medalYScale[i] * offset, medalYScale[i], 1f);
				
				t_BGs[i].transform.localPosition = new Vector3(BGsXPos, t_BGs[i].transform.localPosition.y, t_BGs[i].transform.localPosition.z);
				t_BGs[i].transform.localScale = new Vector3(BGsYFactor[i] * offset, BGsYScale[i],1f);
				
				t_Score[i].transform.localPosition = new Vector3(scoreXPos, t_Score[i].transform.localPosition.y, t_Score[i].transform.localPosition.z);
				
			}
			
			for(short i=0; i<4; i++)
			{
				t_Places[i].transform.localPosition = new Vector3(placeXPos[i], t_Places[i].transform.localPosition.y, t_Places[i].transform.localPosition.z);
				t_Places[i].transform.localScale = new Vector3(placeScale[0], placeScale[2], t_Places[i].transform.localScale.z);
			}
		}
		else
		{
			offset = 0.5625f;
			for(short i=0; i<3; i++)
			{
				t_Medals[i].transform.localPosition = new Vector3(medalXPosWide, t_Medals[i].transform.localPosition.y, t_Medals[i].transform.localPosition.z);
				t_Medals[i].transform.localScale = new Vector3(medalYScale[i] * offset, medalYScale[i], 1f);
				
				t_BGs[i].transform.localPosition = new Vector3(BGsXPos, t_BGs[i].transform.localPosition.y, t_BGs[i].transform.localPosition.z);
				t_BGs[i].transform.localScale = new Vector3(BGsYFactor[i] * offset, BGsYScale[i],1f);
				
				t_Score[i].transform.localPosition = new Vector3(scoreXPosWide, t_Score[i].transform.localPosition.y, t_Score[i].transform.localPosition.z);
			}
			
			for(short i=0; i<4; i++)
			{
				t_Places[i].transform.localPosition = new Vector3(placeXPosWide[i], t_Places[i].transform.localPosition.y, t_Places[i].transform.localPosition.z);
				t_Places[i].transform.localScale = new Vector3(placeScale[1], placeScale[2], t_Places[i].transform.localScale.z);
			}
		}
	}
	
	
	IEnumerator HUDIntro(short playerNumber)
	{
		myState = RankingState.Conversion;
		
		// Animation i matches score column i: gold trophies, silver crowns, bronze medals.
		string[] animations = new string[3]{"IntroGold", "IntroSilver", "IntroBronze"};
		for(int i=0; i<animations.Length; i++)
		{
			t_Animations[0].Play(animations[i]);
			// WaitForSeconds(0) resumes on a later frame, so playback is polled once per frame.
			while(t_Animations[0].isPlaying)
			{
				yield return new WaitForSeconds(0f);
			}
			t_Score[i].text = finalScores[playerNumber,i].ToString();
		}
		
		StartCoroutine(DoMedalsConvertion(playerNumber));
	}
	
	/// <summary>
	/// Converts in steps of 0.1 s, first two medals into one crown and then two crowns into one
	/// trophy, leaving at most one medal and one crown. For example, 1 trophy, 3 crowns and 5
	/// medals give 1/5/1 after the first loop and 3/1/1 after the second, and the weighted total
	/// stays 15.
	/// </summary>
	IEnumerator DoMedalsConvertion(short playerNumber)
	{
		yield return new WaitForSeconds(convertionTime * 5);
		
		int medals = finalScores[playerNumber, 2];
		int crowns = finalScores[playerNumber, 1];
		int trophies = finalScores[playerNumber, 0];

		while(medals > 1)
		{
			medals-=2;
			crowns++;
			
			t_Score[1].text = crowns.ToString();
			t_Score[2].text = medals.ToString();
			
			yield return new WaitForSeconds(convertionTime);
		}
		
		
		yield return new WaitForSeconds(convertionTime * 5);
		
		while(crowns > 1)
		{
			crowns-=2;
			trophies++;
		
			t_Score[1].text = crowns.ToString();
			t_Score[0].text = trophies.ToString();
			
			yield return new WaitForSeconds(convertionTime);
		}
		
		// Written through newScores, which is the same array as finalScores.
		newScores[playerNumber, 2] = (byte)medals;
		newScores[playerNumber, 1] = (byte)crowns;
		newScores[playerNumber, 0] = (byte)trophies;
		
		
		
		yield return new WaitForSeconds(convertionTime * 5);
		
		// Lets Update show this player's place and move on to the next slot.
		myState = RankingState.ReturnToOrigin;
		
		introInAction = false;
		
	}
	
	/// <summary>
	/// Moves, scales and rotates origin over about one second with blend 1 - 2^(-10t), which is
	/// about 0.97 at t = 0.5. The loop exits once t reaches 1, so the last blend is just under 1
	/// and no final snap is made.
	/// </summary>
	IEnumerator DoMoveToPoint(Transform origin)
	{
		float totalTime = 1;
		float t = 0;
		float u;
		
		Vector3 startPos = origin.position;
		Vector3 startScale = origin.localScale;
		Vector3 startRot = origin.eulerAngles;
		
		while(t < 1)
		{
			u = Mathf.Pow(2,-10 * t);
			
			// curPlayer is read every frame, not captured when the coroutine starts.
			origin.position = Vector3.Lerp(startPos, playerDestinations[curPlayer].position, 1 - u);
			origin.localScale = Vector3.Lerp(startScale, playerDestinations[curPlayer].localScale, 1 - u);
			origin.eulerAngles = Vector3.Lerp(startRot, playerDestinations[curPlayer].eulerAngles, 1 - u);
			
			yield return new WaitForSeconds(0);
			
			t += Time.deltaTime * totalTime;
		}
	}
	
	IEnumerator DoMoveWinner(Transform[] destinations)
	{
		float speed = 8f;
		// Raises the platform at 8 units per second until Y reaches 4.8; the last step can pass
		// that height by up to one frame's movement.
		while(platformCenter.position.y < 4.8f)
		{
			platformCenter.Translate(Vector3.up * Time.deltaTime * speed);
			
			yield return new WaitForSeconds(0f);
		}
		sndManager.Play(sndFireworks, Camera.main.transform);
		
		for(short i=0; i<4; i++)
		{
			Transform t = playerPositions[i];
			Animation anim = (Animation)t.GetComponentInChildren(typeof(Animation));
			// Every slot with place 1 celebrates, so tied winners all do; the rest play the sad
			// sequence.
			if(playerPlaces[i] == 1)
			{
				sndManager.Play(sndVoicesHappy[(short)characters[i].characterNumber], Camera.main.transform);
				StartCoroutine(DoWinnerAnimation(anim, t, destinations[i].position));
				emitters[i].ParticlesActivation(true);
				faceChanger.ChangeExpressionTo( (ChavoCharacters)characters[i].characterNumber, Expressions.Festejo );
			}
			else
			{
				sndManager.Play(sndVoicesSad[(short)characters[i].characterNumber], Camera.main.transform);
				StartCoroutine(DoLoseAnimation(anim));
				faceChanger.ChangeExpressionTo( (ChavoCharacters)characters[i].characterNumber, Expressions.Trizteza );
			}
		}
		// Next appears one second after the reactions start.
		yield return new WaitForSeconds(1f);
		t_Next.enabled = true;
		t_Next.guiTexture.enabled = true;
		
	}
	
	IEnumerator DoLoseAnimation(Animation playerAnim)
	{
		playerAnim.Play("SadStart");
		
		// Polls every 0.01 s until the start clip ends, then cross-fades into the loop.
		while(playerAnim.IsPlaying("SadStart"))
		{
			yield return new WaitForSeconds(0.01f);
		}
		
		playerAnim.CrossFade("SadLoop");
		
	}
	
	IEnumerator DoWinnerAnimation(Animation playerAnim, Transform origin, Vector3 destination)
	{
		playerAnim.Play("MomentInPoseStart");
		while(playerAnim.IsPlaying("MomentInPoseStart"))
		{
			yield return new WaitForSeconds(0.01f);
		}
		playerAnim.Play("MomentInPoseLoop");
		
		// Uses the same ease as DoMoveToPoint, but t advances 1.8 per second, so the move lasts
		// about 0.56 s.
		float speed = 1.8f;
		float t = 0, u;
		Vector3 start = origin.position;
		while(t < 1)
		{
			u = Mathf.Pow(2,-10 * t);
			
			origin.position = Vector3.Lerp(start, destination, 1 - u);
			yield return new WaitForSeconds(0);
			
			t += Time.deltaTime * speed;
		}
	}
	
	void DoAssignPlaces()
	{
		// Weighted total per slot: a trophy counts 4, a crown 2 and a medal 1.
		float[] finalNumbers = new float[4];
		
		for(short i=0; i<4; i++)
		{
			finalNumbers[i]+=(newScores[i,0]*4);
			finalNumbers[i]+=(newScores[i,1]*2);
			finalNumbers[i]+=(newScores[i,2]);
		}
		
		// Bubble sort of slots by total, highest first; equal totals are never swapped, so ties
		// keep slot order.
		bool dirt = true;
		while(dirt)
		{
			dirt = false;
			for(short i=0; i<3; i++)
			{
				if(finalNumbers[tempPlayerNumbers[i]] < finalNumbers[tempPlayerNumbers[i+1]])
				{
					int aux = tempPlayerNumbers[i];
					tempPlayerNumbers[i] = tempPlayerNumbers[i+1];
					tempPlayerNumbers[i+1] = aux;
					dirt = true;
				}
			}
		}
		
		// Dense ranking: the place rises by one at each new total. Totals [10, 7, 10, 3] sort to
		// slots [0, 2, 1, 3] and give places [1, 2, 1, 3]; k counts first-place slots, here 2.
		byte dummy = 1;
		byte k = 0;
		float dummyNumber = finalNumbers[tempPlayerNumbers[0]];
		for(int i=0; i<4; i++)
		{
			if(finalNumbers[tempPlayerNumbers[i]] != dummyNumber)
			{
				dummy++;
				dummyNumber= finalNumbers[tempPlayerNumbers[i]];
			}
			
			playerPlaces[tempPlayerNumbers[i]] = dummy;
			
			if(dummy == 1)k++;
		}
		
		// A tie for first, or a flag already set on the tournament manager, makes this the final
		// ranking; otherwise the flag is set so that the next ranking is final.
		if(k > 1 || tournamentManager.secondFinalRanking)
			isFinalRanking = true;
		else
			tournamentManager.secondFinalRanking = true;
		
		placesReady = true;
		
	}
	
	
}
