/*
 * Checks the Sumo minigame from SumoManager and the SumoPlayer objects. Players orders the players
 * by their 1-based playerNumber. IdleGame loads four idle humans with a chosen time limit on the
 * GUI manager. The tests check screen directions, the order of falls, shared places at the time
 * limit, and a fall before the game runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SumoTests
{
	static SumoPlayer[] Players()
	{
		SumoPlayer[] p = new SumoPlayer[4];
		// playerNumber 1 goes to index 0, and a number outside 1 to 4 throws.
		foreach (SumoPlayer s in Object.FindObjectsOfType(typeof(SumoPlayer))) p[s.playerNumber - 1] = s;
		return p;
	}

	// All humans who do not touch their remotes, and a time limit of a few seconds.
	static Session IdleGame(float limitTime)
	{
		Session s = FreePlay.Load("Sumo", 0, true, true, true, true);
		SumoManager manager = Play.Find<SumoManager>();
		((SumoGUIManager)manager.GUIManager.GetComponent(typeof(SumoGUIManager))).limitTime = limitTime;
		return s;
	}

	[Fact]
	public void LeftAndUpMoveTheBallLeftAndUpOnTheScreen()
	{
		Session s = IdleGame(30f);
		SumoManager manager = Play.Find<SumoManager>();
		while (manager.state != SumoManager.State.Running) s.Frame();
		Transform ball = Players()[0].transform;

		Assert.True(FreePlay.OnScreen(s, ball, "LEFT").x < -5f);
		Assert.True(FreePlay.OnScreen(s, ball, "UP").y > 5f);
	}

	[Fact]
	public void TheFirstToFallIsFourthAndTheLastSurvivorFirst()
	{
		Session s = FreePlay.Load("Sumo", 3, false, false, false, false);
		SumoPlayer[] players = Players();
		List<int> fallen = new List<int>();
		while (Application.loadedLevelName == "Sumo")
		{
			s.Frame();
			// Each index is added in the first frame its isDead is seen, so the list keeps the
			// fall order.
			for (int i = 0; i < 4; i++) if (players[i].isDead && !fallen.Contains(i)) fallen.Add(i);
		}

		Assert.Equal(3, fallen.Count);
		byte[] places = Play.Find<Menu>().GetPlayersPosition();
		// The first to fall is placed 4th, the second 3rd, and the third 2nd.
		for (int k = 0; k < 3; k++) Assert.Equal(4 - k, places[fallen[k]]);
		// Indices 0 to 3 sum to 6, so the player who never fell is 6 minus the three fallen: falls
		// {2, 0, 3} leave player 1.
		int survivor = 6 - fallen[0] - fallen[1] - fallen[2];
		Assert.Equal(1, places[survivor]);
	}

	[Fact]
	public void SurvivorsAtTheTimeLimitShareFirstPlace()
	{
		Session s = IdleGame(5f);
		s.Step("until-scene Ranking 30");

		Assert.Equal(new byte[] { 1, 1, 1, 1 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void AFallBeforeTheGameRunsDoesNotCount()
	{
		Session s = IdleGame(5f);
		SumoPlayer player = Players()[0];
		SumoManager manager = Play.Find<SumoManager>();
		player.transform.position = new Vector3(0f, 0f, 0f);
		// Half a second after being moved to the origin, the game is still not running, the player
		// is not dead and all four still count.
		s.Step("wait 0.5");

		Assert.NotEqual(SumoManager.State.Running, manager.state);
		Assert.False(player.isDead);
		Assert.Equal(4, manager.numberOfPlayers);
	}
}
