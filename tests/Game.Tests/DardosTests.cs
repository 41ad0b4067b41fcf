/*
 * Plays the darts minigame. Started steps frames until the state reaches GamePlay, or until 20 s
 * of real time have passed. Throw points remote 0 at a balloon, holds A while the last
 * accelerometer axis swings to -2, releases, settles and waits a second. A balloon of the
 * thrower's colour gives 3, another colour 1, and the special one 5.
 */
using UnityEngine;
using Xunit;

public class DardosTests
{
	static DardosGameState Started(Session s)
	{
		DardosGameState game = Play.Find<DardosGameState>();
		while (game.gameState != DardosState.GamePlay && Time.realtimeSinceStartup < 20) s.Frame();
		return game;
	}

	// remote 0 points at the balloon, holds A, swings forward and lets go
	static void Throw(Session s, string balloon)
	{
		s.Step("point 0 @" + balloon);
		s.Step("press 0 A");
		s.Step("accel 0 0 0 -2");
		s.Step("release 0 A");
		s.Step("accel 0 0 0 0");
		s.Wait(1f);
	}

	[Fact]
	public void AHumanAndThreeCPUsPlayToTheEndAndThePlacesFollowTheScores()
	{
		Session s = FreePlay.Load("Dardos", 1, true, false, false, false);
		DardosGameState game = Started(s);
		Throw(s, "balloon_azul_1");
		Assert.True(game.playersScores[0] >= 3);
		s.Step("until-scene Ranking 80");

		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.True(game.playersScores[1] + game.playersScores[2] + game.playersScores[3] > 0);
		Menu menu = Play.Find<Menu>();
		// The places must equal dense places built from the final scores, and the result texts
		// must be those scores.
		Assert.Equal(FreePlay.Places(game.playersScores, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(game.playersScores, p => p.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void TheThrowersColourGivesThreeAnotherColourOneTheSpecialFive()
	{
		Session s = FreePlay.Load("Dardos", 1, true, true, true, true);
		DardosGameState game = Started(s);
		Throw(s, "balloon_azul_1");
		Assert.Equal(3, game.playersScores[0]);
		Throw(s, "balloon_rojo_2");
		Assert.Equal(4, game.playersScores[0]);
		Throw(s, "BalloonEspecial");
		// The three throws add up to 3 + 1 + 5 = 9.
		Assert.Equal(9, game.playersScores[0]);
	}

	[Fact]
	public void PoppingTheLastBalloonEndsTheGameAndTiesShareAPlace()
	{
		Session s = FreePlay.Load("Dardos", 1, true, true, true, true);
		DardosGameState game = Started(s);
		// Only balloon_rojo_2 is left, with ballonCount set to match, so popping it ends the game.
		foreach (GameObject b in GameObject.FindGameObjectsWithTag("Balloon"))
			if (b.name != "balloon_rojo_2") Object.Destroy(b.transform.parent.gameObject);
		game.ballonCount = 1;
		game.playersScores[1] = 3; game.playersScores[2] = 3; game.playersScores[3] = 1;
		// Player 0 gets 1 for another colour, giving scores 1, 3, 3, 1 and dense places 2, 1, 1,
		// 2. More than 30 s left on the timer shows the game ended early.
		Throw(s, "balloon_rojo_2");
		s.Step("until-scene Ranking 10");

		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.True(game.gameTimer.getRemainingTime() > 30);
		Assert.Equal(new byte[] { 2, 1, 1, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
