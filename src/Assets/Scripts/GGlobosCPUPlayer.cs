using UnityEngine;
using System.Collections;

// The AI of a Guerra de Globos player: chases the nearest rival and throws when he stands at the balloon's reach,
// goes back to its own base to recharge when it is empty.
public class GGlobosCPUPlayer : MonoBehaviour {

	public GameObject[] obstacles = new GameObject[20];

	private MoveController controller;
	private GGlobosPlayer thisPlayer;
	private GGlobosGameState gameStateScript;
	private bool gameStop;

	// Tuning for the AI players
	private float smartDelayTime = 0.1f;
	private float throwDistance = 10.0f;
	private float baseDistance = 2.0f;

	void Start () {
		controller = GetComponent(typeof(MoveController)) as MoveController;
		thisPlayer = GetComponent(typeof(GGlobosPlayer)) as GGlobosPlayer;
		gameStateScript = FindObjectOfType(typeof(GGlobosGameState)) as GGlobosGameState;
		smartDelayTime = Random.Range(0.1f, 0.3f);
		StartCoroutine(DoPlay());
	}

	IEnumerator DoPlay() {
		while(!gameStop) {
			if(thisPlayer.GetBallonCount() == 0) {
				// Empty: back to the own base and recharge there
				Vector3 toBase = GetMyBase().position - transform.position;
				toBase.y = 0;
				if(toBase.magnitude > baseDistance) Run(toBase);
				else {
					controller.currentMovementType = MovementType.Idle;
					// once the balloons thrown have landed
					if(gameStateScript.activeBallonCountPlayers[thisPlayer.playerNumber] == 0) thisPlayer.ChargeBallons();
				}
			}
			else if(!thisPlayer.throwBalloon) {
				// Chase the nearest rival and throw when he is at reach
				Vector3 toRival = GetNearestRival().position - transform.position;
				toRival.y = 0;
				if(toRival.magnitude > throwDistance) Run(toRival);
				else {
					controller.currentMovementType = MovementType.Idle;
					transform.forward = toRival.normalized;
					thisPlayer.DoShotBalloon();
				}
			}
			else controller.currentMovementType = MovementType.Idle;
			yield return new WaitForSeconds(smartDelayTime);
		}
	}

	void Run(Vector3 direction) {
		controller.targetDirection = direction.normalized;
		controller.currentMovementType = MovementType.Running;
	}

	Transform GetMyBase() {
		for(int i = 0; i < gameStateScript.playerBases.Length; i++) {
			if(int.Parse(gameStateScript.playerBases[i].name.Substring(4,1)) == thisPlayer.playerNumber + 1) return gameStateScript.playerBases[i];
		}
		return transform;
	}

	Transform GetNearestRival() {
		Transform nearest = transform;
		float best = float.MaxValue;
		foreach(GameObject player in gameStateScript.players) {
			float dis = Vector3.Distance(player.transform.position, transform.position);
			if(player != gameObject && dis < best) {
				best = dis;
				nearest = player.transform;
			}
		}
		return nearest;
	}

	// Stop any actions when the game stop
	public void Stop(){
		gameStop = true;
		controller.currentMovementType = MovementType.Idle;
	}
}
