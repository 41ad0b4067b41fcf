using UnityEngine;

// Steps of ParesGameState, in the order it counts them with ++.
public enum ParesState {
	Fade,
	Instruction,
	Intro,
	Start,
	In_Play,
	Finish,
	Stop
}
