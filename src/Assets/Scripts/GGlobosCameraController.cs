using UnityEngine;

// Enabled once the intro camera has arrived: keeps the players' middle in view.
public class GGlobosCameraController : MonoBehaviour {

	private GGlobosGameState gameState;

	void Start () {
		gameState = FindObjectOfType(typeof(GGlobosGameState)) as GGlobosGameState;
	}

	void LateUpdate () {
		Vector3 middle = Vector3.zero;
		foreach(GameObject player in gameState.players) middle += player.transform.position / gameState.players.Length;
		transform.LookAt(middle);
	}
}
