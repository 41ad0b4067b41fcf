using UnityEngine;

/// <summary>
/// States of the Tournament Camera
/// </summary>
public enum TournamentCameraState {
	Idle,
	ZoomIn,
	Moving,
	Paning,
	CenterOnCharacter
}
