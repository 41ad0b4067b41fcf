/*
 * Drives the card-matching game. Start waits until the manager reports hided, and Click has remote
 * 0 point at a table card that matches or does not match the main card and press A. The tests
 * cover scoring, single scoring per main card, wrong picks and tied places.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class LinceTests
{
	// Remote 0 points at the table card with that face, or at another one, and presses A.
	static void Click(Session s, LinceManager manager, bool matching)
	{
		// The first card whose match with mainCard equals the requested one is clicked; nothing is
		// clicked if no card qualifies.
		foreach (LinceCard card in manager.cards)
			if ((card.numberOfCard == manager.mainCard.numberOfCard) == matching)
			{
				Vector3 p = Camera.main.WorldToScreenPoint(card.transform.position);
				// InvariantCulture keeps the decimal point in the screen coordinates the point
				// command reads.
				s.Step(string.Format(CultureInfo.InvariantCulture, "point 0 {0} {1}", p.x, p.y));
				s.Step("tap 0 A");
				return;
			}
	}

	static LinceManager Start(Session s)
	{
		LinceManager manager = Play.Find<LinceManager>();
		while (!manager.hided) s.Frame();
		return manager;
	}

	[Fact]
	public void TheHumanPicksTheMatchingCardAndTheRankingFollowsTheScores()
	{
		Session s = FreePlay.Load("Lince", 0, true, false, false, false);
		LinceManager manager = Start(s);
		LincePlayer[] players = manager.players;
		Click(s, manager, true);
		// One right pick adds manager.points to player 0.
		Assert.Equal(manager.points, players[0].playerScore);

		s.Step("until-scene Ranking 90");
		int[] scores = System.Array.ConvertAll(players, p => p.playerScore);
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(scores, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(scores, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void AMatchScoresOnceUntilTheNextMainCard()
	{
		Session s = FreePlay.Load("Lince", 0, true, true, true, true);
		LinceManager manager = Start(s);
		Click(s, manager, true);
		// A second right click before the next main card adds nothing.
		Click(s, manager, true);
		Assert.Equal(manager.points, manager.players[0].playerScore);
	}

	[Fact]
	public void AWrongCardScoresNothing()
	{
		Session s = FreePlay.Load("Lince", 0, true, true, true, true);
		LinceManager manager = Start(s);
		Click(s, manager, false);
		Assert.Equal(0, manager.players[0].playerScore);
		// After a wrong pick the score stays 0 and hided is still true.
		Assert.True(manager.hided);
	}

	[Fact]
	public void EqualScoresShareAPlace()
	{
		Session s = FreePlay.Load("Lince", 0, true, true, true, true);
		LinceManager manager = Start(s);
		// Scores {2,0,2,1} give places {1,3,1,2}.
		int[] scores = { 2, 0, 2, 1 };
		for (int i = 0; i < 4; i++) manager.players[i].playerScore = scores[i];
		// Finish is called directly, so the game ends with the scores just set.
		manager.Finish();
		s.Step("until-scene Ranking 20");

		Assert.Equal(new byte[] { 1, 3, 1, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
