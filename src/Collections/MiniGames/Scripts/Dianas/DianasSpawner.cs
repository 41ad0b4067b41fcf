/*
 * Spawns a random dynamic target at the spawner's position every newTime seconds, unless
 * gameState.state is 4, and gives it lineDirection. After a spawn, a random roll may place an
 * alternating power-up on one of two power targets and play the power-up sound.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Dianas/DianasSpawner")]
public class DianasSpawner : MonoBehaviour {

	public GameObject[] targetPrefab;
	public GameObject[] powerUP;
	public GameObject[] staticTargets;
	public GameObject[] powerTargets;
	public float newTime=2F;
	public float lineDirection=1F;
	public float randomPU=0.95F;
	private int lastPowerUP=0;
	private DianasGameState gameState;
	
	private float currTime=0F;

	// Use this for initialization
	void Start () {
	
		// Rounding (Length-1)*value makes the end prefabs half as likely as the middle ones. With
		// 3 prefabs: 0 below 0.25, 1 up to 0.75, 2 above.
		int whichTarget=Mathf.RoundToInt(((targetPrefab.Length-1)*Random.value));
		GameObject target = (GameObject)Instantiate(targetPrefab[whichTarget],transform.position,Quaternion.identity);
		DianasDynamicTarget dTarget=(DianasDynamicTarget)target.GetComponent(typeof(DianasDynamicTarget));
		gameState = (DianasGameState)FindObjectOfType(typeof(DianasGameState));
		dTarget.setDirection(lineDirection);
		staticTargets=GameObject.FindGameObjectsWithTag("Balloon");
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(gameState.state == 4){
			return ;
		}
		
		currTime+=Time.deltaTime;
		// currTime resets to zero rather than dropping by newTime, so any time past newTime is
		// dropped.
		if(currTime>=newTime){
			int whichTarget=Mathf.RoundToInt(((targetPrefab.Length-1)*Random.value));
			GameObject target = (GameObject)Instantiate(targetPrefab[whichTarget],transform.position,Quaternion.identity);
			DianasDynamicTarget dTarget = (DianasDynamicTarget)target.GetComponent(typeof(DianasDynamicTarget));
			dTarget.setDirection(lineDirection);
			currTime=0;
			
			// A power-up is placed only when the roll beats randomPU: about 5% of spawns at 0.95.
			if(randomPU  < Random.value ){
				
				// powerTargets[0] is chosen about 75% of the time and powerTargets[1] about 25%. A
				// target that already holds a power-up (not -1) gets none this time.
				if (Random.value >= 0.25f){
					if(((DianasStaticTarget)powerTargets [0].GetComponent(typeof(DianasStaticTarget))).powerUp==-1){
						((DianasStaticTarget)powerTargets[0].GetComponent(typeof(DianasStaticTarget))).powerUp= lastPowerUP % 2;
						// Takes the same lastPowerUP % 2 as the line above, then increments, so
						// kinds alternate. At lastPowerUP 0: powerUp 0, prefab powerUP[0], then
						// lastPowerUP 1.
						GameObject putPowerUp = (GameObject)Instantiate(powerUP[lastPowerUP++ % 2],powerTargets[0].transform.position,Quaternion.identity);
						putPowerUp.transform.Rotate(0f, 180f, 0f);
						putPowerUp.transform.localScale=new Vector3(3,3,3);
						// Parented so the indicator follows the target's flips; Translate then
						// moves it in its own rotated local space.
						putPowerUp.transform.parent = powerTargets[0].transform;
						putPowerUp.transform.Translate(0,0.6f,0.4f);
					 	((DianasStaticTarget)powerTargets[0].GetComponent(typeof(DianasStaticTarget))).powerUPIndicator = putPowerUp;
						Animation pUpAnimation = (Animation)putPowerUp.GetComponentInChildren(typeof(Animation));
						// Expects an Animation in the indicator's children.
						pUpAnimation.wrapMode = WrapMode.Loop;
					}			
				}else{
					if(((DianasStaticTarget)powerTargets[1].GetComponent(typeof(DianasStaticTarget))).powerUp==-1){
						((DianasStaticTarget)powerTargets[1].GetComponent(typeof(DianasStaticTarget))).powerUp= lastPowerUP % 2;
						GameObject putPowerUp = (GameObject)Instantiate(powerUP[lastPowerUP++ % 2],powerTargets[1].transform.position,Quaternion.identity);
						putPowerUp.transform.Rotate(0f, 180f, 0f);
						putPowerUp.transform.localScale=new Vector3(3,3,3);
						putPowerUp.transform.parent = powerTargets[1].transform;
						putPowerUp.transform.Translate(0,0.6f,0.4f);
					 	((DianasStaticTarget)powerTargets[1].GetComponent(typeof(DianasStaticTarget))).powerUPIndicator = putPowerUp;
						Animation pUpAnimation = (Animation)putPowerUp.GetComponentInChildren(typeof(Animation));
						pUpAnimation.wrapMode = WrapMode.Loop;
					}			
				}
				// Plays whenever the roll succeeds, even if the chosen target already had a
				// power-up.
				gameState.sndManager.Play(gameState.powerUpSnd, Camera.main.transform);
			}
		}
	}
}
