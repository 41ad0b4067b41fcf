// Description: Handles ball getting inside futbolito goal's net

using UnityEngine;
using System.Collections;

/// <summary>
/// Trigger on one goal's net. Each ball scores once, for the team chosen by localTeam.
/// </summary>
public class FutbolitoGoal : MonoBehaviour
{
	
	// Main game's state manager
	private FutbolitoGameState gameManager;
	
	// Game interface script
	private FutbolitoGUIManager guiManager;
	
	// Main timer manager
	private TimerManager timerManager;
	
	// This goal scores for which team (true = team1)
	public bool localTeam;
		
	// Sound to play when there is a goal
	public AudioClip[] goalSound;
	
	// Extra sound feedback when a goal
	public AudioClip golFeedbackSnd;
	
	// To access the game master
	public FutbolitoGameMaster gameMaster;
	
	// Sound manager script
	private AudioManager sndManager;
	
	// Camera shaking controller
	private CameraShake shakeCam;
	
	/// <summary>
	/// Finds the scene managers once. If one of them is not in the scene, OnTriggerEnter fails when
	/// it uses that reference.
	/// </summary>
	void Start() {
		gameMaster = (FutbolitoGameMaster)FindObjectOfType(typeof(FutbolitoGameMaster));
		gameManager = (FutbolitoGameState)FindObjectOfType(typeof(FutbolitoGameState));
		guiManager = (FutbolitoGUIManager)FindObjectOfType(typeof(FutbolitoGUIManager));
		timerManager = (TimerManager)FindObjectOfType(typeof(TimerManager));
		sndManager = (AudioManager)FindObjectOfType(typeof(AudioManager));
		shakeCam = (CameraShake)FindObjectOfType(typeof(CameraShake));
	}
			
	IEnumerator WaitingTowakeUp(){
		yield return new WaitForSeconds(1);
	}
	
	void OnTriggerEnter(Collider info) {
		// If the ball is inside this net...
		if(info.tag == "Target" &&
			gameManager.gameState == FutbolitoState.GamePlay) {
							
			FutbolitoBall ball = (FutbolitoBall)info.gameObject.GetComponent(typeof(FutbolitoBall));
			
			// killMyself also marks the ball as scored, so if the ball touches the trigger again
			// it cannot score a second time.
			if(!ball.killMyself) {
				ball.killMyself = true;
				
				// pause the timer
				timerManager.DoPauseTimer(true);
								
				// Add score and refresh
				if(localTeam)
					gameManager.scoreTeam1++;
				else
					gameManager.scoreTeam2++;
				
				// Called after the increment so the refreshed scores include this goal.
				gameManager.DoUpdateScores(localTeam);
								
				// forcing callback on the game master						
				gameMaster.Goal();
				
				guiManager.ShowGoal();
				// Shake the camera
				shakeCam.ShakeForSeconds(1);
				
				// Play a sound!
				sndManager.PlayRandomBox(goalSound, Camera.main.transform, 1.0f, 1, true, false);
				sndManager.Play(golFeedbackSnd, Camera.main.transform);
				
				StartCoroutine(WaitingTowakeUp());
			}
		}
	}	
}
