/*
 * Plays the Animalario minigame through a Session and checks it end to end. Running advances
 * frames until the manager reports a running round, and the helpers fetch each AnimalarioPlayer
 * component by index. Each test then either drives remote input or sets ring rotations and scores
 * directly. It finally asserts on the scores, or on the places and results the Menu holds once the
 * Ranking scene loads. The 30 second real-time limit in Running keeps it from spinning forever; on
 * timeout it still returns the game, so the next assertion fails instead.
 */
using UnityEngine;
using Xunit;

public class AnimalarioTests
{
	static AnimalarioManager Running(Session s)
	{
		AnimalarioManager game = Play.Find<AnimalarioManager>();
		while ((game.state != AnimalarioGameState.Running || !game.isRunning) && Time.realtimeSinceStartup < 30) s.Frame();
		return game;
	}

	static AnimalarioPlayer Player(AnimalarioManager game, int i)
	{
		return (AnimalarioPlayer)game.playerObjects[i].GetComponent(typeof(AnimalarioPlayer));
	}

	static int[] Scores(AnimalarioPlayer[] players)
	{
		return System.Array.ConvertAll(players, p => p.GetScore());
	}

	static AnimalarioPlayer[] Players(AnimalarioManager game)
	{
		return System.Array.ConvertAll(game.playerObjects, p => (AnimalarioPlayer)p.GetComponent(typeof(AnimalarioPlayer)));
	}

	// the player's three rings set to the target's faces
	static void CopyTarget(AnimalarioManager game, AnimalarioPlayer player)
	{
		// Copies the local rotation of each of the three target rings onto the player's rings, so
		// the player matches without any input.
		for (int r = 0; r < 3; r++) player.cryptex[r].transform.localRotation = game.mainCryptex[r].transform.localRotation;
	}

	[Fact]
	public void TheHumanTurnsARingAndThePlacesFollowTheScores()
	{
		Session s = FreePlay.Load("Animalario", 0, true, false, false, false);
		AnimalarioManager game = Running(s);
		AnimalarioPlayer[] players = Players(game);
		AnimalarioPlayer human = players[0];
		Quaternion before = human.head.transform.localRotation;
		s.Run(new[] { "tap 0 UP", "wait 0.5" });
		// One UP tap turns the ring by 60 degrees; precision 1 compares both angles rounded to one
		// decimal place.
		Assert.Equal(60f, Quaternion.Angle(before, human.head.transform.localRotation), 1);
		s.Step("until-scene Ranking 90");

		int[] scores = Scores(players);
		Assert.True(scores[1] + scores[2] + scores[3] > 0);
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(scores, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(scores, p => p.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void ARingTurnedToTheTargetsFacesMatches()
	{
		Session s = FreePlay.Load("Animalario", 0, true, true, true, true);
		AnimalarioManager game = Running(s);
		AnimalarioPlayer human = Player(game, 0);
		for (int r = 0; r < 3; r++)
		{
			// Six taps of 60 degrees cover a full turn, so each ring has to match inside this loop
			// or the assertion below fails.
			for (int k = 0; k < 6 && !human.CheckCryptex(r); k++) s.Run(new[] { "tap 0 UP", "wait 0.4" });
			Assert.True(human.CheckCryptex(r));
			s.Step("tap 0 RIGHT");
		}
		s.Wait(0.5f);
		Assert.Equal(game.points, human.GetScore());
	}

	[Fact]
	public void AMatchScoresOnlyForTheFirstMatcherAndOnlyWhileRunning()
	{
		Session s = FreePlay.Load("Animalario", 0, true, true, true, true);
		AnimalarioManager game = Running(s);
		CopyTarget(game, Player(game, 1));
		CopyTarget(game, Player(game, 2));
		s.Frame();
		Player(game, 1).CheckCryptex();
		Player(game, 2).CheckCryptex();
		s.Wait(0.3f);
		// Players 1 and 2 both match, but only player 1, checked first, scores; after that the
		// round is no longer running.
		Assert.Equal(new int[] { 0, game.points, 0, 0 }, Scores(Players(game)));

		Assert.False(game.isRunning);
		CopyTarget(game, Player(game, 3));
		s.Frame();
		Player(game, 3).CheckCryptex();
		s.Wait(0.3f);
		Assert.Equal(0, Player(game, 3).GetScore());
	}

	[Fact]
	public void TiesShareAPlace()
	{
		Session s = FreePlay.Load("Animalario", 0, true, true, true, true);
		AnimalarioManager game = Running(s);
		// Scores 10, 0, 10, 20 give places 2, 3, 2, 1: the two tens share second place, and the
		// zero comes third, not fourth.
		for (int i = 0; i < 4; i++) Player(game, i).score = new int[] { 10, 0, 10, 20 }[i];
		s.Step("until-scene Ranking 90");

		Assert.Equal(new byte[] { 2, 3, 2, 1 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
