using UnityEngine;

// Rufino's idle animations (cast from Random.Range).
public enum GameMasterAnimations {
	Idle1,
	Idle2,
	IdleRisa
}
