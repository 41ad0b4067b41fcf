using UnityEngine;

// Leads the HUD of the game: Ready/Go before the first round, the scores at each round, the fade while the victim changes,
// Finish and the end of the game
public class RalnevexGameHud : MonoBehaviour
{
    public HudManager hudManager;
    public CommonHUD commonHUD;
    public RalnevexMaterialAlphaAnimation fade;
    private bool intro;
    private bool ranking;

    void Awake()
    {
        hudManager = FindObjectOfType(typeof(HudManager)) as HudManager;
        commonHUD = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
    }

    void Update()
    {
        /* After the Ready/Go blink the game starts; after the Finish blink it ends */
        if (intro && hudManager.GetState() == HUDState.Idle)
        {
            intro = false;
            if (ranking)
            {
                hudManager.End();
            }
            else
            {
                RalnevexGameState.current.gameStateID = GameStateID.PlayingStateID;
                InitialSecuencePlayer();
            }
        }
    }

    public void InitialSecuence()
    {
        commonHUD.DoInitializeHUD();
        commonHUD.DoShowPlayer(false);
        commonHUD.DoShowClock(false);
        commonHUD.DoShowGlow(false);
        hudManager.Ready();
        intro = true;
    }

    public void InitialSecuencePlayer()
    {
        for (int i = 0; i < 4; i++)
        {
            commonHUD.DoUpdateScore(i, RalnevexGameState.current.playersScore[i]);
        }
        commonHUD.DoShowPlayer(true);
    }

    public void MidleFade()
    {
        if (fade != null)
        {
            fade.AnimationAlphaPlay();
        }
    }

    public void DisableHUD()
    {
        commonHUD.DoShowPlayer(false);
        commonHUD.DoShowGlow(false);
    }

    public void FinishHUD()
    {
        DisableHUD();
        hudManager.Finish();
        ranking = true;
        intro = true;
    }
}
