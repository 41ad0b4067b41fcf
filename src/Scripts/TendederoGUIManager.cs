/*
 * Creates the shared HUD, then polls every waitTime seconds until its references are filled before
 * configuring the four-corner layout. After that, Update fills the clock while the manager is
 * Running and raises the alarm once when dangerTime seconds remain. It ends the game at limitTime
 * and pushes each player's score every frame. Players are sorted by playerNumber, so HUD slot i
 * always belongs to the same player.
 */
using UnityEngine;
using System.Collections;

public class TendederoGUIManager : MonoBehaviour 
{
	TendederoManager manager;
    public CommonHUD commonHUDPrefab;
    public TendederoPlayer[] players;
    public AudioClip dangerTimeAudio;
    bool alerted;
    bool warningTimeDone;
    public float dangerTime = 10f;
    public float limitTime;
    float waitTime = 0.1f;
    [HideInInspector]
    public bool filledHUD;

    void Start () 
	{
		manager = FindObjectOfType(typeof(TendederoManager)) as TendederoManager;
		players = FindObjectsOfType(typeof(TendederoPlayer)) as TendederoPlayer[];
        Sort(players);
        commonHUDPrefab = Instantiate(commonHUDPrefab) as CommonHUD;
        StartCoroutine(DoWaitForHUDReferences());
    }

    IEnumerator DoWaitForHUDReferences()
    {
        yield return new WaitForSeconds(waitTime);

        if(commonHUDPrefab.filledReferences)
	    {
            commonHUDPrefab.myHUD = CommonHUDType.FourCorners;
            commonHUDPrefab.DoInitializeHUD();
            commonHUDPrefab.DoShowBackGround(true);
            commonHUDPrefab.DoShowFace(true);
            commonHUDPrefab.DoShowScore(true);
            commonHUDPrefab.DoShowClock(true);
            commonHUDPrefab.DoShowGlows(true, false);
            filledHUD = true;
	    }

        else
        {
            // The coroutine restarts itself instead of looping, so polling continues every 0.1
            // seconds until filledReferences is true.
            StartCoroutine(DoWaitForHUDReferences());
        }
    }

    void Update () 
	{
        if(filledHUD)
		{
			if(manager.state == TendederoManager.State.Running)
			{
                // This simplifies to elapsed time divided by limitTime. With limitTime 60 and 15
                // seconds elapsed, the clock shows 0.25.
                commonHUDPrefab.clockPercent = (limitTime - (limitTime - (Time.time - manager.timeSinceGameStart))) / limitTime;

                // With limitTime 60 and dangerTime 10, the warning fires once elapsed time passes
                // 50 seconds, and warningTimeDone stops it from repeating.
                if (Time.time - manager.timeSinceGameStart > limitTime - dangerTime && !warningTimeDone)
				{
                    warningTimeDone = true;
                    commonHUDPrefab.DoAlarmClock(true);
                    (FindObjectOfType(typeof(TimerManager)) as TimerManager).playWarningSound();

					if(!alerted)
					{
                        AudioSource alarmAudio = GetComponent(typeof(AudioSource)) as AudioSource;
                        alarmAudio.clip = dangerTimeAudio;
                        alarmAudio.Play();

						alerted = true;
					}
				}

			    // Finish is called on every frame where the state is still Running after the
			    // limit.
			    if (Time.time - manager.timeSinceGameStart >= limitTime)
			    {
                    manager.Finish();
			    }
			}
			
			else if(manager.state == TendederoManager.State.Finish)
			{
				commonHUDPrefab.DoShowAll(false);
			}

			for (int i = 0; i < players.Length; i++)
            {
                commonHUDPrefab.DoUpdateScore(i, players[i].score);
            }
		}
	}

	/// <summary>
	/// Compares and swaps every pair (i, j). Swapping when targets[i] &lt; targets[j] leaves the
	/// array in ascending playerNumber order, for example 3, 1, 2 ends as 1, 2, 3.
	/// </summary>
	void Sort(TendederoPlayer[] targets)
	{
		TendederoPlayer target;
		
		for (int i = 0; i < players.Length; i++)
		{
			for (int j = 0; j < players.Length; j++)
			{
				if(targets[i].playerNumber < targets[j].playerNumber)
				{
					target = targets[i];
					targets[i] = targets[j];
					targets[j] = target;
				}
			}
		}
	}
}
