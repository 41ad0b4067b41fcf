/*
 * Drives the Wakamole scene and checks ball movement, scoring and placing against the objects
 * found there. Players() places each WakamolePlayer by playerNumber - 1, so its numbers run from
 * 1. Mole() polls the scene for a mole in the wanted state and records it in a caller-owned list
 * so it is not picked twice. RollTo() places a ball just above a point to trigger a hit. The
 * scoring test sets state in order: time limit, then running, then mole hits, then finish.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class WakamoleTests
{
	static WakamolePlayer[] Players()
	{
		WakamolePlayer[] p = new WakamolePlayer[4];
		foreach (WakamolePlayer w in Object.FindObjectsOfType(typeof(WakamolePlayer))) p[w.playerNumber - 1] = w;
		return p;
	}

	// A mole that shows (or hides) now and was not hit, waiting for one if need be.
	static WakaMoleMole Mole(Session s, bool showing, List<WakaMoleMole> taken)
	{
		for (int frame = 0; frame < 600; frame++, s.Frame())
			foreach (WakaMoleMole m in Object.FindObjectsOfType(typeof(WakaMoleMole)))
				if (m.showed == showing && !m.hit && !taken.Contains(m)) { taken.Add(m); return m; }
		return null;
	}

	static void RollTo(Session s, WakamolePlayer player, Vector3 position)
	{
		// The ball starts 0.5 above the point with zero velocity. It then settles for 0.1 before
		// the caller checks the score.
		player.transform.position = position + new Vector3(0f, 0.5f, 0f);
		player.rigidbody.velocity = Vector3.zero;
		s.Step("wait 0.1");
	}

	[Fact]
	public void LeftAndUpMoveTheBallLeftAndUpOnTheScreen()
	{
		Session s = FreePlay.Load("Wakamole", 0, true, true, true, true);
		WakamoleManager manager = Play.Find<WakamoleManager>();
		while (manager.state != WakamoleManager.State.Running) s.Frame();
		Transform ball = Players()[0].transform;

		// The ball's screen offset under LEFT must pass -5 in x, and under UP must pass 5 in y.
		Assert.True(FreePlay.OnScreen(s, ball, "LEFT").x < -5f);
		Assert.True(FreePlay.OnScreen(s, ball, "UP").y > 5f);
	}

	[Fact]
	public void FourPlayersToTheEndAndThePlacesFollowTheMolesHit()
	{
		Session s = FreePlay.Load("Wakamole", 0, false, false, false, false);
		WakamolePlayer[] players = Players();
		s.Step("until-scene Ranking 100");

		int[] scores = System.Array.ConvertAll(players, p => p.playerScore);
		Assert.Contains(scores, x => x > 0);
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(scores, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(scores, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void AShowingMoleGivesOneOrAGoldenThreeOnceAndNothingWhenHiddenOrAfterFinish()
	{
		Session s = FreePlay.Load("Wakamole", 0, true, true, true, true);
		WakamoleManager manager = Play.Find<WakamoleManager>();
		// The 10 limit lets the test wait for Finish after the hits.
		manager.limitTime = 10f;
		WakamolePlayer[] players = Players();
		List<WakaMoleMole> taken = new List<WakaMoleMole>();
		while (manager.state != WakamoleManager.State.Running) s.Frame();
		s.Step("wait 1");

		// Rolling onto a hidden mole leaves the score at 0.
		RollTo(s, players[0], Mole(s, false, taken).transform.position);
		Assert.Equal(0, players[0].playerScore);
		WakaMoleMole mole = Mole(s, true, taken);
		RollTo(s, players[0], mole.transform.position);
		// The ball rolls away to (0, 0, -4.5) and back onto the same mole, and the score stays 1,
		// so a mole scores only once.
		RollTo(s, players[0], new Vector3(0f, 0f, -4.5f));
		RollTo(s, players[0], mole.transform.position);
		Assert.Equal(1, players[0].playerScore);

		WakaMoleMole golden = Mole(s, true, taken);
		// goldenMole is private, so reflection sets it. A golden mole then gives 3.
		typeof(WakaMoleMole).GetField("goldenMole", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(golden, true);
		RollTo(s, players[1], golden.transform.position);
		Assert.Equal(3, players[1].playerScore);

		while (manager.state != WakamoleManager.State.Finish) s.Frame();
		// The list is cleared so any showing mole may be picked again after Finish, and a hit then
		// scores 0.
		taken.Clear();
		RollTo(s, players[2], Mole(s, true, taken).transform.position);
		Assert.Equal(0, players[2].playerScore);
	}

	[Fact]
	public void EqualScoresShareAPlace()
	{
		Session s = FreePlay.Load("Wakamole", 0, true, true, true, true);
		WakamoleManager manager = Play.Find<WakamoleManager>();
		manager.limitTime = 3f;
		WakamolePlayer[] players = Players();
		while (manager.state != WakamoleManager.State.Finish) s.Frame();
		int[] scores = { 4, 6, 4, 1 };
		// Scores are written after Finish so play cannot change them. With 4, 6, 4 and 1, the 6 is
		// first, both 4s share second, and the 1 is third.
		for (int i = 0; i < 4; i++) players[i].playerScore = scores[i];
		s.Step("until-scene Ranking 20");

		Assert.Equal(new byte[] { 2, 1, 2, 3 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
