/*
 * Tests the foosball game in free play. Each test loads the game, and Playing steps frames until
 * the state is GamePlay and a ball exists. Rod reads the FutbolitoPlayer on a rod, and Shoot moves
 * the ball straight into a goal. The asserts cover the human working two rods, a goal scoring for
 * one team only, and the match ending at the required score with both team members sharing the
 * places and score.
 */
using UnityEngine;
using Xunit;

public class FutbolitoTests
{
	static FutbolitoGameState Playing(Session s)
	{
		FutbolitoGameState state = Play.Find<FutbolitoGameState>();
		while (state.gameState != FutbolitoState.GamePlay || state.currentBall == null) s.Frame();
		return state;
	}

	static FutbolitoPlayer Rod(FutbolitoGameState state, int r) { return (FutbolitoPlayer)state.players[r].GetComponent(typeof(FutbolitoPlayer)); }

	// the ball put into the goal at that end of the table
	static void Shoot(Session s, FutbolitoGameState state, float x)
	{
		// Sets the position directly rather than pushing the ball; the 0.1 wait gives the goal
		// time to register.
		state.currentBall.transform.position = new Vector3(x, 2.5f, 0f);
		s.Wait(0.1f);
	}

	[Fact]
	public void TheHumanWorksTwoRodsAndThePlacesFollowTheTeamScores()
	{
		Session s = FreePlay.Load("Futbolito", 0, true, false, false, false);
		FutbolitoGameState state = Playing(s);
		Assert.Equal(0, Rod(state, 2).playerNumber);
		Assert.Equal(0, Rod(state, 3).playerNumber);
		float z = state.players[2].transform.position.z;
		// Tilts, presses and releases A, then tilts the other way; the asserts expect rod 2
		// further along z and its angle at 80.
		s.Run(new[] { "accel 0 0 -1 0", "press 0 A", "wait 0.3", "release 0 A", "accel 0 1 0 0", "wait 0.3" });
		Assert.True(state.players[2].transform.position.z > z);
		Assert.Equal(80f, Rod(state, 2).currentAngle);
		s.Step("until-scene Ranking 80");

		Menu menu = Play.Find<Menu>();
		Assert.Equal(System.Array.ConvertAll(state.playersScores, x => x.ToString()), menu.GetLastResult());
		Assert.Equal(FreePlay.Places(state.playersScores, true, true), menu.GetPlayersPosition());
	}

	[Fact]
	public void ABallInAGoalScoresOnceForThatGoalsTeam()
	{
		Session s = FreePlay.Load("Futbolito", 0, false, false, false, false);
		FutbolitoGameState state = Playing(s);
		// Per the asserts, the end at x = 9.5 credits team 2.
		Shoot(s, state, 9.5f);
		s.Wait(0.5f);

		Assert.Equal(0, state.scoreTeam1);
		Assert.Equal(1, state.scoreTeam2);
		// the goal's banner flashes in the middle of the screen
		Assert.Contains(Host.Draws, d => d.StartsWith("texture Gol_ES_") && !d.EndsWith(", 0, 0)"));
	}

	[Fact]
	public void ReachingTheRequiredScoreEndsTheGameAndBothMembersOfATeamShareItsGoals()
	{
		Session s = FreePlay.Load("Futbolito", 0, true, false, false, false);
		FutbolitoGameState state = Playing(s);
		// One goal short of the required score, so the single shot below ends the match.
		state.scoreTeam1 = state.requiredScore - 1;
		int team1a = Rod(state, 0).playerNumber, team1b = Rod(state, 2).playerNumber;
		Shoot(s, state, -9.5f);
		s.Step("until-scene Ranking 10");

		Assert.Equal("Ranking", Application.loadedLevelName);
		byte[] places = Play.Find<Menu>().GetPlayersPosition();
		string[] scores = Play.Find<Menu>().GetLastResult();
		for (int p = 0; p < 4; p++)
		{
			// Rods 0 and 2 belong to team 1; here those players place 1st with "3" and the others
			// 2nd with "0".
			bool team1 = p == team1a || p == team1b;
			Assert.Equal(team1 ? 1 : 2, places[p]);
			Assert.Equal(team1 ? "3" : "0", scores[p]);
		}
	}
}
