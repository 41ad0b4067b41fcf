/*
 * Checks the Ralnevex minigame by reading RalnevexGameState and the menu's places. It covers a
 * full run of CPU players, a scripted hit from remote 1 in two player states, and a forced tie.
 */
using UnityEngine;
using Xunit;

public class RalnevexTests
{
	[Fact]
	public void FourCPUsPlayFourRoundsAndTheRankingFollowsTheScores()
	{
		Session s = FreePlay.Load("Ralnevex", 3, false, false, false, false);
		RalnevexGameState state = Play.Find<RalnevexGameState>();
		s.Step("until-scene Ranking 120");

		Assert.Equal("Ranking", Application.loadedLevelName);
		// currentTurn is zero-based, so 3 means the fourth round has been played.
		Assert.Equal(4, state.currentTurn + 1);
		int[] scores = state.playersScore;
		// The four scores add up to 4, one point for each round.
		Assert.Equal(4, scores[0] + scores[1] + scores[2] + scores[3]);
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(scores, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(scores, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void OnlyAHitWhileTheVictimSitsCounts()
	{
		Session s = FreePlay.Load("Ralnevex", 0, true, true, true, true);
		RalnevexGameState state = Play.Find<RalnevexGameState>();
		s.Wait(8f);
		Assert.Equal(GameStateID.PlayingStateID, state.gameStateID);
		s.Step("point 1 @ColliderTarget");

		// In ChangePlayer the tap must change nothing: the scores stay all zero, as new int[4] is,
		// and the state is kept.
		state.ralnevexPlayerState = RalnevexPlayerState.ChangePlayer;
		s.Step("tap 1 A");
		s.Wait(2f);
		Assert.Equal(new int[4], state.playersScore);
		Assert.Equal(RalnevexPlayerState.ChangePlayer, state.ralnevexPlayerState);

		state.ralnevexPlayerState = RalnevexPlayerState.InitialPlayer;
		// In InitialPlayer the same tap gives player 2 (index 1) a point and moves the state to
		// FinishPlayer.
		s.Step("tap 1 A");
		s.Wait(1f);
		Assert.Equal(new int[] { 0, 1, 0, 0 }, state.playersScore);
		Assert.Equal(RalnevexPlayerState.FinishPlayer, state.ralnevexPlayerState);
	}

	[Fact]
	public void EqualScoresShareAPlace()
	{
		Session s = FreePlay.Load("Ralnevex", 0, true, true, true, true);
		RalnevexGameState state = Play.Find<RalnevexGameState>();
		s.Wait(8f);
		state.playersScore = new int[] { 0, 3, 3, 1 };
		// Setting GameOverStateID ends the round with the forced scores: both 3s first, the 1
		// second, the 0 third.
		state.gameStateID = GameStateID.GameOverStateID;
		s.Step("until-scene Ranking 20");

		Assert.Equal(new byte[] { 3, 1, 1, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
