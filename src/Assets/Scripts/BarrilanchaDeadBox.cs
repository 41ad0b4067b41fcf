/*
 * When a player-tagged collider leaves this trigger, takes that barrel out of the race once. It
 * lowers BarrilanchaGoal.barrelsInRoad, marks the player isOut, mutes it, stops its animation,
 * sets its move controller's idle flag and puts its HUD slot to sleep. Movers of humanType also
 * start a rumble coroutine on the remote that matches their player number.
 */
using System.Collections;
using UnityEngine;

public class BarrilanchaDeadBox : MonoBehaviour
{
    public BarrilanchaGoal objBarrilanchaGoal;
    private CommonRemoteControl remoteControl;

    void Start()
    {
        objBarrilanchaGoal = FindObjectOfType(typeof(BarrilanchaGoal)) as BarrilanchaGoal;
        remoteControl = FindObjectOfType(typeof (CommonRemoteControl)) as CommonRemoteControl;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            var thisHUD = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
            var objBarrilanchaPlayer = other.GetComponent(typeof(BarrilanchaPlayer)) as BarrilanchaPlayer;
            // isOut stops a barrel that leaves the trigger again from being counted twice;
            // BarrilanchaGoal ends the game once barrelsInRoad falls to 1.
            if (!objBarrilanchaPlayer.isOut)
            {
                objBarrilanchaGoal.barrelsInRoad--;

                objBarrilanchaPlayer.isOut = true;
                objBarrilanchaPlayer.ToMute();
                objBarrilanchaPlayer.animationControl.animation.Stop();

                if (objBarrilanchaPlayer.objBarrilanchaMoveController.currentMoveType == BarrilanchaEnumMove.humanType)
                {
                    objBarrilanchaPlayer.objBarrilanchaMoveController.idleHuman = true;
                    StartCoroutine(Vibrations((int)objBarrilanchaPlayer.thisPlayer));
                }
                else
                {
                    objBarrilanchaPlayer.objBarrilanchaMoveController.idlePath = true;
                }
                thisHUD.DoSleepPlayer((int)objBarrilanchaPlayer.thisPlayer, true);
                
            }
        }
    }

    /// <summary>
    /// Makes two rumble calls on the same remote, half a second apart.
    /// </summary>
    IEnumerator Vibrations (int thisPlayer)
    {
        remoteControl.DoWiimoteRumble(thisPlayer,0.1f);
        yield return new WaitForSeconds(0.5f);
        remoteControl.DoWiimoteRumble(thisPlayer,0.1f);
        yield return new WaitForSeconds(0.5f);
        yield return 0;
    }
}
