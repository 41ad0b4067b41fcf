/*
 * Drives the bread-building game. Point turns a world position into a screen point for remote 0,
 * and Build drags the master bread's four ingredients onto remote 0's bread, with the last one
 * optionally shifted. The tests cover scoring, a wrong bread, a CPU copying the master bread, and
 * tied places.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class PanesTests
{
	static void Point(Session s, Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		s.Step(string.Format(CultureInfo.InvariantCulture, "point 0 {0} {1}", p.x, p.y));
	}

	// Remote 0 drags from the tables into its bread the master bread's ingredients, the last one shifted by wrongLast.
	static PanesGameState Build(Session s, int wrongLast)
	{
		PanesGameState state = Play.Find<PanesGameState>();
		PanesPlayer me = (PanesPlayer)state.players[0].GetComponent(typeof(PanesPlayer));
		while (!me.activated) s.Frame();
		// For each of the four slots, remote 0 points at the ingredient's table, presses A, points
		// at slot i of its bread and releases.
		for (int i = 0; i < 4; i++)
		{
			int id = ((PanesIngredient)state.masterBread.ingredients[i].GetComponent(typeof(PanesIngredient))).ID;
			// The last ID is shifted modulo 4: ID 3 with wrongLast 1 becomes 0, and wrongLast 0
			// leaves it unchanged.
			if (i == 3) id = (id + wrongLast) % 4;
			Point(s, me.ingredientTables[id].transform.position);
			s.Step("press 0 A");
			Point(s, me.myBread.colliders[i].transform.position);
			s.Step("release 0 A");
		}
		s.Wait(0.5f);
		return state;
	}

	[Fact]
	public void TheHumanBuildsTheMasterBreadAndTheRankingFollowsTheCounts()
	{
		Session s = FreePlay.Load("Panes", 0, true, false, false, false);
		PanesGameState state = Build(s, 0);
		// A correct bread scores 1 for player 0.
		Assert.Equal(new int[] { 1, 0, 0, 0 }, state.playersScores);

		s.Step("until-scene Ranking 90");
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(state.playersScores, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(state.playersScores, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void ABreadWithOneWrongIngredientDoesNotScore()
	{
		Session s = FreePlay.Load("Panes", 0, true, false, false, false);
		PanesGameState state = Build(s, 1);
		// The bread is full, yet with one wrong ingredient nobody scores.
		Assert.DoesNotContain(null, ((PanesPlayer)state.players[0].GetComponent(typeof(PanesPlayer))).myBread.ingredients);
		Assert.Equal(new int[4], state.playersScores);
	}

	static int[] IDs(PanesBread bread)
	{
		// Empty slots show as -1, so a partly filled bread still compares by position.
		return System.Array.ConvertAll(bread.ingredients, x => x == null ? -1 : ((PanesIngredient)x.GetComponent(typeof(PanesIngredient))).ID);
	}

	// The human idle: the CPU in seat 2 fills its bread with the master bread's ingredients, the CPU players keep going and score.
	[Fact]
	public void ACPUBuildsTheMasterBreadAndTheCPUsScore()
	{
		Session s = FreePlay.Load("Panes", 0, true, false, false, false);
		PanesGameState state = Play.Find<PanesGameState>();
		PanesBread bread = ((PanesPlayer)state.players[1].GetComponent(typeof(PanesPlayer))).myBread;
		// At most 3600 frames, stopping as soon as the CPU bread has no empty slot.
		for (int f = 0; f < 3600 && System.Array.IndexOf(bread.ingredients, null) >= 0; f++) s.Frame();
		Assert.Equal(IDs(state.masterBread), IDs(bread));

		s.Step("until-scene Ranking 90");
		// The CPU players together must score more than 1.
		Assert.True(state.playersScores[1] + state.playersScores[2] + state.playersScores[3] > 1);
		Assert.Equal(FreePlay.Places(state.playersScores, true, true), Play.Find<Menu>().GetPlayersPosition());
		Assert.DoesNotContain("Exception", Play.Output.ToString());
	}

	[Fact]
	public void EqualCountsShareAPlaceAndACPUInSeat1RunsWithoutError()
	{
		Session s = FreePlay.Load("Panes", 0, false, false, false, false);
		PanesGameState state = Play.Find<PanesGameState>();
		while (state.gameState != PanesState.Finish) s.Frame();
		// Counts {2,0,2,1} give places {1,3,1,2}.
		state.playersScores = new int[] { 2, 0, 2, 1 };
		s.Step("until-scene Ranking 90");

		Assert.Equal(new byte[] { 1, 3, 1, 2 }, Play.Find<Menu>().GetPlayersPosition());
		Assert.DoesNotContain("Exception", Play.Output.ToString());
	}
}
