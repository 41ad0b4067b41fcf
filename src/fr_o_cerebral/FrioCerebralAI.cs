/*
 * Computer player: while the game is ready and not in brain freeze, it calls `EatIceCream` on its
 * own `FrioCerebralPlayerActions` once per randomized `sipFrequency`, and swaps `warmRate` to a
 * randomized freeze rate during brain freeze, restoring `originalWarmRate` otherwise.
 */
using UnityEngine;
using System.Collections;

public class FrioCerebralAI : MonoBehaviour {

	private FrioCerebralGameState FCGameState;
	private FrioCerebralPlayerActions FCPlayerActions;
	
	public float minSipFrequencyValue = 0.1f;
	public float maxSipFrequencyValue = 0.5f;
	
	public float IAwarmFrequency = 8f;
	
	private float sipFrequency = 0.5f;
	
	public float onBrainFreezeMinwarmRate = 3f;
	public float onBrainFreezeMaxWarmRate = 5f;
	
	private bool eating;
	
	private float onBrainFreezeWarmRate;

	// Use this for initialization
	void Awake () {
		FCPlayerActions = (FrioCerebralPlayerActions) gameObject.GetComponent(typeof(FrioCerebralPlayerActions));
		
		FCGameState = (FrioCerebralGameState) GameObject.Find("FrioCerebralGameState").GetComponent(typeof(FrioCerebralGameState));
		
		// Drawn once per instance, so each AI keeps its own pace all game.
		sipFrequency = Random.Range(minSipFrequencyValue, maxSipFrequencyValue);
		onBrainFreezeWarmRate = Random.Range(onBrainFreezeMinwarmRate, onBrainFreezeMaxWarmRate);
	}
	
	void Start() {
		StartCoroutine(FCPlayerActions.BackToNormalHeat(IAwarmFrequency));
	}
	
	// Update is called once per frame
	void Update () {
		if(FCGameState.readyToPlay && !eating && !FCPlayerActions.brainFreeze)
		{
			// eating is set before the first yield, so only one sip coroutine runs per interval.
			StartCoroutine(DoEatIceCream());
		}
		
		if(FCPlayerActions.brainFreeze) 
		{ 
			FCPlayerActions.warmRate = onBrainFreezeWarmRate; 
		}
		else
		{
			FCPlayerActions.warmRate = FCPlayerActions.originalWarmRate;
		}
	}
	
	IEnumerator DoEatIceCream() {
		FCPlayerActions.EatIceCream();
		eating = true;
		yield return new WaitForSeconds(sipFrequency);
		eating = false;
	}
}
