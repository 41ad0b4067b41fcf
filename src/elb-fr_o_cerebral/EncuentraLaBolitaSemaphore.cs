/*
 * Shows this object green and plays the semaphore and a random steal sound while
 * `ELBGameState.timeToPick` is true, red otherwise.
 */
using UnityEngine;
using System.Collections;

public class EncuentraLaBolitaSemaphore : MonoBehaviour {

	private EncuentraLaBolitaGameState ELBGameState;
	
	private bool playSound = true;
	
	// Use this for initialization
	void Start () {
		ELBGameState = (EncuentraLaBolitaGameState) GameObject.Find("EncuentraLaBolitaGameState").GetComponent(typeof(EncuentraLaBolitaGameState));
	}
	
	// Update is called once per frame
	void Update () {
		if(Time.timeScale == 0) { return; }
		
		if(ELBGameState.timeToPick)
		{
			renderer.material.color = new Color(0,1,0,1);
			
			if(playSound)
			{
				// Blocks replay every frame; ResetSound reopens it after 8 seconds, so a pick
				// phase longer than that plays the sounds again.
				playSound = false;
				
				ELBGameState.audioManager.Play(ELBGameState.ELBAudioContainer.semaphore, Camera.main.transform);
				ELBGameState.audioManager.PlayRandomBox(ELBGameState.ELBAudioContainer.steal, Camera.main.transform, 1f, 1f, false, false);
			
				StartCoroutine(ResetSound());
			}
		}
		else 
		{ 
			renderer.material.color = new Color(1,0,0,1);
		}
	}
	
	IEnumerator ResetSound() {
		yield return new WaitForSeconds(8f);
		
		playSound = true;
	}
}
