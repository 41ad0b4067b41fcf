using UnityEngine;

// The rows of TournamentData.gameList: habilidad, destreza, locura, desafio, punteria.
public enum GamesCategory {
	Hability,
	Skill,
	Frenzy,
	Challege,
	Aim
}
