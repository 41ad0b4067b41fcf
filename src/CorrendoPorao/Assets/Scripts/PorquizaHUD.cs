/*
 * Keeps the four players' points and shows them through the shared CommonHUD. Start polls every
 * 0.1 seconds until CommonHUD has filled its references, then sets an upward clock and marks
 * filledHUD. The game state reads filledHUD before driving the clock and reads points for the
 * results. Points added before that are counted but only shown on the next AddPoint.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Scripts/Porquiza/PorquizaHUD")]
public class PorquizaHUD : MonoBehaviour {

    public CommonHUD commonHUD;

	[HideInInspector]
	public bool filledHUD = false;
	public int[] points = new int[4];
	
	private float waitTime = 0.1f;
	
	void 
	Start () 
	{
		commonHUD = FindObjectOfType(typeof(CommonHUD)) as CommonHUD;
		StartCoroutine(DoWaitForHUDReferences());
	}
	
	IEnumerator 
	DoWaitForHUDReferences ()
	{
		yield return new WaitForSeconds(waitTime);
		
		if(commonHUD.filledReferences)
		{
			commonHUD.myClock = CommonClockType.ClockUP;
			filledHUD = true;
		}
		else
		{
			// Each retry starts a new coroutine that waits another 0.1 seconds before checking
			// again.
			StartCoroutine(DoWaitForHUDReferences());
		}
	}
	
	public void 
	DoShowHUD () 
	{
		commonHUD.DoShowPlayer(true);
		commonHUD.DoShowClock(true);
		commonHUD.DoShowGlows(true, false);
	}
	
	void
	UpdatePoints ()
	{
		if(filledHUD)
		{
			commonHUD.DoUpdateScore(0, points[0]);
			commonHUD.DoUpdateScore(1, points[1]);
			commonHUD.DoUpdateScore(2, points[2]);
			commonHUD.DoUpdateScore(3, points[3]);
		}
	}

	public void 
	AddPoint (short player) 
	{
		// Player is 1-based, so player 1 writes points[0].
		points[player - 1]++;
		UpdatePoints();
	}

	public int
	GetPoints (int playerNumber)
	{
		return points[playerNumber-1];
	}
}
