using UnityEngine;
using System.Collections;

[AddComponentMenu ("Scripts/Fruits/FruitsGUIManager")]
public class FruitsGUIManager : MonoBehaviour
{
	public CommonHUD		commonHUDPrefab;
	public FruitsPlayer[]	players;
	public AudioClip			dangerTimeAudio;
	public float			limitTime;
	[HideInInspector]
	public bool	filledHUD;
	FruitsManager		manager;
	private	bool			alerted = false;
	
	[HideInInspector]
	public	bool	enableGUI;
	
	// Time required in order to danger time
	public	float	dangerTime = 10;
	private	bool	warningTimeDone;
	
	private	float	waitTime = 0.1f;
	
	void	Start ()
	{
		// This function starts the components
		
		manager = FindObjectOfType(typeof(FruitsManager)) as FruitsManager;
		
		// get the objects
		players = FindObjectsOfType(typeof(FruitsPlayer)) as FruitsPlayer[];
		
		// Scores are shown by array index, so this puts the players in ascending playerNumber
		// order to match HUD face 0, 1 and so on.
		Sort(players);

		// instantiate the hud prefab (you can add the references for the textures and default values for score, clock, faces...
		commonHUDPrefab = Instantiate(commonHUDPrefab) as CommonHUD;
		
		// wait for the HUD references to be set
		StartCoroutine(DoWaitForHUDReferences());
	}
	
	IEnumerator	DoWaitForHUDReferences ()
	{
		// This polls every waitTime seconds until the manager enables the GUI and the HUD prefab
		// reports its references are filled.
		while(!enableGUI || !commonHUDPrefab.filledReferences)
			yield return new WaitForSeconds(waitTime);
	
		if (commonHUDPrefab.filledReferences)
		{
			commonHUDPrefab.myHUD = CommonHUDType.Up;
			commonHUDPrefab.myClock = CommonClockType.ClockDown;
			
			commonHUDPrefab.DoInitializeHUD();
			commonHUDPrefab.DoShowBackGround(true);
			commonHUDPrefab.DoShowFace(true);
			commonHUDPrefab.DoShowScore(true);
			commonHUDPrefab.DoShowClock(true);
			commonHUDPrefab.DoShowGlows(true, false);
			
			filledHUD = true;
		}
		else
			StartCoroutine(DoWaitForHUDReferences());
	}
	
	void	Update ()
	{
		// This function update the guimanager
		
		if (filledHUD)
		{
			if (manager.state == FruitsManager.State.Running)
			{		
				// This works out to elapsed / limitTime. For example, with limitTime 60 and 15
				// seconds gone, the clock shows 0.25.
				commonHUDPrefab.clockPercent = (limitTime - (limitTime - (Time.time - manager.timeSinceGameStart))) / limitTime;
				
				// With limitTime 60 and dangerTime 10, this fires once, after 50 seconds. The
				// warningTimeDone flag stops it repeating on later frames.
				if (Time.time - manager.timeSinceGameStart > limitTime - dangerTime && !warningTimeDone)
				{
					warningTimeDone = true;
					
					// go red clock
					commonHUDPrefab.DoAlarmClock(true);
					
					// play the warning sound
					((TimerManager)FindObjectOfType(typeof(TimerManager))).playWarningSound();
					
					if (!alerted)
					{
						AudioSource	playerAudio = GetComponent(typeof(AudioSource)) as AudioSource;
						playerAudio.clip = dangerTimeAudio;
						playerAudio.Play();
						alerted = true;						
					}
				}
				
				// Finish changes the manager state, so this branch stops running on the next
				// frame.
				if (Time.time - manager.timeSinceGameStart >= limitTime)
				{
					manager.Finish();
				}
			}
			else if (manager.state == FruitsManager.State.Finish)
			{
				commonHUDPrefab.DoShowAll(false);
			}
		
			for (int numFaces=0; numFaces<players.Length; numFaces++)
				commonHUDPrefab.DoUpdateScore(numFaces,players[numFaces].score);
		}
	} // FruitsGUIManager.Update ()
	
	
	void	Sort ( FruitsPlayer[] targets )
	{
		// This function sort the vector of the players
		
		FruitsPlayer temp;
		
		// After every pass, the array ends up in ascending order of playerNumber.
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
}
