/*
 * Drives the Aros minigame. Running waits, for up to 20 s of real time, until the HUD timer shows
 * time remaining. Bottle looks up the bottle under its numbered attach point. The tests either
 * throw with scripted remote input or call SetValue and OnHit on bottles directly, then check
 * PlayersScore and the ranking the Menu shows.
 */
using UnityEngine;
using Xunit;

public class ArosTests
{
	static ArosGameState Running(Session s)
	{
		ArosGameState game = Play.Find<ArosGameState>();
		TimerManager timer = (TimerManager)GameObject.Find("HUDManager").GetComponent(typeof(TimerManager));
		while (timer.getRemainingTime() <= 0 && Time.realtimeSinceStartup < 20) s.Frame();
		return game;
	}

	static ArosBottle Bottle(int number)
	{
		return (ArosBottle)GameObject.Find("AttachPointBotellas" + number + "/ArosBottle").GetComponent(typeof(ArosBottle));
	}

	// places by descending score; of equal scores the lower player number goes first
	static byte[] Places(int[] scores)
	{
		byte[] places = new byte[4];
		for (int i = 0; i < 4; i++)
		{
			places[i] = 1;
			// Scores 10, 30, 30, 10 give places 3, 1, 2, 4: player 2 ties player 1 but ranks below
			// it, and player 3 ties player 0 and comes last.
			for (int j = 0; j < 4; j++) if (scores[j] > scores[i] || (scores[j] == scores[i] && j < i)) places[i]++;
		}
		return places;
	}

	[Fact]
	public void TheHumanThrowsARingAndThePlacesFollowTheScores()
	{
		Session s = FreePlay.Load("Aros", 0, true, false, false, false);
		ArosGameState game = Running(s);
		// Holding B while the acceleration spikes and drops, then releasing it, makes one throw.
		s.Run(new[] { "wait 0.5", "press 0 B", "accel 0 0 2 0", "accel 0 0 0 0", "release 0 B", "wait 1" });
		Assert.True(game.PlayersScore[0] > 0);
		s.Step("until-scene Ranking 60");

		Menu menu = Play.Find<Menu>();
		Assert.Equal(Places(game.PlayersScore), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(game.PlayersScore, p => p.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void AFiftyBottleGivesThirtyFiveTheOwnCharroAHundredAnothersFifty()
	{
		Session s = FreePlay.Load("Aros", 0, true, true, true, true);
		ArosGameState game = Running(s);
		Bottle(0).SetValue(50);
		// OnHit takes a 1-based player number while PlayersScore is 0-based, so player 1's points
		// land in index 0.
		Bottle(0).OnHit(1, Color.red, true);
		Assert.Equal(35, game.PlayersScore[0]);
		Bottle(1).SetValue(1);
		Bottle(1).OnHit(2, Color.blue, true);
		Assert.Equal(100, game.PlayersScore[1]);
		Bottle(2).SetValue(1);
		Bottle(2).OnHit(3, Color.green, true);
		Assert.Equal(50, game.PlayersScore[2]);
	}

	[Fact]
	public void TheBombCreditsItsColumnToTheThrower()
	{
		Session s = FreePlay.Load("Aros", 0, true, true, true, true);
		ArosGameState game = Running(s);
		for (int i = 1; i < 16; i += 4) Bottle(i).SetValue(20);
		Bottle(9).SetValue(5);
		Bottle(9).OnHit(4, Color.yellow, true);
		// Bottles 1, 5, 9 and 13 are set to 20, then 9 is set to 5; player 4, at index 3, is
		// credited 50 plus the three other bottles at 20 each, which is 110.
		Assert.Equal(new int[] { 0, 0, 0, 50 + 3 * 20 }, game.PlayersScore);
	}

	[Fact]
	public void EqualScoresGoToTheLowerPlayerNumber()
	{
		Session s = FreePlay.Load("Aros", 0, true, true, true, true);
		ArosGameState game = Running(s);
		game.PlayersScore = new int[] { 10, 30, 30, 10 };
		s.Step("until-scene Ranking 60");

		Assert.Equal(new byte[] { 3, 1, 2, 4 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
