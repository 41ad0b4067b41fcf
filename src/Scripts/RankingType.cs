/*
 * Names the two kinds of ranking, FreeGame and TournamentGame.
 */
using UnityEngine;

public enum RankingType {
	FreeGame,
	TournamentGame
}
