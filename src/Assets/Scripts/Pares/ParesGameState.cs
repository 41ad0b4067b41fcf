using UnityEngine;
using System.Collections;

/// <summary>
/// Runs the round as Fade, Instruction, Intro, Start, In_Play. Several steps use gameState++, so
/// ParesState must keep that order.
/// </summary>
[AddComponentMenu("Scripts/Pares/ParesGameState")]
public class ParesGameState : MonoBehaviour {
	
	// Textures to load in a random arrabgement
	public Texture2D[] cardFaces;
	
	// Object references to set the textures
	//	Array order MUST respect card loading order hierarchically, and it must include ALL cards
	public GameObject[] facesSide;
	
	/// <summary>
	/// Seconds the cards stay revealed in Intro before the second flip.
	/// </summary>
	public int showTime;

	public GameObject gameDeck;
	
	public HudManager HUDManager;
	
	//	n. of cards pairs
	private byte[] valueMap = {0,0,1,1,2,2,3,3,4,4,5,5};
	
	// Array of numbers to ge the card for each faceSide[i]
	private byte[] cardMap = new byte[12];
	
	//Time lapse counter
	private float timeLapse;
	
	//Current game state
	private ParesState gameState;
	
	//Intro
	public GameObject alphaPlaneSignit;
	
	public GameObject wood;
	
	private Animation animationControl;
	
	private bool playIntro;
	
	private ParesAudioContainer paresAudioContainer;
	
	//audio loop
	private AudioSource loopSource;

	//	common remote
	private CommonRemoteControl commonControl;
	
	//	gui
	public GUITexture instruction1;
	
	//	Wood loop
	private GameObject wood2;
	
	//	fade black quad
	public GameObject fadeWhite;
	
	public GameObject fadePauseBlack;
	
	//	Inevitable medals
	public MedalLauncher medalLauncher;
	public InstantiateFireworks fireworks;
	
	private AssetBundle languageBundle;
	
	//	Options
	private OptionsData optionsData;
	
	private GameOptions gameOptions;
	
	private GameStateMaster gameStateMaster;
	private float waitTime = .1f;
	
	private bool filledHUD;
	
	private CommonHUD commonHUD;
	
	public ParesPlayer paresPlayer;
	
	/// <summary>
	/// One-shot guards for the Fade step, the Instruction setup and the CPU skip.
	/// </summary>
	bool one = true;
	bool two = true;
	bool three = true;
	
	/// <summary>
	/// Added to the language to form the bundle id. Start and KillBundle must compute the same id.
	/// </summary>
	private int idOffset = 138;

	private bool showMedal = true;
	
	/// <summary>
	/// inputReceived accepts the A press only once. outDone stops DoWoodIntro from showing the
	/// instructions once the wood has started to leave.
	/// </summary>
	bool inputReceived;
	bool outDone;
	
	void Awake() {
		
		//	GameStateMaster
		gameStateMaster = (GameStateMaster) FindObjectOfType(typeof(GameStateMaster));
	}
	
	// Use this for initialization
	void Start () {
		//	medal
		showMedal = true;
		
		//	gui
		((GUITexture) instruction1).enabled = false;
		
		//	boolean loop
		playLoop = true;
		
		//	audio manager
		paresAudioContainer = FindObjectOfType(typeof(ParesAudioContainer)) as ParesAudioContainer;
		
		//	common remote
		commonControl = FindObjectOfType(typeof(CommonRemoteControl)) as CommonRemoteControl;
		
		//	options
		gameOptions = (GameOptions) FindObjectOfType(typeof(GameOptions));
		
		//	HUD
		commonHUD = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;		
		// Polls every waitTime (0.1 s) until the HUD has its references. Intro sets up the HUD
		// only after that.
		StartCoroutine(DoWaitForHUDReferences());
		
		//	init options
		optionsData = gameOptions.getOptionsData();
		
		//	get instructions
		languageBundle = WiiDVDFile.LoadAssetBundle("/Bundles/Instructions/Memoria/Memoria" + optionsData.language + ".unity3d", (ushort)((int)optionsData.language + idOffset), ushort.MaxValue, gameStateMaster.bigLanguageBuffer);
		if (languageBundle) {
			instruction1.texture = languageBundle.Load("w1", typeof(Texture)) as Texture;
		}
		((GUITexture) instruction1.guiTexture).enabled = false;
	}
	
