/*
 * Checks the Pozole sip-count minigame through a Session. Playing waits for the game clock, and
 * the tests shake remotes to add sips, then compare playersScore with the ranking the menu shows.
 */
using UnityEngine;
using Xunit;

public class PozoleTests
{
	static PozoleGameState Playing(Session s)
	{
		PozoleGameState game = Play.Find<PozoleGameState>();
		while (!game.gotTheTime && Time.realtimeSinceStartup < 20) s.Frame();
		return game;
	}

	[Fact]
	public void TheHumanSipsByShakingAndThePlacesFollowTheSipCounts()
	{
		Session s = FreePlay.Load("Pozole", 0, true, false, false, false);
		PozoleGameState game = Playing(s);
		s.Step("shake 0");
		// One shake adds five sips.
		Assert.Equal(5, game.playersScore[0]);
		s.Step("until-scene Ranking 60");

		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(game.playersScore, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(game.playersScore, p => p.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void TheFirstPastFiftySipsEndsTheRoundBeforeTheClockAndEqualCountsShareAPlace()
	{
		Session s = FreePlay.Load("Pozole", 0, true, true, true, true);
		PozoleGameState game = Playing(s);
		while (!game.theresAWinner && Time.time < game.finishTime) s.Step("shake 2");
		s.Frame();

		Assert.True(game.currentState >= 3);
		// The winner was found at least 5 s before finishTime, so the clock did not end the round.
		Assert.True(Time.time < game.finishTime - 5);
		Assert.Equal(new int[] { 0, 0, 50, 0 }, game.playersScore);
		s.Step("until-scene Ranking 20");
		// The three players at 0 share second place.
		Assert.Equal(new byte[] { 2, 2, 1, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void NoSipCountsWhileTheMouthIsHot()
	{
		Session s = FreePlay.Load("Pozole", 0, true, true, true, true);
		PozoleGameState game = Playing(s);
		PozolePlayerActions player = (PozolePlayerActions)game.players[0].GetComponent(typeof(PozolePlayerActions));
		s.Step("shake 0");
		s.Step("shake 0");
		s.Step("shake 0");
		Assert.True(player.hot);
		// Three shakes give 11 and heat the mouth, and a fourth shake then adds nothing.
		Assert.Equal(11, game.playersScore[0]);
		s.Step("shake 0");
		Assert.Equal(11, game.playersScore[0]);

		// Once 1 + steamDuration seconds have passed, a shake adds five again, taking 11 to 16.
		s.Wait(1 + game.steamDuration);
		s.Step("shake 0");
		Assert.Equal(16, game.playersScore[0]);
	}
}
