/*
 * Checks the Tendedero egg-throwing minigame, finding players through Seat by their playerNumber.
 * One test walks and throws as a human and compares the menu's ranking with the scores. Others
 * build a golden basket and an egg by hand to test scoring before and after Finish, force a tie,
 * and hold the stick to test the walking edges. Most tests first frame until the manager reaches
 * Running.
 */
using UnityEngine;
using Xunit;

public class TendederoTests
{
	static TendederoPlayer Seat(int number)
	{
		// Returns null when no player has that number.
		foreach (TendederoPlayer p in Object.FindObjectsOfType(typeof(TendederoPlayer))) if (p.playerNumber == number) return p;
		return null;
	}

	[Fact]
	public void TheHumanWalksAndThrowsAndTheRankingFollowsTheScores()
	{
		Session s = FreePlay.Load("Tendedero", 0, true, false, false, false);
		// After 7.5 s, remote 0 walks right for half a second.
		s.Run(new[] { "wait 7.5", "press 0 RIGHT", "wait 0.5", "release 0 RIGHT" });
		// Ten throws follow, each an acceleration spike then rest, 1.1 s apart.
		for (int t = 0; t < 10; t++) s.Run(new[] { "accel 0 0 3 0", "accel 0 0 0 0", "wait 1.1" });
		TendederoPlayer human = Seat(1);
		Assert.NotNull(human.GetComponent(typeof(TendederoHumanPlayer)));
		Assert.True(human.score > 0);

		// Seats 1 to 4 are collected before the Ranking scene loads, and their scores are read
		// after it loads.
		TendederoPlayer[] seats = { human, Seat(2), Seat(3), Seat(4) };
		s.Step("until-scene Ranking 60");
		int[] scores = System.Array.ConvertAll(seats, p => p.score);
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(scores, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(scores, x => x.ToString()), menu.GetLastResult());
	}

	// an egg of player 1 dropped into a golden basket of line 2
	static void HitGoldenBasketOfLine2(Session s)
	{
		TendederoTendedero line = (TendederoTendedero)GameObject.Find("Tendedero2").GetComponent(typeof(TendederoTendedero));
		TendederoBasket basket = (TendederoBasket)Object.Instantiate(line.goldenBasketPrefab, new Vector3(0, 20, 2), Quaternion.identity);
		basket.goldenBasket = true;
		basket.currentLevel = line.level;
		basket.points = line.pointsLevel2;
		TendederoPlayer player = Seat(1);
		TendederoEgg egg = (TendederoEgg)Object.Instantiate(player.eggPrefab, new Vector3(0, 20.5f, 2), Quaternion.identity);
		egg.player = player;
		s.Wait(0.1f);
	}

	[Fact]
	public void AGoldenBasketOfLine2GivesSixOnlyWhileRunning()
	{
		Session s = FreePlay.Load("Tendedero", 0, false, false, false, false);
		TendederoManager manager = Play.Find<TendederoManager>();
		while (manager.state != TendederoManager.State.Running) s.Frame();
		s.Wait(0.5f);
		int before = Seat(1).score;
		HitGoldenBasketOfLine2(s);
		// While the game is running, the hit adds 6.
		Assert.Equal(before + 6, Seat(1).score);

		manager.Finish();
		// After Finish the same hit adds nothing, so the score stays at before + 6.
		HitGoldenBasketOfLine2(s);
		Assert.Equal(before + 6, Seat(1).score);
	}

	[Fact]
	public void EqualScoresShareAPlace()
	{
		Session s = FreePlay.Load("Tendedero", 0, false, false, false, false);
		TendederoManager manager = Play.Find<TendederoManager>();
		while (manager.state != TendederoManager.State.Running) s.Frame();
		manager.Finish();
		int[] scores = { 4, 9, 4, 0 };
		// Seat i+1 gets scores[i]: the 9 is first, both 4s second, the 0 third.
		for (int i = 0; i < 4; i++) Seat(i + 1).score = scores[i];
		s.Step("until-scene Ranking 20");

		Assert.Equal(new byte[] { 2, 1, 2, 3 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void TheHumanCannotWalkPastAnEdge()
	{
		Session s = FreePlay.Load("Tendedero", 0, true, false, false, false);
		TendederoManager manager = Play.Find<TendederoManager>();
		while (manager.state != TendederoManager.State.Running) s.Frame();
		TendederoPlayer human = Seat(1);
		s.Run(new[] { "press 0 LEFT", "wait 4", "release 0 LEFT" });
		// After 4 s of LEFT, the player stands between leftEdge - 0.1 and leftEdge.
		Assert.InRange(human.transform.position.x, human.leftEdge - 0.1f, human.leftEdge);
		s.Run(new[] { "press 0 RIGHT", "wait 7", "release 0 RIGHT" });
		// 7 s of RIGHT crosses the whole line, and the player ends between rightEdge and rightEdge
		// + 0.1.
		Assert.InRange(human.transform.position.x, human.rightEdge, human.rightEdge + 0.1f);
	}
}
