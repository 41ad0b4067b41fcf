/*
 * States of the Avion minigame; Paused and Win are numbered after Finish.
 */
using UnityEngine;

public enum AvionState {
	Intro,
	Playing,
	Finish,
	Paused,
	Win
}
