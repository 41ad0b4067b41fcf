/*
 * Turns a Wii remote into actions for the player on the same object. A shake stronger than
 * hitTreshold calls DoHit, and pressing A or B calls DoJump. Input stops while paused, and for
 * good after OnGameOver.
 */
using UnityEngine;

[RequireComponent(typeof(Pinata2PlayerActions))]
public class Pinata2HumanInput : MonoBehaviour {
	//Testing variables
	public float hitTreshold = 2.5f;
	
	private Pinata2PlayerActions playerActions;
	private int playerNumber;
	private bool gameOver;
	private WiiRemote remote;
	
	void Start () {
		playerActions = (Pinata2PlayerActions) gameObject.GetComponent(typeof(Pinata2PlayerActions));
		playerNumber = playerActions.playerNumber;
	}
	
	// Update is called once per frame
	void Update () {
		if(gameOver) {
			return;
		}
		if(Time.timeScale == 0) {
			return;
		}
		// The controller index is zero-based, so player 1 reads controller 0.
		remote = WiiInput.GetControllerState((uint)(playerNumber-1));
		// This fires on every frame above the threshold, and DoHit ignores the calls while its
		// lock is set.
		if (remote.acceleration.magnitude > hitTreshold) {
			playerActions.DoHit();
		}
		if(remote.GetButtonDown(WiiButton.A) || remote.GetButtonDown(WiiButton.B)) {
			playerActions.DoJump();
		}
	}
	
	void OnGameOver() {
		gameOver = true;
	}
}
