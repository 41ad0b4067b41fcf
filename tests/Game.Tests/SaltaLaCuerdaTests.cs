/*
 * Checks the SaltaLaCuerda rope-jumping minigame by watching SaltaLaCuerdaManager and the players
 * frame by frame. Scores gathers each player's playerScore by its 1-based playerNumber. The tests
 * end the game through the time limit, through a fall, or with four remotes whose A button the
 * test holds as the rope comes near. They then compare the rope's passes and the menu's places.
 */
using UnityEngine;
using Xunit;

public class SaltaLaCuerdaTests
{
	static int[] Scores(SaltaLaCuerdaPlayer[] players)
	{
		int[] scores = new int[4];
		// playerNumber 1 fills index 0. A number outside 1 to 4 throws, and a seat with no player
		// stays 0.
		foreach (SaltaLaCuerdaPlayer p in players) scores[p.playerNumber - 1] = p.playerScore;
		return scores;
	}

	[Fact]
	public void AHumanWhoNeverJumpsFallsAndTheTimeLimitEndsTheGameOfTheCPUs()
	{
		Session s = FreePlay.Load("SaltaLaCuerda", 0, true, false, false, false);
		SaltaLaCuerdaManager manager = Play.Find<SaltaLaCuerdaManager>();
		SaltaLaCuerdaPlayer[] players = (SaltaLaCuerdaPlayer[])Object.FindObjectsOfType(typeof(SaltaLaCuerdaPlayer));
		while (manager.state != SaltaLaCuerdaManager.State.Finish && !s.Ended) s.Frame();
		float played = Time.time - manager.timeSinceGameStart;
		int[] scores = Scores(players);
		s.Step("until-scene Ranking 10");

		Assert.Equal("Ranking", Application.loadedLevelName);
		// The game lasted 30 s, to within a tenth of a second.
		Assert.InRange(played, 30f, 30.1f);
		Assert.Equal(new int[] { 4, 0, 0, 0 }, scores);
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(scores, false), menu.GetPlayersPosition());
		// This game passes no result strings: all four are empty.
		Assert.Equal(new string[] { "", "", "", "" }, menu.GetLastResult());
	}

	[Fact]
	public void AJumperIsNotKnockedOutAndTheFallsOfOnePassShareAPlace()
	{
		Session s = FreePlay.Load("SaltaLaCuerda", 0, false, true, true, true);
		SaltaLaCuerdaPlayer jumper = GameObject.Find("Player1").GetComponent(typeof(SaltaLaCuerdaPlayer)) as SaltaLaCuerdaPlayer;
		bool jumpedOverTheRope = false;
		while (Application.loadedLevelName != "Ranking" && !s.Ended)
		{
			s.Frame();
			// |= keeps the flag true once any frame has caught player 1 jumping while touching the
			// rope.
			jumpedOverTheRope |= jumper.state == SaltaLaCuerdaPlayer.State.Jumping && jumper.isTouchingRope;
		}

		Assert.True(jumpedOverTheRope);
		// The three other players fall on the same pass and share second place.
		Assert.Equal(new byte[] { 1, 2, 2, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void TheRopeTurnsFasterAtTheStepsOfItsClipAndFourGoodJumpersStayIn()
	{
		Session s = FreePlay.Load("SaltaLaCuerda", 0, true, true, true, true);
		SaltaLaCuerdaManager manager = Play.Find<SaltaLaCuerdaManager>();
		Transform rope = GameObject.FindWithTag("Target").transform;
		System.Collections.Generic.List<float> passes = new System.Collections.Generic.List<float>();
		float last = 3f;
		bool coming = false;
		while (manager.state != SaltaLaCuerdaManager.State.Finish && !s.Ended)
		{
			s.Frame();
			// the rope's distance from the players' feet; each presses A as it comes within 2.65 of them
			float distance = new Vector2(rope.position.y, rope.position.z).magnitude;
			// A is held on every remote only while the rope is getting closer, meaning the
			// distance is below last frame's, and is within 2.65. last starts at 3, so the first
			// frame can already count as approaching.
			for (int i = 0; i < 4; i++) WiiInput.GetControllerState(i).SetButton(WiiButton.A, distance < last && distance <= 2.65f);
			// A pass is logged in the frame when the distance stops shrinking and starts growing,
			// just after the rope's nearest point.
			if (coming && distance > last) passes.Add(Time.time);
			coming = distance < last;
			last = distance;
		}
		s.Step("until-scene Ranking 10");

		// a turn lasts 2 s at first, then 1.71 s, 1.5 s and 1.33 s, never longer than the one before
		Assert.InRange(passes[1] - passes[0], 1.95f, 2.05f);
		Assert.InRange(passes[passes.Count - 1] - passes[passes.Count - 2], 1.29f, 1.38f);
		// Each turn may last at most 0.04 s longer than the turn before it.
		for (int i = 2; i < passes.Count; i++) Assert.True(passes[i] - passes[i - 1] < passes[i - 1] - passes[i - 2] + 0.04f);
		// More than 17 passes means the four jumpers stayed in through many turns.
		Assert.True(passes.Count > 17);
		Assert.Equal(new byte[] { 1, 1, 1, 1 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
