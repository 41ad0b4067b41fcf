/*
 * Respawns the special balloon after timeDelay, at the position and rotation the scene's original
 * balloon had at Start, and parents each copy to this object.
 */
using UnityEngine;
using System.Collections;

public class DardosNewSpecialBallon : MonoBehaviour {

	public GameObject specialBallon;
	public GameObject specialBallonPrefab;
	public float timeDelay;
	public AudioClip specialBallonSFXSound;
	
	private Vector3	ballonPos;
	private Quaternion ballonRot;
	
	private DardosGameState dardosGS;
	
	private void Awake () {
		dardosGS = (DardosGameState)FindObjectOfType(typeof(DardosGameState));
	}
	
	// Use this for initialization
	private void Start () {
	
		ballonPos = specialBallon.transform.position;
		ballonRot = specialBallon.transform.rotation;
	
	}
	
	public void CreateBallon(){
		
		if (dardosGS.gameIsFinished == false || dardosGS.gameTimer.getRemainingTime() <= timeDelay){
		// The count goes up before the delay, so the game state, which ends play when ballonCount
		// drops below 1, does not finish while the new balloon is still pending.
		dardosGS.ballonCount+=1;
		StartCoroutine(CreateNewSpecialBallon());
		}		
	}
	private IEnumerator CreateNewSpecialBallon(){	
			
		yield return new WaitForSeconds(timeDelay);
		
		dardosGS.audioManager.Play(specialBallonSFXSound, this.transform);
		
		GameObject specialBallon = Instantiate(specialBallonPrefab,ballonPos,ballonRot) as GameObject;
		specialBallon.transform.parent = transform;
		
		yield break;	
	
	}
}
