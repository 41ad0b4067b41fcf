/*
 * Plays the cannon minigame from a free-play load with seed 1. Pick points a remote at the object
 * named Fuse plus a number and taps A, and the tests read the fuse selection, the game and the
 * Menu results. A finished game gives one place 1 and three places 2, with result text "1" for the
 * winner and "0" for the rest.
 */
using UnityEngine;
using Xunit;

public class CanonRusoTests
{
	static void Pick(Session s, int player, int fuse)
	{
		s.Step("point " + player + " @Fuse" + fuse);
		s.Step("tap " + player + " A");
	}

	[Fact]
	public void FourPlayersBurnFusesUntilOneFiresTheCannon()
	{
		Session s = FreePlay.Load("CanonRuso", 1, false, false, false, false);
		s.Step("until-scene Ranking 90");

		byte[] places = Play.Find<Menu>().GetPlayersPosition();
		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.Equal(1, System.Array.FindAll(places, p => p == 1).Length);
		Assert.Equal(3, System.Array.FindAll(places, p => p == 2).Length);
		for (int i = 0; i < 4; i++) Assert.Equal(places[i] == 1 ? "1" : "0", Play.Find<Menu>().GetLastResult()[i]);
	}

	[Fact]
	public void ATakenFuseCannotBePickedByAnotherPlayer()
	{
		Session s = FreePlay.Load("CanonRuso", 1, true, true, true, true);
		CanonrusoFuseSelection selection = Play.Find<CanonrusoFuseSelection>();
		// Ten seconds open the fuse selection before anyone picks.
		s.Wait(10f);
		Pick(s, 0, 3);
		// Fuse3 already belongs to player 0, so player 1's slot in selected stays null.
		Pick(s, 1, 3);

		Assert.Equal("Fuse3", selection.selected[0].name);
		Assert.Null(selection.selected[1]);
	}

	[Fact]
	public void ARoundWithNoWinnerReturnsToFuseSelection()
	{
		Session s = FreePlay.Load("CanonRuso", 1, true, true, true, true);
		CanonrusoGame game = Play.Find<CanonrusoGame>();
		s.Wait(10f);
		// Set before the picks. With it at 7, fuses 1 to 4 end the burn with winnerPlayer -1, and
		// the selection opens again for another round.
		game.selection.fuseToCanon = 7;
		for (int p = 0; p < 4; p++) Pick(s, p, p + 1);
		Assert.True(game.burning);
		s.Wait(15f);

		Assert.Equal(-1, game.winnerPlayer);
		Assert.True(game.selection.AllowSelection);
		for (int p = 0; p < 4; p++) Pick(s, p, p + 5);
		s.Step("until-scene Ranking 40");
		Assert.Equal(new byte[] { 2, 2, 2, 1 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
