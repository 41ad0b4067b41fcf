/*
 * Runs a computer player. Once the game state reports that play is live, each frame with no sip
 * pending and no hot mouth starts a coroutine. The coroutine sips, counts the sip, then waits a
 * random delay picked once in Awake.
 */
using UnityEngine;
using System.Collections;

public class PozoleAI : MonoBehaviour
{
	private PozolePlayerActions PozolePA;
	private PozoleGameState PozoleGS;
	bool eating;
	float eatingSpeed;
	
	void Awake ()
	{
		PozolePA = (PozolePlayerActions)gameObject.GetComponent(typeof(PozolePlayerActions));
		PozoleGS = (PozoleGameState)GameObject.Find("PozoleGameState").GetComponent(typeof(PozoleGameState));
		eatingSpeed = Random.Range(PozoleGS.minSipFrequency,PozoleGS.maxSipFrequency);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(PozoleGS.readyToPlay)
			if(!eating)
				if(!PozolePA.hot)
					StartCoroutine(EatPozole());
	}
	
	IEnumerator EatPozole () 
	{
		eating = true;
		
		PozolePA.DoSip();
		PozolePA.IncreaseCounter();
		
		yield return new WaitForSeconds (eatingSpeed);
		eating = false;
	}
}
