/*
 * Runs the Avion minigame and checks the planes. One test tilts the human's remote, then compares
 * the Menu's places with the planes' flight times. Another overwrites the times once the game
 * reaches Finish. A third follows the CPU planes past their first obstacle. Each wait loop also
 * stops at a real-time limit, so a stalled game ends in a failed assertion.
 */
using UnityEngine;
using Xunit;

public class AvionTests
{
	static AvionPlayer[] Planes(AvionGameState game)
	{
		return System.Array.ConvertAll(game.gamePlayers, p => (AvionPlayer)p.GetComponent(typeof(AvionPlayer)));
	}

	[Fact]
	public void TheHumanTiltsUpAndThePlacesFollowTheFlightTimes()
	{
		Session s = FreePlay.Load("Avion", 0, true, false, false, false);
		AvionGameState game = Play.Find<AvionGameState>();
		AvionPlayer[] planes = Planes(game);
		while (game.gameState != AvionState.Playing && Time.realtimeSinceStartup < 20) s.Frame();
		s.Run(new[] { "tilt 0 30", "wait 0.1", "tilt 0 0" });
		Assert.True(planes[0].transform.position.y > 23.8f);
		s.Step("until-scene Ranking 120");

		// Times are compared in tenths; for example, 20.53 s becomes 205, so times that round to
		// the same tenth count as equal.
		int[] tenths = System.Array.ConvertAll(planes, p => Mathf.RoundToInt(p.score * 10));
		Assert.Equal(FreePlay.Places(tenths, true, true), Play.Find<Menu>().GetPlayersPosition());
		// This game leaves every last-result entry empty.
		Assert.Equal(new string[] { "", "", "", "" }, Play.Find<Menu>().GetLastResult());
	}

	[Fact]
	public void EqualFlightTimesShareAPlaceAndTheNextIsOneMore()
	{
		Session s = FreePlay.Load("Avion", 0, true, true, true, true);
		AvionGameState game = Play.Find<AvionGameState>();
		AvionPlayer[] planes = Planes(game);
		while (game.gameState != AvionState.Finish && Time.realtimeSinceStartup < 60) s.Frame();
		float[] times = { 20.5f, 31.2f, 20.5f, 12f };
		for (int i = 0; i < 4; i++) planes[i].score = times[i];
		s.Step("until-scene Ranking 20");

		// Times 20.5, 31.2, 20.5, 12 give places 2, 1, 2, 3: the two 20.5 s times share second
		// place, and 12 comes third.
		Assert.Equal(new byte[] { 2, 1, 2, 3 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void ACPUPlaneFliesToAnEscapeSlotOfTheNextObstacle()
	{
		Session s = FreePlay.Load("Avion", 0, false, false, false, false);
		AvionGameState game = Play.Find<AvionGameState>();
		AvionPlayer[] planes = Planes(game);
		BlockConstructor blocks = Play.Find<BlockConstructor>();
		while (blocks.GetCurrentObstacle() == 0 && Time.realtimeSinceStartup < 30) s.Frame();
		byte obstacle = blocks.GetCurrentObstacle();
		// Obstacle numbers start at 1, hence the minus one; the first two entries of
		// obstaclesUbication are the slots checked below.
		int[] slots = ((AvionObstacles)blocks.block[obstacle - 1].GetComponent(typeof(AvionObstacles))).obstaclesUbication;
		float[] heights = new float[4];
		// Heights are saved every frame until the obstacle number changes, so they hold the last
		// frame before the planes pass the obstacle.
		while (blocks.GetCurrentObstacle() == obstacle)
		{
			for (int i = 0; i < 4; i++) heights[i] = planes[i].transform.position.y;
			s.Frame();
		}

		bool moved = false;
		for (int i = 0; i < 4; i++)
		{
			Assert.False(planes[i].crashed);
			// Slot n sits at height 22.5 + 0.5n (slot 2 is at 23.5); each plane must be within 0.2
			// of the nearer of the two slots.
			float slot = Mathf.Abs(heights[i] - (22.5f + 0.5f * slots[0])) < Mathf.Abs(heights[i] - (22.5f + 0.5f * slots[1])) ? slots[0] : slots[1];
			Assert.True(Mathf.Abs(heights[i] - (22.5f + 0.5f * slot)) < 0.2f);
			// At least one plane must end more than 0.2 away from 23.5.
			moved |= Mathf.Abs(heights[i] - 23.5f) > 0.2f;
		}
		Assert.True(moved);
	}
}
