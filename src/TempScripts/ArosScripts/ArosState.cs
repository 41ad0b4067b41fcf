using UnityEngine;

// 0 is the state the game waits in until ArosGameMaster calls startGame(); WaitBomb is ArosGameMaster state 6 ("Scare").
public enum ArosState
{
	Intro = 1,
	Running,
	Finish,
	End,
	Stop,
	WaitBomb
}
