// The cup's final, the tug of war, loaded directly after the boot with the cup's medals set; remote 0 is
// the only human and does not pull.
using System;
using UnityEngine;
using Xunit;

public class JalaLaCuerdaTests
{
	// medals[p] = gold, silver, bronze of player p; runs the final to its end and gives the cup's medal table
	static byte[,] Final(int[][] medals, Action<JalalacuerdaGame> whilePlaying)
	{
		Session s = Play.Start(Play.NewSave());
		s.Frame();
		GameStateMaster master = Play.Find<GameStateMaster>();
		// Seat i gets i; only seat 0 is human.
		for (byte i = 0; i < 4; i++) master.setPlayer(i, i, i == 0);
		TournamentManager cup = Play.Find<TournamentManager>();
		cup.NewTournament(10);
		for (byte p = 0; p < 4; p++)
			for (byte k = 0; k < 3; k++)
				for (int n = 0; n < medals[p][k]; n++) cup.PlayerGetMedal(p, k);
		Application.LoadLevel("JalaLaCuerda");
		s.Wait(10);
		whilePlaying(Play.Find<JalalacuerdaGame>());
		s.Step("until-scene FinalRanking 60");
		Assert.Equal("FinalRanking", Application.loadedLevelName);
		return cup.RetrieveScores();
	}

	/// <summary>
	/// Gold 4, silver 2, bronze 1: 2,0,1 is 9.
	/// </summary>
	static int Points(byte[,] t, int p) { return t[p, 0] * 4 + t[p, 1] * 2 + t[p, 2]; }

	[Fact]
	public void TheLeaderPullsAloneAndWhenTheTeamWinsItsPointsAreWrittenBack()
	{
		// points 9, 2, 4, 1: the human leader pulls alone and does not pull, the team wins
		byte[,] table = Final(new[] { new[] { 2, 0, 1 }, new[] { 0, 1, 0 }, new[] { 1, 0, 0 }, new[] { 0, 0, 1 } },
			game => Assert.Equal(0, game.AlonePlayer.playerIndex));
		// The human leader does not pull, so the leader loses points.
		Assert.True(Points(table, 0) < 9);
		// Points move between players but the total of 9 + 2 + 4 + 1 = 16 is kept.
		Assert.Equal(16, Points(table, 0) + Points(table, 1) + Points(table, 2) + Points(table, 3));
		for (int p = 0; p < 4; p++)
			Assert.True(table[p, 1] < 2 && table[p, 2] < 2);
	}

	[Fact]
	public void WhenTheLeaderHoldsTheRopeNoPointPassesAndTheTableStays()
	{
		// a CPU leader pulls alone against two CPUs and the human who does not pull: the rope never goes the team's way
		int[][] medals = { new[] { 0, 0, 3 }, new[] { 2, 1, 0 }, new[] { 1, 0, 0 }, new[] { 0, 1, 1 } };
		byte[,] table = Final(medals, game =>
		{
			// Player 1 leads with 10 points against 3, 4 and 3.
			Assert.Equal(1, game.AlonePlayer.playerIndex);
			Assert.Equal(10, game.AlonePlayer.medals);
		});
		for (int p = 0; p < 4; p++)
			for (int k = 0; k < 3; k++)
				Assert.Equal(medals[p][k], table[p, k]);
	}
}
