using UnityEngine;

// The player's index: its remote (uint) and its prize particles' colour (int).
public enum CazaTesorosPlayerEnum {
	player1,
	player2,
	player3,
	player4
}
