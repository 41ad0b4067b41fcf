/*
 * Plays the find-the-ball minigame. Load seats the players and sets the same humans on
 * CommonRemoteControl, Cursor fetches a player's cursor, and Pick points a remote at a capsule by
 * name and taps A. The tests watch timeToPick, turnNumber, each capsule's ownerPlayer (1-based, 0
 * for none) and the per-player scores across five rounds.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EncuentraLaBolitaTests
{
	// the scene as the selection screen leaves it: only the humans' cursors follow their remotes
	static EncuentraLaBolitaGameState Load(out Session s, params bool[] humans)
	{
		s = FreePlay.Load("EncuentraLaBolita", 1, humans);
		// Without this, CPU cursors would also follow their remotes.
		for (int i = 0; i < 4; i++) Play.Find<CommonRemoteControl>().humanPlayer[i] = humans[i];
		return Play.Find<EncuentraLaBolitaGameState>();
	}

	static EncuentraLaBolitaCursorBehavior Cursor(EncuentraLaBolitaGameState game, int player)
	{
		return (EncuentraLaBolitaCursorBehavior)game.playersObject[player].GetComponent(typeof(EncuentraLaBolitaCursorBehavior));
	}

	static void Pick(Session s, int remote, EncuentraLaBolitaCapsuleBehavior capsule)
	{
		s.Step("point " + remote + " @" + capsule.name);
		s.Step("tap " + remote + " A");
	}

	[Fact]
	public void AHumanAndThreeCPUsPickFiveRoundsAndThePlacesFollowTheTotals()
	{
		Session s;
		EncuentraLaBolitaGameState game = Load(out s, true, false, false, false);
		EncuentraLaBolitaCursorBehavior me = Cursor(game, 0);
		int expected = 0, round = 0;
		while (!s.Ended && Application.loadedLevelName == "EncuentraLaBolita" && Time.realtimeSinceStartup < 120)
		{
			s.Frame();
			// Skips frames until picking is open in a round not yet handled; turnNumber marks the
			// round so that each round is picked once.
			if (!game.timeToPick || me.alreadyPick || round == game.turnNumber) continue;
			round = game.turnNumber;
			while (!me.alreadyPick) Pick(s, 0, System.Array.Find(game.capsulas, c => !c.alreadyUsed));
			// Player 0's capsule has ownerPlayer 1. Its candies are summed round by round to check
			// player1CurrentScore at the end.
			expected += System.Array.Find(game.capsulas, c => c.ownerPlayer == 1).myCandies;
		}

		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.Equal(5, round);
		Assert.Equal(expected, game.player1CurrentScore);
		Assert.Equal(FreePlay.Places(game.playersScore, true, true), Play.Find<Menu>().GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(game.playersScore, p => p.ToString()), Play.Find<Menu>().GetLastResult());
	}

	[Fact]
	public void FourCPUsEachPickAFreeCapsuleEveryRound()
	{
		Session s;
		EncuentraLaBolitaGameState game = Load(out s, false, false, false, false);
		int rounds = 0;
		while (!s.Ended && Application.loadedLevelName == "EncuentraLaBolita" && Time.realtimeSinceStartup < 120)
		{
			s.Frame();
			// Waits until all four CPUs have picked, then checks that the owners are exactly 1 to
			// 4, so no capsule is shared.
			if (!game.timeToPick || game.numOfCapsulesSelected < 4) continue;
			List<int> owners = new List<int>();
			foreach (EncuentraLaBolitaCapsuleBehavior c in game.capsulas) if (c.ownerPlayer != 0) owners.Add(c.ownerPlayer);
			owners.Sort();
			Assert.Equal(new[] { 1, 2, 3, 4 }, owners);
			// A round counts once, because the next loop waits for picking to close.
			rounds++;
			while (game.timeToPick) s.Frame();
		}
		Assert.Equal(5, rounds);
		Assert.Equal("Ranking", Application.loadedLevelName);
	}

	[Fact]
	public void AnOwnedCapsuleCannotBeTakenAndANewPickReleasesTheOldOne()
	{
		Session s;
		EncuentraLaBolitaGameState game = Load(out s, true, true, true, true);
		while (!game.timeToPick) s.Frame();
		EncuentraLaBolitaCapsuleBehavior first = game.capsulas[0], second = game.capsulas[1];
		Pick(s, 0, first);
		// The capsule is already player 0's, so player 1's pick is refused and its cursor stays
		// unpicked.
		Pick(s, 1, first);
		Assert.Equal(1, first.ownerPlayer);
		Assert.False(Cursor(game, 1).alreadyPick);

		// A new pick by the same remote releases the first capsule and leaves the selection count
		// at 1.
		Pick(s, 0, second);
		Assert.Equal(0, first.ownerPlayer);
		Assert.False(first.alreadyUsed);
		Assert.Equal(1, second.ownerPlayer);
		Assert.Equal(second.myCandies, game.player1Score);
		Assert.Equal(1, game.numOfCapsulesSelected);
	}

	[Fact]
	public void EqualTotalsShareAPlace()
	{
		Session s;
		EncuentraLaBolitaGameState game = Load(out s, true, true, true, true);
		while (!game.timeToPick) s.Frame();
		game.player1CurrentScore = 7; game.player2CurrentScore = 4; game.player3CurrentScore = 7; game.player4CurrentScore = 4;
		// A turnNumber past numberOfRounds ends the game. Totals 7, 4, 7, 4 give dense places 1,
		// 2, 1, 2.
		game.turnNumber = game.numberOfRounds + 1;
		s.Step("until-scene Ranking 20");

		Assert.Equal(new byte[] { 1, 2, 1, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
