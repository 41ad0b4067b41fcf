/*
 * Plays the ice-cream minigame. Started steps frames until readyToPlay, or until 20 s of real time
 * have passed, and each shake step counts as one sip worth 5 points. The game ends when someone
 * reaches 100, before the timer's Limit, and winner holds a 1-based player number.
 */
using UnityEngine;
using Xunit;

public class FrioCerebralTests
{
	static FrioCerebralGameState Started(Session s)
	{
		FrioCerebralGameState game = Play.Find<FrioCerebralGameState>();
		while (!game.readyToPlay && Time.realtimeSinceStartup < 20) s.Frame();
		return game;
	}

	[Fact]
	public void AHumanAndThreeCPUsEatUntilACPUEmptiesItsConeAndThePlacesFollowTheSips()
	{
		Session s = FreePlay.Load("FrioCerebral", 1, true, false, false, false);
		FrioCerebralGameState game = Started(s);
		s.Step("shake 0");
		Assert.Equal(5, game.playersScore[0]);
		s.Step("until-scene Ranking 70");

		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.True(Time.realtimeSinceStartup < game.timerManager.Limit);
		// winner is 1-based, hence winner - 1.
		Assert.Equal(100, game.playersScore[game.winner - 1]);
		byte[] places = Play.Find<Menu>().GetPlayersPosition();
		Assert.Equal(1, places[game.winner - 1]);
		Assert.Equal(FreePlay.Places(game.playersScore, true, true), places);
		Assert.Equal(System.Array.ConvertAll(game.playersScore, p => p.ToString()), Play.Find<Menu>().GetLastResult());
	}

	[Fact]
	public void EqualSipCountsShareAPlace()
	{
		Session s = FreePlay.Load("FrioCerebral", 1, true, true, true, true);
		Started(s);
		s.Step("shake 0");
		// One sip each for players 0 and 1 gives 5, 5, 0, 0 and places 1, 1, 2, 2.
		s.Step("shake 1");
		s.Step("until-scene Ranking 70");

		Assert.Equal(new byte[] { 1, 1, 2, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void AFrozenPlayersSipsDoNotCountUntilTheFaceIsWarmAgain()
	{
		Session s = FreePlay.Load("FrioCerebral", 1, true, true, true, true);
		FrioCerebralGameState game = Started(s);
		FrioCerebralPlayerActions player = (FrioCerebralPlayerActions)game.players[0].GetComponent(typeof(FrioCerebralPlayerActions));
		while (!player.brainFreeze) s.Step("shake 0");
		// Player 0 shakes until frozen, then a further shake must leave the score unchanged.
		int frozenScore = player.score;
		s.Step("shake 0");
		Assert.Equal(frozenScore, player.score);

		// Taps button 1 every 0.15 s until the freeze ends, with a 40 s real-time cap. The face's
		// red must be back to 0.3 or more, and the next sip adds 5 again.
		while (player.brainFreeze && Time.realtimeSinceStartup < 40) { s.Step("tap 0 1"); s.Wait(0.15f); }
		Assert.False(player.brainFreeze);
		Assert.True(player.playerFace.color.r >= 0.3f);
		s.Step("shake 0");
		Assert.Equal(frozenScore + 5, player.score);
	}
}
