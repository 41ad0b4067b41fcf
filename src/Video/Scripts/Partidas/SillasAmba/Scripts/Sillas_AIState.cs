using UnityEngine;

// What a SillasChair is doing.
public enum Sillas_AIState {
	/// <summary>
	/// Waiting is 0, so an unassigned state field starts as Waiting.
	/// </summary>
	Waiting,
	StartFlying,
	Moving,
	StartLanding,
	Landing
}
