/*
 * Checks the Sillas chair minigame. It covers a scripted human run to a chair, one round of CPU
 * players timed through SillasGameState's Running and Waiting states, and a forced tie in the
 * ranking.
 */
using UnityEngine;
using Xunit;

public class SillasTests
{
	[Fact]
	public void TheHumanRunsToAChairSitsAndTheRankingFollowsTheScores()
	{
		Session s = FreePlay.Load("Sillas", 0, true, false, false, false);
		SillasGameState state = Play.Find<SillasGameState>();
		// About 3.8 s in, remote 0 holds UP and LEFT for 0.8 s, then 4.5 s pass before the checks.
		s.Run(new[] { "wait 3.8", "press 0 UP", "press 0 LEFT", "wait 0.8", "release 0 UP", "release 0 LEFT", "wait 4.5" });
		Assert.Equal(SillasAISelect.Sitting, state.players[0].State);
		Assert.Equal(1, state.scores[0]);

		s.Step("until-scene Ranking 120");
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(state.scores, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(state.scores, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void TheRoundEndsOnceEveryChairIsTakenAndTheFakeChairGivesNoPoint()
	{
		Session s = FreePlay.Load("Sillas", 0, false, false, false, false);
		SillasGameState state = Play.Find<SillasGameState>();
		while (state.state != SillasStates.Running) s.Frame();
		float start = Time.time;
		while (state.state != SillasStates.Waiting) s.Frame();
		float stop = Time.time;
		// The Running phase lasted at least roundTime.
		Assert.True(stop - start >= state.roundTime);
		while (state.state == SillasStates.Waiting) s.Frame();

		// The Waiting phase ended in under half of waitTime.
		Assert.True(Time.time - stop < state.waitTime / 2);
		foreach (SillasChair chair in Object.FindObjectsOfType(typeof(SillasChair)))
		{
			SillasPlayer owner = (SillasPlayer)GameObject.Find(chair.owner).GetComponent(typeof(SillasPlayer));
			// playerNumber is used as the index as it stands. A real chair gives its owner 1 point
			// and the fake chair 0.
			Assert.Equal(chair.real ? 1 : 0, state.scores[owner.playerNumber]);
		}
	}

	[Fact]
	public void EqualScoresShareAPlace()
	{
		Session s = FreePlay.Load("Sillas", 0, false, false, false, false);
		SillasGameState state = Play.Find<SillasGameState>();
		while (state.state != SillasStates.Finish) s.Frame();
		// These scores are set at Finish: both 3s first, the 1 second, the 0 third.
		state.scores = new int[] { 1, 3, 3, 0 };
		s.Step("until-scene Ranking 20");

		Assert.Equal(new byte[] { 2, 1, 1, 3 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
