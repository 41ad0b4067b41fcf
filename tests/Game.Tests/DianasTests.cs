/*
 * Plays the target minigame. Each shot points a remote at a screen x with y 240 and then 241, taps
 * A and waits 0.6 s, and Score reads the shooter's playerScore. A middle-row hit gives 35, y 344
 * on the top row gives 45, and x 390 misses.
 */
using UnityEngine;
using Xunit;

public class DianasTests
{
	// The middle row (pointValue 2) at the height of the screen's centre: Diana4 at x 181, Diana6 at x 459.
	static void Shoot(Session s, int player, string aim)
	{
		s.Step("point " + player + " " + aim + " 240");
		s.Step("point " + player + " " + aim + " 241");
		s.Step("tap " + player + " A");
		s.Wait(0.6f);
	}

	static int Score(int player) { return Play.Find<DianasGameState>().playersScripts[player].playerScore; }

	[Fact]
	public void FourPlayersShootAndThePlacesFollowTheScores()
	{
		Session s = FreePlay.Load("Dianas", 1, false, false, false, false);
		DianasPlayer[] shooters = Play.Find<DianasGameState>().playersScripts;
		s.Step("until-scene Ranking 80");

		int[] scores = System.Array.ConvertAll(shooters, p => p.playerScore);
		Menu menu = Play.Find<Menu>();
		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.Equal(FreePlay.Places(scores, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(scores, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void AHitOnAPointValue2TargetGives35AndTheSameTargetCannotScoreTwice()
	{
		Session s = FreePlay.Load("Dianas", 1, true, true, true, true);
		s.Wait(5f);
		// Both remotes aim at the same middle-row target before either fires, so player 0's hit
		// scores 35 and player 1's press on that target scores nothing.
		foreach (string aim in new string[] { "181 240", "181 241" }) { s.Step("point 0 " + aim); s.Step("point 1 " + aim); }
		s.Step("press 0 A");
		s.Step("press 1 A");
		Assert.Equal(35, Score(0));
		Assert.Equal(0, Score(1));
	}

	[Fact]
	public void AShotThatMissesGivesNothing()
	{
		Session s = FreePlay.Load("Dianas", 1, true, true, true, true);
		s.Wait(5f);
		// A shot at x 390 on the middle height hits nothing and leaves the score at 0.
		Shoot(s, 0, "390");
		Assert.Equal(0, Score(0));
	}

	[Fact]
	public void AShotAtTheTopRowGivesTheTopRowsValue45()
	{
		Session s = FreePlay.Load("Dianas", 1, true, true, true, true);
		s.Wait(5f);
		s.Step("point 0 181 344");
		s.Step("point 0 181 345");
		s.Step("tap 0 A");
		s.Wait(0.6f);
		Assert.Equal(45, Score(0));
	}

	[Fact]
	public void EqualScoresShareAPlace()
	{
		Session s = FreePlay.Load("Dianas", 1, true, true, true, true);
		s.Wait(5f);
		// Middle-row hits at x 181 and x 459 give 35 each and the others 0, so the places are 1,
		// 1, 2, 2.
		Shoot(s, 0, "181");
		Shoot(s, 1, "459");
		s.Step("until-scene Ranking 80");

		Assert.Equal(new byte[] { 1, 1, 2, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
