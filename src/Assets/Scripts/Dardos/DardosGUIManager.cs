/*
 * Feeds the shared HUD during the darts game. Start links this component into DardosGameState,
 * takes that state's score array and starts a coroutine that polls until CommonHUD reports its
 * references filled. From then on, Update pushes all four scores and the elapsed fraction of the
 * timer to the HUD each frame. It turns the clock alarm on once danger time begins, and turns the
 * alarm and the clock off when the time reaches zero.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Dardos/DardosGUIManager")]
public class DardosGUIManager : MonoBehaviour {	
	
	public Texture[]  numbers = new Texture[10];
	
	public DardosGameState dardosGameState;
	public Texture[] PlayersHUD;
	private GameObject[] players;
	private Rect[] rect;
	public int[] PlayersScores;
	private int[] playersScore;

	private float waitTime = 0.1f;
	
	public 	CommonHUD commonHUD;
	
	private bool filledHUD;
	

	private bool warningTimeDone;
	

	private TimerManager timeManager;

	

	// Use this for initialization
	private void Start () {
		dardosGameState = GameObject.Find("GameState").GetComponent(typeof(DardosGameState)) as DardosGameState;
		dardosGameState.dardosGUI = this;
		timeManager = (TimerManager)GameObject.Find("HUDManager").GetComponent(typeof(TimerManager));

		PlayersScores = new int[4];
		playersScore = dardosGameState.playersScores;
		
		StartCoroutine(DoWaitForHUDReferences());
	}
	
	private IEnumerator DoWaitForHUDReferences()
	{
		commonHUD = GameObject.Find("CommonHUD").GetComponent(typeof(CommonHUD)) as CommonHUD;
		if(commonHUD.filledReferences == true)
		{
			commonHUD.DoShowClock(true);
			commonHUD.DoShowPlayer(true);
			commonHUD.DoShowGlows(true,false);
			filledHUD = true;
		}
		else
		{
			yield return new WaitForSeconds(waitTime);
			// Retries every waitTime (0.1 s) by starting a fresh coroutine until the HUD is ready;
			// filledHUD stays false meanwhile, so Update does nothing.
			StartCoroutine(DoWaitForHUDReferences());
		}
		yield return 0;
	}
	// Update is called once per frame
	private void Update () {
		if(filledHUD)
		{
			for(int i = 0; i < 4; i++)
			{
				commonHUD.DoUpdateScore(i,playersScore[i]);
			}
		
			// Elapsed fraction of the round: with Limit 60 and 45 s remaining, (60-45)/60 = 0.25.
			commonHUD.clockPercent = (timeManager.Limit-timeManager.getRemainingTime())/timeManager.Limit;
 
			// warningTimeDone makes the alarm start only once per game.
			if(timeManager.isDangerTime() == true && warningTimeDone == false)
			{
				commonHUD.DoAlarmClock(true);
				warningTimeDone = true;
			}
			
			if(timeManager.getRemainingTime() <= 0 && warningTimeDone == true)
			{
				commonHUD.DoAlarmClock(false);
				commonHUD.DoShowClock(false);
				warningTimeDone = true;
			}
		}
	}
	private Texture IntUnitsToTextures(int score){
	
		string strScore = score.ToString();
		// Picks the texture for the first character of the decimal string; the tens and hundreds
		// variants read the second and third characters, so the score needs at least that many
		// digits. For example, 42 gives numbers[4] here and numbers[2] in the tens variant.
		int tempUnits = System.Convert.ToInt32(strScore.Substring(0,1));
		return numbers[tempUnits];
	}
	private Texture IntTensToTextures(int score){
	
		string strScore = score.ToString();
		int tempTens = System.Convert.ToInt32(strScore.Substring(1,1));
		return numbers[tempTens];
	}
	
	private Texture IntHundredsToTextures(int score){
		
		string strScore = score.ToString();
		int tempHundreds = System.Convert.ToInt32(strScore.Substring(2,1));
		return numbers[tempHundreds];
	}

	private void CleanUp()
	{
			Application.UnloadLevelAssets(Application.loadedLevelName,true);
	}
}
