using UnityEngine;
using System.Collections;

// A treasure hunter: digs the hole under its trigger and keeps its points.
// Points per prize, by EnumCazaTesorosTypeHole: Null, Nothing, Coin, Rubi, Diamond, SpecialTreasure.
public class CazaTesorosPlayer : MonoBehaviour {
	public CazaTesorosPlayerEnum thisPlayer;
	public bool isActive;					// digging: human and CPU input wait
	public CazaTesorosColliderManager collisionControl;
	public int[] prizePoints = {0, 0, 10, 25, 50, 100};
	public float digTime = 0.3f;
	private int score;
	private CazaTesorosGameState gameState;
	private MoveController controller;

	void Start() {
		collisionControl = (CazaTesorosColliderManager)GetComponentInChildren(typeof(CazaTesorosColliderManager));
		gameState = (CazaTesorosGameState)GameObject.Find("GameState").GetComponent(typeof(CazaTesorosGameState));
		controller = (MoveController)GetComponent(typeof(MoveController));
	}

	public void Dig() {
		if (collisionControl.digTarget == null) return;
		CazaTesorosHole hole = collisionControl.objCazaTesorosHole;
		bool wasClosed = hole.enabledHole;
		hole.ChangeStateHole(thisPlayer);
		collisionControl.UpdateTexture();
		if (wasClosed && !hole.enabledHole) {
			score += prizePoints[(int)hole.thisTypeHole];
			gameState.UpdateScores(thisPlayer, score);
		}
		StartCoroutine(DoDig());
	}

	IEnumerator DoDig() {
		isActive = true;
		controller.currentMovementType = MovementType.Idle;
		yield return new WaitForSeconds(digTime);
		isActive = false;
	}
}
