/*
 * Reads the D-pad of the player's remote while the round is running and pushes the player's
 * rigidbody that way, at most once every timeDelay seconds and only while the player may move.
 */
using UnityEngine;

[RequireComponent (typeof (WakamolePlayer))]
[AddComponentMenu("Scripts/WakaMole/WakamoleHumanPlayer")]
public class WakamoleHumanPlayer : MonoBehaviour{
	
	private WakamoleManager manager;
	private WakamolePlayer player;
	private WiiRemote remote;
	private Vector3 directionMovement;
	public byte directionMovementFactor = 4;
	private float moveSpeed = 1;
	private float timeSleep;
	private float timeDelay = 0.07f;
	
	void Start(){
		manager = FindObjectOfType(typeof(WakamoleManager)) as WakamoleManager;
		player = GetComponent(typeof(WakamolePlayer)) as WakamolePlayer;
	}
	
	// the D-pad of the remote held sideways pushes the ball, as the CPU pushes it
	void Update(){
		if(manager.state == WakamoleManager.State.Running){
			// playerNumber runs 1 to 4, while remotes are numbered 0 to 3.
			remote = WiiInput.GetControllerState((uint)(player.playerNumber - 1));
			directionMovement = Vector3.zero;
			// When opposite buttons are both held, the later check wins: Right over Left, Down
			// over Up.
			if(remote.GetButton(WiiButton.Left)) directionMovement.x = -moveSpeed;
			if(remote.GetButton(WiiButton.Right)) directionMovement.x = moveSpeed;
			if(remote.GetButton(WiiButton.Up)) directionMovement.z = moveSpeed;
			if(remote.GetButton(WiiButton.Down)) directionMovement.z = -moveSpeed;
			
			if(player.isMoving && (Time.time - timeSleep) > timeDelay){
				player.SetDirection(directionMovement);
				// With the factor 4, each held axis pushes with 0.25.
				rigidbody.AddForce(directionMovement / directionMovementFactor, ForceMode.Force);
				timeSleep = Time.time;
			}
		}
	}
}