	/// <summary>
	/// Each retry starts a fresh coroutine rather than looping.
	/// </summary>
	System.Collections.IEnumerator DoWaitForHUDReferences() {
		yield return new WaitForSeconds(waitTime);
		if(commonHUD.filledReferences) {
			filledHUD = true;
		} else {
			StartCoroutine(DoWaitForHUDReferences());
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		paresPlayer = FindObjectOfType(typeof(ParesPlayer)) as ParesPlayer;
		
		switch (gameState) {
		//	Stay in background until ready
		case ParesState.Fade:
			if (one) {
				//	Next state
				gameState++;
				one = false;
			}
			break;
		//	Show instructions
		case ParesState.Instruction:
			if (playLoop) {
				playLoop = false;
				loopSource = paresAudioContainer.audioManager.PlayAndLoopMusic(paresAudioContainer.mainMusicLoop, Camera.main.transform);
			}
			
			if (two) {
				two = false;
				// valueMap is consumed by the shuffle, so this must run once per scene load, which
				// two ensures. The broadcast turns every card 180 degrees and leaves it FaceDown.
				SuffleCards();
				//	Init face down
				gameDeck.BroadcastMessage("InitialTurn", SendMessageOptions.DontRequireReceiver);
				
				//	Play wood animation
				if (paresPlayer.isHuman) {
					StartCoroutine(DoWoodIntro());
				}
				
			}
			
			if (paresPlayer.isHuman) {
				//	Wait for user to start
				if(commonControl.GetButtonUp( paresPlayer.playerNumber, WiiButton.A) && !inputReceived) {
					
					inputReceived = true;
					outDone = true;				
					
					StartCoroutine(DoWoodOut());
					
					
				}
			} else {
				// A CPU player skips the wood animation and the A press and goes straight to
				// Intro.
				if (!paresPlayer.isHuman && three) {
					gameState = ParesState.Intro;
					three = false;
				}
			}
			
			
			break;
		//	All ready, let's go			
		case ParesState.Intro:
			
			//	HUD
			if (filledHUD) {
				commonHUD.DoShowAll(true);
				
				//	Disable clock and score
				commonHUD.DoShowClock(false);
				commonHUD.DoShowScore(false);

				//	Disable sleeping players
				for (int i = 0; i < 4; i++) {
					// Only the playing seat keeps its pointer; other seats show as sleeping.
					// WiiInput is called only outside the editor.
					if(paresPlayer.playerNumber != i) {
						commonHUD.DoSleepPlayer(i, true);
						if(!Application.isEditor) {
							WiiInput.DisableDPD((uint)i);
						}
					}else{
						if(!Application.isEditor) {
							WiiInput.EnableDPD((uint)i);
						}
					}
				}
			}
				
			//	Reveal cards for 'n' seconds	
			timeLapse += Time.deltaTime;
			// Float time is compared with integer seconds, so showTime 3 fires on the first frame
			// past 3 s.
			if (timeLapse > showTime) {
				gameDeck.BroadcastMessage("InitialTurn", SendMessageOptions.DontRequireReceiver);
				timeLapse = 0;
				
				//	Next state
				gameState++; 
				
				//	Tell HUD we're ready
				HUDManager.Ready();
			}
			
			break; 
			
		case ParesState.Start: 
			//	Wait for actual start time
			timeLapse += Time.deltaTime;
			// 1.5 times turnTime lets the second flip, which lasts turnTime, finish first;
			// turnTime 1 gives 1.5 s. The HUD must also be Idle.
			if(timeLapse >= (paresPlayer.turnTime * 1.5f) && HUDManager.GetState() == HUDState.Idle){
				paresPlayer.isActive = true;
				
				timeLapse = 0;
				
				//	Allow cursor to set events
				paresPlayer.killCursor = false;
				
				//	Next state
				gameState++; 
				
			}

			break;
		// No exit from here; the round ends through ToAddMedal.
		case ParesState.In_Play:
			//	stay here until we finish
			break;
		}
		
	}
	
	private bool playLoop;
	
	/// <summary>
	/// hits of 2 give bronze, 3 to 5 silver and 6 gold. Anything else, or any call after a medal
	/// was shown, plays the fail sound.
	/// </summary>
	public void ToAddMedal (byte hits) {
		
		paresPlayer.killCursor = true;
		paresPlayer.canUse = false;
		
		if(!Application.isEditor) {
			WiiInput.DisableDPD((uint)paresPlayer.playerNumber);
		}
	
		// Destroying the looping AudioSource stops the music.
		Destroy(loopSource);
		
		if (hits > 1 && hits <= 2 && showMedal) {
			paresAudioContainer.audioManager.Play(paresAudioContainer.chido, Camera.main.transform);
			paresAudioContainer.audioManager.Play(paresAudioContainer.fireWorks, Camera.main.transform);
			medalLauncher.showMedal(MedalType.Bronze, medalLauncher.gameObject.transform.position, new Vector3(0f, 0.45f, 0f));
			fireworks.enabled = true;
			showMedal = false;
			// Invoke finds FinishGame by name, so the method must keep that name.
			Invoke("FinishGame", 3.5f);
		} else if (hits > 2 && hits <= 5 && showMedal) {
			medalLauncher.showMedal(MedalType.Silver, medalLauncher.gameObject.transform.position, new Vector3(0f, 0.45f, 0f));
			paresAudioContainer.audioManager.Play(paresAudioContainer.chido, Camera.main.transform);
			fireworks.enabled = true;
			showMedal = false;
			Invoke("FinishGame", 3.5f);
		} else if (hits == 6 && showMedal) {
			paresAudioContainer.audioManager.Play(paresAudioContainer.chido, Camera.main.transform);
			medalLauncher.showMedal(MedalType.Gold, medalLauncher.gameObject.transform.position, new Vector3(0f, 0.45f, 0f));
			fireworks.enabled = true;
			showMedal = false;
			Invoke("FinishGame", 3.5f);
		} else {
			paresAudioContainer.audioManager.Play(paresAudioContainer.gacho, Camera.main.transform);
			Invoke("FinishGame", 1.5f);
		}
	}
	
	public void FinishGame() {

		commonHUD.DoShowAll(false);

		HUDManager.Finish();
		StartCoroutine(AddMedals());
	}
	
	public ParesState GetState() {
		return gameState;		
	}
	
	
	
	/// <summary>
	/// Waits 2.5 s, fades, then waits 2 s more, so the level changes 4.5 s after FinishGame.
	/// </summary>
	System.Collections.IEnumerator AddMedals() {
		yield return new WaitForSeconds(2.5f);
		
		if (fadeWhite) {
			fadeWhite.active = true;
		}
			
		yield return new WaitForSeconds(2.0f);
		
		DestroyScene();
		gameStateMaster.iWillBeLoadingALevel();
		Application.LoadLevel("Tournament");
		
	}
	
	
	/// <summary>
	/// The instruction bundle is unloaded before the level assets and before Tournament loads.
	/// </summary>
	private void DestroyScene() {
		KillBundle();
		Application.UnloadLevelAssets(Application.loadedLevelName, false);
	}
	
	public void KillBundle() {
		//	init options
		optionsData = gameOptions.getOptionsData();
		WiiDVDFile.UnloadAssetBundle("/Bundles/Instructions/Memoria/Memoria" + optionsData.language + ".unity3d", (ushort)((int)optionsData.language + idOffset));
	}
	
	//	Display wood stuff
	IEnumerator DoWoodIntro() {
		//	Load wood stuff
		wood2 = (GameObject) Instantiate(wood, wood.transform.position, wood.transform.rotation);
		
		//	Animate the wood stuff
		animationControl = (Animation) wood2.GetComponentInChildren(typeof(Animation));
		animationControl.Play("Intro");
		while(animationControl.isPlaying) {
			// Checks about once a frame until the animation ends.
			yield return new WaitForSeconds(0);
		}
		
		if(!outDone)
			((GUITexture) instruction1.guiTexture).enabled = true;
		
		yield return 0;
	}
	
	/// <summary>
	/// The only way a human player leaves Instruction: the wood plays Out, is destroyed, and
	/// gameState moves to Intro.
	/// </summary>
	IEnumerator DoWoodOut() {
		((GUITexture) instruction1.guiTexture).enabled = false;
		//	Continue animation while input isn't received
		animationControl.Play("Out");
		while(animationControl.isPlaying) {
			yield return new WaitForSeconds(0);
		}
		//	Destroy wood
		Destroy(wood2);
		//	No more background
		gameState++;
		yield return 0;
	}
	
	/** UTILS */
	private void SuffleCards() {
		//	Start once
		byte i = 1;
		
		// Each step draws from the unused front of valueMap, moves the last unused value into the
		// drawn cell and marks the end 255. Each of the 6 values lands on exactly two cards, so
		// facesSide needs 12 entries and cardFaces at least 6.
		paresPlayer.enabled = true;
		
		//	For all cards, one by one
		while(i <= cardMap.Length) {
			
			//	Random index from available cards
			byte randomCell = (byte)(UnityEngine.Random.RandomRange(0, valueMap.Length-i));

			//	Send ThatOne into current instance
			cardMap[i-1] = valueMap[randomCell] ;
			
			//	Exchange with last, so it wont be chosen again
			valueMap[randomCell] = valueMap[valueMap.Length-i];
			valueMap[valueMap.Length-i] = (byte)255;
			
			//		Assign to the object
			facesSide[i-1].renderer.material.mainTexture = cardFaces[cardMap[i-1]];
			((ParesCard)(facesSide[i-1].transform).GetComponent(typeof(ParesCard))).cardValue = cardMap[i-1];
			
			i++;
		}
	}
}
