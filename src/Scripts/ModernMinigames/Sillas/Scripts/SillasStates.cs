using UnityEngine;

// The states of a Sillas game.
public enum SillasStates {
	/// <summary>
	/// Numbered in declaration order, from Ready 0 to Finish 6.
	/// </summary>
	Ready,
	Running,
	Waiting,
	PreparingGUI,
	WaitingStart,
	StartRunning,
	Finish
}
