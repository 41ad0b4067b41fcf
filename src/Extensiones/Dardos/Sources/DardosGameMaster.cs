using UnityEngine;

[AddComponentMenu("Scripts/Dardos/DardosGameMaster")]

public class DardosGameMaster : MonoBehaviour {

	//editor
	public DardosGameState GameState;
	public HudManager GameHUD;
	public DardosBoard Board;
	public GameObject BoardAnimation2;
	public Transform BoardObject;
	public AudioClip despuesDeUsted;
	public AudioClip[] tatataSounds;
	
	//private
	private byte state;
	private Vector3 originalPos;
	private DardosGameState dardosGS;    

	private void Awake () {
		dardosGS = (DardosGameState)FindObjectOfType(typeof(DardosGameState));
	}

	// Use this for initialization
	private void Start () {
		originalPos = transform.position;
		
		dardosGS.audioManager.Play(despuesDeUsted, this.transform);
	}
	
	// Update is called once per frame
	private void Update () {
		// States: 0 intro, 1 waiting for the intro finish before activating the board, 2 to 4
		// one-shot talks, 5 idle.
		switch (state)
		{
		case 0:		//Playing Intro Animation
			if (!animation.isPlaying)
			{
				Board.animation.Play("Intro"); 
				playAnimation(4);	//Intro Finished
				state++;	//Waiting for HUD to finish
			}
			break;
		case 1:		//Activate Board
			if (!animation.isPlaying)
			{
				GameHUD.Ready();
				Board.Activate(true);
				GameState.SetGameState(1);	//Game Playing
				// Jumps past the talk states, which are entered only through SetState.
				state = 5;    	//Waiting for the game to finish
			}
			
			break;
		case 2:		//Talk - Barril
			// While paused the clip is skipped, but the sound still plays and the state still
			// returns to 5.
			if (Time.timeScale != 0.0f)
				playAnimation(3);
			state = 5;
			dardosGS.audioManager.PlayRandomBox(tatataSounds, transform, 1.0f, 1.0f, false, false);		
			break;
		case 3:		//Talk - Hola
			if (Time.timeScale != 0.0f)
				playAnimation(2);
			state = 5;
			dardosGS.audioManager.PlayRandomBox(tatataSounds, transform, 1.0f, 1.0f, false, false);
			break;
		case 4:		//Talk - Madera
			if (Time.timeScale != 0.0f)
				playAnimation(1);
			state = 5;
			dardosGS.audioManager.PlayRandomBox(tatataSounds, transform, 1.0f, 1.0f, false, false);
			break;
		case 5:
			break;
		}
	}
	
	public void SetState(byte newState)
	{
		// Maps 0 to 2 onto talk states 2 to 4. For example, 1 becomes 3 (Hola).
		state = (byte)(2 + newState);
	}
	
	private void playAnimation(int animClip = 0)
	{
		// A request arriving while a clip plays is dropped, not queued.
		if (animation.isPlaying) return;
		
		transform.position = originalPos;
		
		// An unknown animClip leaves the name empty.
		string clip = "";
		
		switch (animClip)
		{
		case 0:	clip = "Idle"; break;		//Idle
		case 1:	clip = "Hello"; break;		//Madera
		case 2: clip = "Hello2"; break;		//Hola
		case 3: clip = "Hello4"; break;		//Barril
		case 4:	clip = "IntroFinish"; break;	//Intro
		}
		animation.CrossFade(clip);
	}
}
