/*
 * Runs the Barrilancha race and checks its ranking. In the first test, four CPU barrels race, and
 * Ranking's places must follow the order in which they reach the goal. In the second, the race
 * ends with one barrel left short of the goal, and that barrel is ranked first.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class BarrilanchaTests
{
	[Fact]
	public void FourBarrelsRaceAndThePlacesFollowTheCrossingOrder()
	{
		Session s = FreePlay.Load("Barrilancha", 1, false, false, false, false);
		BarrilanchaPlayer[] barrels = new BarrilanchaPlayer[4];
		// Barrels are indexed by thisPlayer, not by the order in which FindObjectsOfType returns
		// them.
		foreach (BarrilanchaPlayer b in Object.FindObjectsOfType(typeof(BarrilanchaPlayer))) barrels[b.thisPlayer] = b;
		List<int> crossed = new List<int>();
		while (!s.Ended && Application.loadedLevelName == "Barrilancha" && Time.realtimeSinceStartup < 90)
		{
			s.Frame();
			// goal is sampled once per frame, so barrels that cross in the same frame are listed
			// in index order.
			for (int i = 0; i < 4; i++) if (barrels[i].goal && !crossed.Contains(i)) crossed.Add(i);
		}

		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.Equal(4, crossed.Count);
		byte[] places = Play.Find<Menu>().GetPlayersPosition();
		for (int p = 0; p < 4; p++) Assert.Equal(p + 1, places[crossed[p]]);
	}

	[Fact]
	public void TheRaceEndsWhenOnlyOneBarrelIsLeftOnTheRiver()
	{
		Session s = FreePlay.Load("Barrilancha", 1, true, true, false, true);
		BarrilanchaPlayer survivor = (BarrilanchaPlayer)Play.Find<BarrilanchaGameState>().players[2].GetComponent(typeof(BarrilanchaPlayer));
		s.Wait(6f);
		s.Step("press 0 LEFT");
		s.Step("press 1 LEFT");
		s.Step("press 3 RIGHT");
		s.Step("until-scene Ranking 15");

		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.False(survivor.goal);
		// Player 2 comes first without having reached the goal.
		Assert.Equal(1, Play.Find<Menu>().GetPlayersPosition()[2]);
	}
}
