using UnityEngine;
using System.Collections;

[AddComponentMenu ("Scripts/Vacas/Vacas Game HUD")]
public class VacasGameHUD : MonoBehaviour 
{
	private CommonHUD commonHUD;									// reference to the CommonHUD
	private VacasPlayer[] players = new VacasPlayer[4];				// references to the players
	private bool showCount;											// whether to show or not the player count
	private int currentPlayer;										// current player number
	private int cowCount;											// current player cow hit
	public GUITexture cowFace;										// reference to our GUITexture overlay
	public GUITexture cowBackground;								// reference to our GUITexture overlay
	public Texture[] CowIcons;										// different icons to overlay
	public Texture[] numbers;										// array to store the player count textures
	public Rect textPosition;										// position to print the counter
	public bool finishDone;
	public GameObject PauseFadeReference;							// reference to the PauseFade to disable HUD during pause
	
	private float waitTime = 0.1f;									// wait time for coroutine
	
	/* OnGUI();
	   Simple GUI to show the current player's cow count
	*/
	void OnGUI()
	{
		// The counter is hidden during the pause overlay, while time is frozen, and after the game
		// finishes.
		if((!PauseFadeReference.active)&&(showCount)&&(Time.timeScale!=0)&&!finishDone)
		{
			// x and y are fractions of the screen, while width and height are in pixels. For
			// example, x 0.5 on a 1280-wide screen gives 640.
			Rect rect = new Rect(Screen.width*textPosition.x,Screen.height*textPosition.y,textPosition.width,textPosition.height);
			printScores(rect,cowCount);
		}
	}
	
	void Start ()
	{
		for(int i=0;i<4;i++)
		{
			GameObject tempPlayer = GameObject.Find("Player"+(i+1));
			players[i] = tempPlayer.GetComponent(typeof(VacasPlayer)) as VacasPlayer;		// reference to the players
		}
		
		StartCoroutine(DoWaitForHUDReferences());
	}

	/* DoWaitForHUDReferences();
	   Wait until the CommonHUD has its references filled, then show its overlays.
	*/
	private IEnumerator DoWaitForHUDReferences()
	{
		commonHUD = GameObject.Find("CommonHUD").GetComponent(typeof(CommonHUD)) as CommonHUD;
		yield return new WaitForSeconds(waitTime);
		// Retries every waitTime seconds until CommonHUD reports that its references are filled.
		if(commonHUD.filledReferences)
		{
			commonHUD.DoShowBackGround(true);
			commonHUD.DoShowFace(true);
			commonHUD.DoShowScore(true);
		}
		else
			StartCoroutine(DoWaitForHUDReferences());			// try again later
	}
	
	/* ShowCount(player);
	   Show HUD overlays for player "player".
	*/
	public void ShowCount(int player)
	{
		cowFace.enabled = true;
		cowBackground.enabled = true;
		showCount = true;
		currentPlayer = player;
	}
	
	/* StopCount();
	   Stop overlays and reset players' cow count.
	*/
	public void StopCount()
	{
		cowFace.enabled = false;
		cowBackground.enabled = false;
		showCount = false;
		// Resets the count so the next player's score starts from 0.
		cowCount = 0;
	}
	
	/* CowHit();
	   Cow hit routine, to be called by other objects; performs the counter
	   update for the current player, and switch the user face to random overlay.
	*/
	public void CowHit()
	{
		cowCount ++;
		// The player's score is the number of cows fallen in this turn.
		players[currentPlayer].score = cowCount;
		commonHUD.DoUpdateScore(currentPlayer,cowCount);
		cowFace.texture = CowIcons[Random.Range(0,CowIcons.Length)];
	}
	
	/* printScores(rect,playerScore);
	   Print scores routine, on the OnGui() function
	*/
	private void printScores(Rect rect, int playerScore)
	{
		// The first digit is drawn on the left and the later digits to its right. numbers needs
		// ten textures, indexed by digit.
		if(playerScore<10)
		{
			GUI.DrawTexture(rect, IntUnitsToTextures(playerScore));
		}
		else if(playerScore<100)
		{
			Rect unitsRect = new Rect(rect.x-(rect.width/3),rect.y,rect.width,rect.height);
			Rect tensRect = new Rect(rect.x+(rect.width/3),rect.y,rect.width,rect.height);
			GUI.DrawTexture(unitsRect, IntUnitsToTextures(playerScore));
			GUI.DrawTexture(tensRect, IntTensToTextures(playerScore));
		}
		else
		{
			Rect unitsRect = new Rect(rect.x-(rect.width/1.4f),rect.y,rect.width,rect.height);
			Rect hunRect = new Rect(rect.x+(rect.width/1.4f),rect.y,rect.width,rect.height);
			GUI.DrawTexture(unitsRect, IntUnitsToTextures(playerScore));
			GUI.DrawTexture(rect, IntTensToTextures(playerScore));
			GUI.DrawTexture(hunRect, IntHundredsToTextures(playerScore));
		}
	}
	
	/* int[TypeOfNumber]ToTextures(score);
	   Convert an int to the right number texture (many routines to test if it works).
	*/
	private Texture IntUnitsToTextures(int score)
	{
		string currentScore = score.ToString();
		// Takes the leftmost digit, not the units: 47 gives numbers[4].
		int zero = System.Convert.ToInt32(currentScore.Substring(0,1));
		return numbers[zero];
	}
	
	private Texture IntTensToTextures(int score)
	{
		string currentScore = score.ToString();
		// Second character: 47 gives numbers[7]. The score needs at least two digits.
		int zero = System.Convert.ToInt32(currentScore.Substring(1,1));
		return numbers[zero];
	}
	private Texture IntHundredsToTextures(int score)
	{
		string currentScore = score.ToString();
		int zero = System.Convert.ToInt32(currentScore.Substring(2,1));
		return numbers[zero];
	}
}
