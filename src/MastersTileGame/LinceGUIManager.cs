/*
 * Creates the shared HUD, feeds it the countdown and scores each frame, and ends the game when
 * time runs out. Start instantiates the HUD prefab, hands it to LinceManager.commonHUD and polls
 * every waitTime seconds until the HUD reports its references filled; only then is it configured
 * and filledHUD set, which gates Update. While Running, Update sets the clock fraction, raises a
 * one-time alarm dangerTime seconds before limitTime and calls manager.Finish once limitTime has
 * passed. Scores are pushed by array position after the players are sorted by playerNumber.
 */
using UnityEngine;
using System.Collections;


[AddComponentMenu("Scripts/Lince/LinceGUIManager")]
public class LinceGUIManager : MonoBehaviour
{
    float waitTime = 0.1f;
    public CommonHUD commonHUDPrefab;
    public LincePlayer[] players;
    public float dangerTime = 10f;
    public AudioClip dangerTimeAudio;
    public float limitTime;
    LinceManager manager;
    bool alerted, warningTimeDone;
    [HideInInspector]
    public bool filledHUD;

    void Start()
    {
        manager = FindObjectOfType(typeof(LinceManager)) as LinceManager;
        players = (LincePlayer[])FindObjectsOfType(typeof(LincePlayer));
        Sort(players);
        // The prefab field is overwritten with the live instance, so every later use, here and in
        // LinceManager, refers to that instance.
        commonHUDPrefab = Instantiate(commonHUDPrefab) as CommonHUD;
        manager.commonHUD = commonHUDPrefab;
        StartCoroutine(DoWaitForHUDReferences());
    }

    IEnumerator DoWaitForHUDReferences()
    {
        // When references are not filled yet, a fresh copy of this coroutine is started, retrying
        // every waitTime.
        yield return new WaitForSeconds(waitTime);
        if (commonHUDPrefab.filledReferences)
        {
            commonHUDPrefab.myHUD = CommonHUDType.FourCorners;
            commonHUDPrefab.myClock = CommonClockType.ClockDown;
            commonHUDPrefab.DoInitializeHUD();
            commonHUDPrefab.DoShowClock(true);
            commonHUDPrefab.DoShowScore(true);
            commonHUDPrefab.DoShowFace(true);
            commonHUDPrefab.DoShowBackGround(true);
            filledHUD = true;
        }
        else
            StartCoroutine(DoWaitForHUDReferences());
    }
    
    void Update()
    {
        if (filledHUD) {
            if (manager.state == LinceManager.State.Running)
            {
                // The expression reduces to elapsed / limitTime: with limitTime 60 and 15 s
                // elapsed the clock shows 0.25.
                commonHUDPrefab.clockPercent = (limitTime - ((limitTime) - (Time.time - manager.timeSinceGameStart))) / limitTime;
                // With limitTime 60 and dangerTime 10 the alarm fires once elapsed passes 50 s;
                // warningTimeDone keeps it to a single frame.
                if (((Time.time - manager.timeSinceGameStart) > (limitTime - dangerTime)) && !warningTimeDone)
                {
                    warningTimeDone = true;
                    commonHUDPrefab.DoAlarmClock(true);
                    TimerManager timerManager = FindObjectOfType(typeof(TimerManager)) as TimerManager;
                    timerManager.playWarningSound();
                    if (!alerted)
                    {
                        AudioSource alert = (AudioSource)GetComponent(typeof(AudioSource));
                        alert.clip = dangerTimeAudio;
                        alert.Play();
                        alerted = true;
                    }
                }
                // Finish switches the state away from Running, so this branch stops running on the
                // next frame.
                if ((Time.time - manager.timeSinceGameStart) >= limitTime)
                    manager.Finish();
            }
            else if (manager.state == LinceManager.State.Finish) {
                commonHUDPrefab.DoShowAll(false);
            }
            // Scores keep updating after Finish as well.
            for (int i = 0; i < players.Length; i++)
            {
                commonHUDPrefab.DoUpdateScore(i, players[i].playerScore);
            }
        }        
    }

    /// <summary>
    /// Both loops cover the whole array and swap whenever the i-th number is smaller; tracing
    /// [3,1,2] gives [1,3,2] and then [1,2,3].
    /// </summary>
    void Sort(LincePlayer[] targets)
    {
        LincePlayer temp;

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
