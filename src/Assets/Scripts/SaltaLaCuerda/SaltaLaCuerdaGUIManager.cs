/*
 * Creates and configures the shared HUD, drives its count-up clock and ends the round when time
 * runs out. Start sorts the players by number, instantiates the HUD and hands it to the manager,
 * then polls every waitTime until the HUD reports its references filled. Only then does filledHUD
 * let Update set the clock, raise a single danger alarm, call manager.Finish at limitTime, hide
 * the HUD in Finish, and push each player's score into the HUD slot matching its sorted position.
 */
using System.Collections;
using UnityEngine;

[AddComponentMenu("Scripts/SaltaLaCuerda/SaltaLaCuerdaGUIManager")]
public class SaltaLaCuerdaGUIManager : MonoBehaviour {

    public CommonHUD commonHUDPrefab;
    public SaltaLaCuerdaPlayer[] players;
    public AudioClip dangerTimeAudio;
    private SaltaLaCuerdaManager manager;
    private bool alerted;
    private bool warningTimeDone;
    public float dangerTime = 10f;
    public float limitTime;
    private float waitTime = .1f;
    [HideInInspector]
    public bool filledHUD;
    
    void Start()
    {
        manager = (SaltaLaCuerdaManager)FindObjectOfType(typeof(SaltaLaCuerdaManager));
        players = (SaltaLaCuerdaPlayer[])FindObjectsOfType(typeof(SaltaLaCuerdaPlayer));
        Sort(players);
        commonHUDPrefab = (CommonHUD)Instantiate(commonHUDPrefab);
        manager.commonHUD = commonHUDPrefab;
        StartCoroutine(DoWaitForHUDReferences());
    }
    IEnumerator DoWaitForHUDReferences()
    {

        yield return new WaitForSeconds(waitTime);
        if (commonHUDPrefab.filledReferences)
        {
            commonHUDPrefab.myHUD = CommonHUDType.FourCorners;
            commonHUDPrefab.myClock = CommonClockType.ClockUP;
            commonHUDPrefab.DoInitializeHUD();
            commonHUDPrefab.DoShowAll(true);
            commonHUDPrefab.DoShowScore(false);
            commonHUDPrefab.DoShowClock(true);
            commonHUDPrefab.DoShowGlows(true, false);
            filledHUD = true;
        }
        else
        {
            // Restarts itself rather than looping, so the check repeats every 0.1 seconds until
            // the HUD is ready.
            StartCoroutine(DoWaitForHUDReferences());
        }
    }
    // Update is called once per frame
    void Update()
    {

        if (filledHUD)
        {
            if (manager.state == SaltaLaCuerdaManager.State.Running)
            {
                // The expression reduces to elapsed / limitTime: with limitTime 60 and 15 seconds
                // since start it gives 0.25, reaching 1 at the limit.
                commonHUDPrefab.clockPercent = (limitTime - (limitTime - (Time.time - manager.timeSinceGameStart))) / limitTime;
                // With dangerTime 10 and limitTime 60 the alarm starts after 50 seconds;
                // warningTimeDone keeps it to once, and alerted keeps the sound to once even after
                // HideClock clears warningTimeDone.
                if (Time.time - manager.timeSinceGameStart > (limitTime - dangerTime) && !warningTimeDone)
                {
                    commonHUDPrefab.DoAlarmClock(true);
                    warningTimeDone = true;
                    if (!alerted)
                    {
                        var audio = (AudioSource)GetComponent(typeof(AudioSource));
                        audio.clip = dangerTimeAudio;
                        audio.Play();
                        alerted = true;
                    }
                }
                if (Time.time - manager.timeSinceGameStart >= limitTime)
                {
                    manager.Finish();
                }
            }
            else 
            if (manager.state == SaltaLaCuerdaManager.State.Finish)
            {
                commonHUDPrefab.DoShowAll(false);
            }
            for (int i = 0; i < players.Length; i++)
            {
                commonHUDPrefab.DoUpdateScore(i, players[i].playerScore);
            }
        }
    }

    public void HideClock()
    {
        commonHUDPrefab.DoAlarmClock(false);
        commonHUDPrefab.DoShowClock(false);
        warningTimeDone = false;
    }

    /// <summary>
    /// Sorts in place ascending by playerNumber, comparing every pair and swapping when the element
    /// at i is smaller than the one at j; numbers 3,1,2 become 1,3,2 at i=1 and 1,2,3 at i=2.
    /// </summary>
    private void Sort(SaltaLaCuerdaPlayer[] targets)
    {
        SaltaLaCuerdaPlayer temporal;
        for (var i = 0; i < players.Length; i++)
        {
            for (var j = 0; j < players.Length; j++)
            {
                if (targets[i].playerNumber < targets[j].playerNumber)
                {
                    temporal = targets[i];
                    targets[i] = targets[j];
                    targets[j] = temporal;
                }
            }
        }
    }
    
}
