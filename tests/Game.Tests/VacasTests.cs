/*
 * Drives the Vacas scene through a Session and checks results against the player objects it finds
 * there. Players() puts each VacasPlayer in its playerNumber slot, which is used as a 0-based
 * index. One test plays a whole round and compares the Ranking menu with FreePlay.Places. One test
 * overwrites scores to check ties. One test checks that a jump or a run scores nothing on its own.
 */
using UnityEngine;
using Xunit;

public class VacasTests
{
	static VacasPlayer[] Players()
	{
		VacasPlayer[] p = new VacasPlayer[4];
		// Any playerNumber outside 0 to 3 would throw here, and a slot stays null if no player has
		// that number.
		foreach (VacasPlayer v in Object.FindObjectsOfType(typeof(VacasPlayer))) p[v.playerNumber] = v;
		return p;
	}

	[Fact]
	public void FourTurnsThenThePlacesFollowTheCowsKnockedDown()
	{
		Session s = FreePlay.Load("Vacas", 0, false, false, false, false);
		VacasPlayer[] players = Players();
		s.Step("until-scene Ranking 200");

		int[] scores = System.Array.ConvertAll(players, p => p.score);
		Assert.Contains(scores, x => x > 0);
		Menu menu = Play.Find<Menu>();
		// The menu's places must match the places FreePlay.Places derives from the same scores.
		Assert.Equal(FreePlay.Places(scores, true, true), menu.GetPlayersPosition());
		// The last result is each score as text, in player order.
		Assert.Equal(System.Array.ConvertAll(scores, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void EqualCowCountsShareAPlaceAndTheNextIsOneMore()
	{
		Session s = FreePlay.Load("Vacas", 0, false, false, false, false);
		VacasPlayer[] players = Players();
		VacasGameState state = Play.Find<VacasGameState>();
		while (!players[3].enabled) s.Frame();
		while (state.state != 3) s.Frame();
		int[] scores = { 5, 9, 5, 2 };
		for (int i = 0; i < 4; i++) players[i].score = scores[i];
		s.Step("until-scene Ranking 10");

		// With scores 5, 9, 5 and 2, the 9 is first, both 5s share second, and the 2 is third, not
		// fourth.
		Assert.Equal(new byte[] { 2, 1, 2, 3 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void AJumpTooSoonOrARunWithoutAJumpKnocksNothingDown()
	{
		// player 1 holds A from the start, so jumps as soon as it may (x just over 5); player 2 never jumps
		Session s = FreePlay.Load("Vacas", 0, true, true, false, false);
		VacasPlayer[] players = Players();
		s.Step("press 0 A");
		// Players 1 and 2 are shaken every step until player 3 is enabled.
		while (!players[2].enabled) { s.Step("shake 0"); s.Step("shake 1"); }

		Assert.True(players[0].jumped);
		// The early jump leaves player 1 stopped with no jump made and no score.
		Assert.Equal(0f, players[0].speed);
		Assert.False(players[0].makejump);
		Assert.Equal(0, players[0].score);
		Assert.True(players[1].speed > 0);
		Assert.False(players[1].makejump);
		Assert.Equal(0, players[1].score);
	}
}
