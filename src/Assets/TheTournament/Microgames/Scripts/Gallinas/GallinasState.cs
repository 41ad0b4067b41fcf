using UnityEngine;

// The steps of GallinasGameState, in the order it counts them with ++.
public enum GallinasState
{
	Preload,
	Intro,
	GamePlay,
	Finish,
	Stop,
	End
}
