using UnityEngine;

// CazaTesorosGameState goes through them in order (gameState + 1, SetGameState(int)).
public enum CazaTesoroState {
	Intro,
	GamePlay,
	Finish,
	Stop
}
