using UnityEngine;

// Index of TournamentData.playersScore: gold, silver, bronze (both spellings are in use).
public enum MedalType {
	gold = 0,
	Gold = 0,
	silver = 1,
	Silver = 1,
	bronce = 2,
	Bronze = 2
}
