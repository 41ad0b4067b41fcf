/*
 * Flashes a centered goal banner in the language chosen in the game options. ShowGoal starts a
 * coroutine that sets goal, clears the HUD's readyDone and starts a flicker loop that toggles
 * upBG. While goal is set and the game is not paused, OnGUI draws backgroundUp or backgroundDown
 * depending on upBG. After goalTime the coroutine clears goal, restores readyDone, calls
 * DoPauseTimer(false) and sets needANewBall.
 */
#region

using System.Collections;
using UnityEngine;

#endregion

public class FutbolitoGUIManager : MonoBehaviour
{
    public float goalTime;
    private FutbolitoGameState gameStateScript;
    private TimerManager timerManager;
    [HideInInspector] public bool goal;

    public Texture2D[] languageImages;
    public Texture2D backgroundUp;
    public Texture2D backgroundDown;
    private bool upBG;
    private Rect golRect;
    private float gooolPercentH = 60f;
    private float gooolPercentW = 80f;
    private OptionsData optionsData;
    private GameOptions gameOptions;


    private void Start()
    {
        gameOptions = FindObjectOfType(typeof (GameOptions)) as GameOptions;
        optionsData = gameOptions.getOptionsData();
        // Language 1 reads entries 2 and 3, so languageImages then needs at least four textures;
        // any other value reads entries 0 and 1.
        if (optionsData.language == 1)
        {
            // Portuguese
            backgroundUp = languageImages[2];
            backgroundDown = languageImages[3];
        }
        else
        {
            // English
            backgroundUp = languageImages[0];
            backgroundDown = languageImages[1];
        }

        gameStateScript = FindObjectOfType(typeof (FutbolitoGameState)) as FutbolitoGameState;
        timerManager = FindObjectOfType(typeof (TimerManager)) as TimerManager;
        goal = false;
    }

    private void OnGUI()
    {
        // Nothing is drawn while timeScale is 0, so the banner stays hidden during a pause.
        if (Time.timeScale == 0)
            return;

        if (goal)
        {
            // Centers the banner, e.g. width 1000 at 80% gives an 800-wide rect at x = (1000 -
            // 800) * 0.5 = 100.
            float xGoal = (Screen.width - (Screen.width*0.01f*gooolPercentW))*0.5f;
            float yGoal = (Screen.height - (Screen.height*0.01f*gooolPercentH))*0.5f;
            if (upBG)
            {
                var golRect = new Rect(
                    xGoal,
                    yGoal,
                    Screen.width*0.01f*gooolPercentW,
                    Screen.height*0.01f*gooolPercentH
                    );

                GUI.DrawTexture(golRect, backgroundUp);
            }
            else
            {
                var golRect = new Rect(
                    xGoal,
                    yGoal,
                    Screen.width*0.01f*gooolPercentW,
                    Screen.height*0.01f*gooolPercentH
                    );

                GUI.DrawTexture(golRect, backgroundDown);
            }
        }
    }

    public void ShowGoal()
    {
        StartCoroutine(ShowGoalCoroutine());
    }

    private IEnumerator ShowGoalBackground()
    {
        yield return new WaitForSeconds(.05f);
        upBG = true;
        yield return new WaitForSeconds(.05f);
        upBG = false;
        // Keeps looping while goal is true; the last cycle leaves upBG false.
        if (goal) StartCoroutine(ShowGoalBackground());
    }

    private IEnumerator ShowGoalCoroutine()
    {
        goal = true;
        gameStateScript.hudManager.readyDone = false;
        StartCoroutine(ShowGoalBackground());
        float seconds = Time.time;
        // Elapsed time is checked only every 0.7 s, so goalTime 2 runs three waits, about 2.1 s.
        while (Time.time - seconds < goalTime)
        {
            yield return new WaitForSeconds(.7f);
        }
        goal = false;
        gameStateScript.hudManager.readyDone = true;
        timerManager.DoPauseTimer(false);
        gameStateScript.needANewBall = true;
    }
}
