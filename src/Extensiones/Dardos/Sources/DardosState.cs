using UnityEngine;

// 0 is the state the field starts in: DardosGameMaster hands over with SetGameState(1) after the intro.
public enum DardosState
{
	Intro = 1,
	GamePlay,
	Finish,
	Stop,
	End
}
