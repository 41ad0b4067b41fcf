/*
 * Runs the match HUD and clock: Start sorts the players by number and spawns the HUD, a coroutine
 * polls every 0.1 s until the HUD reports its references, and only then does Update drive the
 * clock fill, a one-time danger alarm and sound, the end of the match at limitTime, and each
 * player's score slot.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Scripts/Sumo/SumoGUIManager")]
public class SumoGUIManager : MonoBehaviour
{
    private SumoManager manager;
    public CommonHUD commonHUDPrefab;
    public SumoPlayer[] players;
    public AudioClip dangerTimeAudio;
    private bool alerted = false;
    private bool warningTimeDone = false;
    public float dangerTime = 10f;
    public float limitTime;
    private float waitTime = 0.1f;
    [HideInInspector]
    public bool filledHUD = false;

    void Start()
    {
        manager = FindObjectOfType(typeof(SumoManager)) as SumoManager;
        players = FindObjectsOfType(typeof(SumoPlayer)) as SumoPlayer[];
        Sort(players);//-- order array by playerNumber
        commonHUDPrefab = Instantiate(commonHUDPrefab) as CommonHUD;
        StartCoroutine(DoWaitForHUDReferences());
    }

    IEnumerator DoWaitForHUDReferences()
    {
        yield return new WaitForSeconds(waitTime);

        if (commonHUDPrefab.filledReferences)
        {//-- set the hud
            commonHUDPrefab.myHUD = CommonHUDType.FourCorners;
            commonHUDPrefab.myClock = CommonClockType.ClockDown;
            commonHUDPrefab.DoInitializeHUD();
            commonHUDPrefab.DoShowAll(true);
            commonHUDPrefab.DoShowClock(true);
            commonHUDPrefab.DoShowGlows(false, true);
            filledHUD = true;
        }
        else
        {
            // Restarts itself until the HUD is ready; filledHUD keeps Update idle until then.
            StartCoroutine(DoWaitForHUDReferences());
        }
    }

    void Update()
    {
        if (filledHUD)
        {
            if (manager.state == SumoManager.State.Running)
            {
                // The expression reduces to elapsed time over limitTime, e.g. 15 s into a 60 s
                // match gives 0.25.
                commonHUDPrefab.clockPercent = (limitTime - (limitTime - (Time.time - manager.timeSinceGameStart))) / limitTime;

                // With dangerTime 10 and limitTime 60 the alarm fires once elapsed passes 50 s;
                // warningTimeDone keeps it from repeating.
                if ((Time.time - manager.timeSinceGameStart) > limitTime - dangerTime && !warningTimeDone)
                {
                    commonHUDPrefab.DoAlarmClock(true);
                    warningTimeDone = true;

                    if (!alerted)
                    {
                        AudioSource audio = GetComponent(typeof(AudioSource)) as AudioSource;
                        audio.clip = dangerTimeAudio;
                        audio.Play();
                        alerted = true;
                    }
                }

                if ((Time.time - manager.timeSinceGameStart) >= limitTime)
                {
                    manager.Finish();
                }
            }
            else if (manager.state == SumoManager.State.Finish)
            {
                commonHUDPrefab.DoShowAll(false);
            }

            // Scores go to HUD slots by array index, which matches player order because Start
            // sorted the array.
            for (int i = 0; i < players.Length; i++)
            {
                commonHUDPrefab.DoUpdateScore(i, players[i].playerScore);
            }
        }
    }

    void Sort(SumoPlayer[] targets)
    {
        SumoPlayer tmp;
        // Compares every pair and swaps when the first has the lower number; with both loops over
        // the full range this leaves ascending playerNumber order, e.g. 3, 1, 2 becomes 1, 2, 3.
        for (int k = 0; k < players.Length; k++)
        {
            for (int j = 0; j < players.Length; j++)
            {
                if (targets[k].playerNumber < targets[j].playerNumber)
                {
                    tmp = targets[k];
                    targets[k] = targets[j];
                    targets[j] = tmp;
                }
            }
        }
    }
}
