/*
 * Drives a computer inflating player. It stays idle until an OnActionComplete message switches it
 * to pumping, then calls DoPump at random intervals drawn from pumpSpeedRange. Once the game count
 * passes holdCheckTime, it rolls holdChance at random holdCheckRange intervals and stops pumping
 * on success. An OnCheckInputs message makes it hold.
 */
using UnityEngine;

public class InfladoAIInput : MonoBehaviour {
		
	public float[] pumpSpeedRange = {0.18f, 0.3f};
	public float[] holdCheckRange = {0.3f, 0.5f};

	public float holdCheckTime = 11.25f;
	public float holdChance = 0.10f;

	/// <summary>
	/// Only pumping has work in Update; idle and done do nothing until OnActionComplete sets
	/// pumping again.
	/// </summary>
	private enum AIState{
		idle,
		pumping,
		done
	};
	
	InfladoPlayerActions playerActions;
	InfladoGameState gameState;
	
	AIState currentState;
	
	float lastPump;
	float nextPump;
	
	
	float lastHoldCheck;
	float nextHoldCheck;
	
	// Use this for initialization
	void Start () {
		playerActions = (InfladoPlayerActions)gameObject.GetComponent(typeof(InfladoPlayerActions));
		gameState = (InfladoGameState)GameObject.Find("/GameState").GetComponent(typeof(InfladoGameState));
		currentState = AIState.idle;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch( currentState ){
			
		case AIState.pumping:
		
			
			// With nextPump 0.25, a pump happens once more than 0.25 s has passed since the last
			// one, and each pump draws a new gap.
			if(Time.time - lastPump > nextPump){
				playerActions.DoPump();
				
				PumpCheck();
			}
			
			// lastHoldCheck starts at 0, so the first roll comes as soon as the count passes
			// holdCheckTime. Rolls then repeat every 0.3–0.5 s, each with a 10% chance of
			// stopping.
			if(gameState.GetCurrentCount() > holdCheckTime && Time.time - lastHoldCheck > nextHoldCheck){
				HoldCheck();
				
				if( Random.value < holdChance ){
					currentState = AIState.done;
				}
			}
			break;
		}
	}

	void OnCheckInputs() {
		playerActions.DoHold();
	}
	
	void OnActionComplete() {
		currentState = AIState.pumping;
		PumpCheck();
	}
	
	void PumpCheck(){
		lastPump = Time.time;
		nextPump = Random.Range(pumpSpeedRange[0], pumpSpeedRange[1]);
	}
	
	void HoldCheck() {
		lastHoldCheck = Time.time;
		nextHoldCheck = Random.Range(holdCheckRange[0], holdCheckRange[1]);
	}
}
