using UnityEngine;
using Xunit;

public class SaltaLaCuerdaTests
{
	static int[] Scores(SaltaLaCuerdaPlayer[] players)
	{
		int[] scores = new int[4];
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
		s.Step("until-scene Ranking 10");

		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.InRange(played, 30f, 30.1f);
		int[] scores = Scores(players);
		Assert.Equal(new int[] { 4, 0, 0, 0 }, scores);
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(scores, false), menu.GetPlayersPosition());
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
			jumpedOverTheRope |= jumper.state == SaltaLaCuerdaPlayer.State.Jumping && jumper.isTouchingRope;
		}

		Assert.True(jumpedOverTheRope);
		Assert.Equal(new byte[] { 1, 2, 2, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
