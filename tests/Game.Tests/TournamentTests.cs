// The cup's board, loaded directly after the boot: one human (remote 0) and three CPU players.
using System;
using UnityEngine;
using Xunit;

public class TournamentTests
{
	// Boots, picks the players and a small cup as the character selection does; a cup under way has its pawns on squares.
	static Session Board(int throwCheat, byte[] squares = null)
	{
		Session s = Play.Start(Play.NewSave());
		s.Frame();
		GameStateMaster master = Play.Find<GameStateMaster>();
		// The third argument is true only for seat 0, the one human on remote 0.
		for (byte i = 0; i < 4; i++) master.setPlayer(i, i, i == 0);
		Play.Find<Menu>().SetGameMode(true);
		TournamentManager cup = Play.Find<TournamentManager>();
		cup.NewTournament(10);
		if (squares != null)
		{
			cup.startedTournament = true;
			// squares[p] is player p's square; only a cup under way has its pawns placed.
			for (byte p = 0; p < 4; p++) cup.UpdatePlayerPlaces(squares[p], p);
		}
		Application.LoadLevel("Tournament");
		s.Frame();
		// Set after the scene loads, once the board manager exists. A cheat of n walks n + 1
		// squares: 3 walks four, 4 walks five, 7 walks eight.
		Play.Find<TournamentGameManager>().nextThrowCheat = throwCheat;
		return s;
	}

	// Runs, the human pressing A now and then, until the board is left or the time is over.
	static void PlayUntil(Session s, float seconds, Func<bool> done)
	{
		// Advances in 0.5 s steps with a tap each time. Stops when done() holds, the time is
		// spent, or the scene is no longer Tournament.
		for (float t = 0; t < seconds && !done() && Application.loadedLevelName == "Tournament"; t += 0.5f)
		{
			s.Wait(0.5f);
			s.Step("tap 0 A");
		}
	}

	static int Square(int player) { return Play.Find<TournamentManager>().GetPlayersPlaces()[player]; }

	[Fact]
	public void FirstCupShowsInstructionsRollsTheStartingDiceAndAThrowClimbsALadder()
	{
		Session s = Board(3);
		TournamentGameManager board = Play.Find<TournamentGameManager>();
		s.Wait(9);
		Assert.EndsWith("Instrucciones 1", board.instructionTextures.texture.name);
		Assert.True(board.instructionTextures.enabled);
		PlayUntil(s, 60, () => board.currentState == TournamentGameState.WaitingCamera);
		int first = Play.Find<TournamentManager>().CurrentPlayer();
		// four squares to square 4, the ladder up to 15
		PlayUntil(s, 60, () => Play.Find<TournamentManager>().CurrentPlayer() != first && board.currentState == TournamentGameState.WaitingRoulette);
		// Square 4 climbs the ladder to 15, both in the cup's record and on the board's pawn.
		Assert.Equal(15, Square(first));
		Assert.Equal(15, board.players[first].currentSquare);
	}

	[Fact]
	public void SquaresGiveAMedalStealOneSendDownASnakeGiveAToyPieceAndFourTurnsEndTheRound()
	{
		// each throw walks five squares: 35 to the medal at 40, 41 to the steal at 46, 31 to 36 (a snake down to 28), 45 to the toy at 50
		Session s = Board(4, new byte[] { 35, 41, 31, 45 });
		TournamentManager cup = Play.Find<TournamentManager>();
		cup.PlayerGetMedal(1, 0);
		PlayUntil(s, 200, () => false);
		Assert.Equal("GenericINS", Application.loadedLevelName);
		byte[,] medals = cup.RetrieveScores();
		Assert.Equal(1, medals[0, 0]);
		Assert.Equal(0, medals[1, 0]);
		Assert.Equal(new byte[] { 40, 46, 28, 50 }, cup.GetPlayersPlaces());
		Assert.Equal(1, cup.GetToys()[3]);
		// After four turns the round ends and the first minigame is loaded through GenericINS.
		Assert.Equal(1, cup.CurrentGame());
	}

	[Fact]
	public void TheLastToyPieceCompletesTheToyAndGivesOneMedal()
	{
		// the fourth player already has a piece and walks 45 to the toy at 50, which completes it
		Session s = Board(4, new byte[] { 35, 41, 31, 45 });
		TournamentManager cup = Play.Find<TournamentManager>();
		cup.GetToys()[3] = 1;
		PlayUntil(s, 200, () => false);
		// Landing on the toy with one piece already held brings the count back to 0 and gives one
		// medal.
		Assert.Equal(0, cup.GetToys()[3]);
		Assert.Equal(1, cup.RetrieveScores()[3, 0]);
	}

	[Fact]
	public void PassingTheStartGivesALapMedalAndAMinigameSquareUnlocksTheGameItDraws()
	{
		// 50 + 8 squares: past the start to the minigame square 5
		Session s = Board(7, new byte[] { 50, 0, 0, 0 });
		TournamentManager cup = Play.Find<TournamentManager>();
		PlayUntil(s, 120, () => false);
		Assert.Equal("GenericINS", Application.loadedLevelName);
		// 50 + 8 passes the start and lands on square 5.
		Assert.Equal(5, Square(0));
		Assert.Equal(1, cup.RetrieveScores()[0, 0]);
		string game = Play.Find<GameStateMaster>().levelToBeLoaded;
		// gamesUnblock is indexed by the game's position in this list of names. The drawn game's
		// entry must be 1.
		Assert.Equal(1, Play.Find<GameOptions>().getOptionsData().gamesUnblock[Array.IndexOf(new[] { "Animalario", "Aros", "Barrilancha", "Gallinas", "Dianas", "LaTraes", "Pinata", "Porquiza", "Sumo", "Vacas", "Avion", "Pozole", "Dardos", "GuerraGlobos", "Inflado", "FrioCerebral", "Globos", "Pinata2", "Sillas", "Wakamole", "Ralnevex", "CanonRuso", "Tendedero", "Futbolito", "Panes", "EncuentraLaBolita", "Fruits", "Lince", "SaltaLaCuerda", "CazaTesoros", "SlotMachine", "Pares" }, game)]);
	}

	[Fact]
	public void TheDrawNeverRepeatsAPlayedGameAndTheCupEndsAfterItsGames()
	{
		Session s = Board(0);
		TournamentManager cup = Play.Find<TournamentManager>();
		// Replaces the 10-game cup Board made with one of 15.
		cup.NewTournament(15);
		var drawn = new System.Collections.Generic.HashSet<int>();
		for (int i = 0; i < 15; i++)
		{
			byte[] g = cup.LoadNextGame();
			// g[0] * 6 + g[1] is unique while g[1] stays below 6, so {2, 3} maps to 15. Add
			// returns false on a repeated game.
			Assert.True(drawn.Add(g[0] * 6 + g[1]));
		}
		// After all 15 games are drawn the cup reports itself finished.
		Assert.True(cup.FinishTournament());
		cup.startedTournament = true;
		Application.LoadLevel("Tournament");
		// With the cup finished, the board must lead straight to the ranking.
		s.Step("until-scene RankingLoading 30");
		Assert.Equal("RankingLoading", Application.loadedLevelName);
	}
}
