/*
 * Plays the fruit-catching minigame. Players orders the four FruitsPlayer objects by playerNumber,
 * and Quiet starts four idle humans with no fruit spawning. Drop releases one stacked fruit by
 * hand and steps frames until it stops playing. Scores are checked against the Menu's places,
 * rebuilt densely, and against its result texts.
 */
using UnityEngine;
using Xunit;

public class FruitsTests
{
	static FruitsPlayer[] Players()
	{
		FruitsPlayer[] players = new FruitsPlayer[4];
		// playerNumber is 1-based, so each player lands at index playerNumber - 1.
		foreach (FruitsPlayer p in Object.FindObjectsOfType(typeof(FruitsPlayer))) players[p.playerNumber - 1] = p;
		return players;
	}

	static int[] Scores(FruitsPlayer[] players) { return System.Array.ConvertAll(players, p => p.score); }

	// four humans who do not move, and no fruit falls but the ones a test drops
	static FruitsManager Quiet(out Session s)
	{
		s = FreePlay.Load("Fruits", 1, true, true, true, true);
		FruitsManager manager = Play.Find<FruitsManager>();
		while (manager.state != FruitsManager.State.Initialization) s.Frame();
		// Set during Initialization, before Running, so the manager never spawns fruit on its own.
		manager.maxNumberOfFruitsInScene = 0;
		while (manager.state != FruitsManager.State.Running) s.Frame();
		return manager;
	}

	// a fruit let go as the manager lets one go
	static float Drop(Session s, FruitsFruit fruit, Vector3 from)
	{
		// Sets the same fields the manager sets when it releases a fruit, then returns the game
		// time until isPlaying clears.
		float start = Time.time;
		fruit.transform.position = from;
		fruit.rigidbody.useGravity = true;
		fruit.timeSleep = Time.time;
		fruit.isPlaying = true;
		while (fruit.isPlaying) s.Frame();
		return Time.time - start;
	}

	[Fact]
	public void AHumanAndThreeCPUsCatchFruitAndThePlacesFollowTheScores()
	{
		Session s = FreePlay.Load("Fruits", 1, true, false, false, false);
		FruitsPlayer[] players = Players();
		while (Play.Find<FruitsManager>().state != FruitsManager.State.Running) s.Frame();
		// A tilt of -0.6 moves player 0 to positive x. The opposite tilt and then 0 follow, and 20
		// s give it time to catch something.
		s.Step("accel 0 0 0 -0.6");
		s.Wait(1f);
		Assert.True(players[0].transform.position.x > 0);
		s.Step("accel 0 0 0 0.6");
		s.Wait(1f);
		s.Step("accel 0 0 0 0");
		s.Wait(20f);
		Assert.True(players[0].score > 0);
		s.Step("until-scene Ranking 60");

		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.Equal(FreePlay.Places(Scores(players), true, true), Play.Find<Menu>().GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(Scores(players), p => p.ToString()), Play.Find<Menu>().GetLastResult());
	}

	[Fact]
	public void EqualScoresShareAPlace()
	{
		Session s;
		Quiet(out s);
		FruitsPlayer[] players = Players();
		// Scores 4, 4, 2, 0 give dense places 1, 1, 2, 3.
		players[0].score = 4; players[1].score = 4; players[2].score = 2; players[3].score = 0;
		s.Step("until-scene Ranking 70");

		Assert.Equal(new byte[] { 1, 1, 2, 3 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void AGoldenFruitScoresDoubleAndAFruitOfThePlayersColourAddsTheBonus()
	{
		Session s;
		FruitsManager manager = Quiet(out s);
		FruitsPlayer first = Players()[0];
		FruitsFruit golden = manager.stack[7], own = manager.stack[0];
		Assert.True(golden.special && golden.colorOfFruit != 1 && own.colorOfFruit == 1);

		Drop(s, golden, manager.point[0].position);
		// A golden fruit scores double: 2 if heavy, otherwise 4. The own-colour fruit adds its 1
		// or 2 plus a bonus of 1, so two non-heavy fruits total 4 + 2 + 1 = 7.
		int goldenPoints = golden.kindOfFruit == FruitsFruit.KindOfFruit.Heavy ? 2 : 4;
		Assert.Equal(goldenPoints, first.score);
		Drop(s, own, manager.point[0].position);
		Assert.Equal(goldenPoints + (own.kindOfFruit == FruitsFruit.KindOfFruit.Heavy ? 1 : 2) + 1, first.score);
	}

	[Fact]
	public void AFruitThatHitsTheFloorScoresNothingAndGoesBackToTheStack()
	{
		Session s;
		FruitsManager manager = Quiet(out s);
		FruitsFruit fruit = manager.stack[2];
		Vector3 home = fruit.transform.position;
		// Dropped at (9, 8, 0), the fruit hits the floor in under 9 s. It returns to its place in
		// the stack with gravity off, and nobody scores.
		Assert.True(Drop(s, fruit, new Vector3(9, 8, 0)) < 9f);

		Assert.Equal(home, fruit.transform.position);
		Assert.False(fruit.rigidbody.useGravity);
		Assert.Equal(new int[4], Scores(Players()));
	}
}
