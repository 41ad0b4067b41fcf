/*
 * Drives the Pinata2 minigame through a Session and checks it against the HUD and the game
 * objects. Two CPU rounds run to the Ranking scene, whose places and result strings must match the
 * HUD scores. Two rounds with four humans check the hits on player 1's pinata. Scores reads the
 * numbers the HUD displays, and Pinata fetches a player's pinata controller by its holder's name.
 * The tie test adds its points after the HUD reaches Finish and before Ranking loads.
 */
using UnityEngine;
using Xunit;

public class Pinata2Tests
{
	// The scores as the HUD shows them.
	static int[] Scores()
	{
		CommonHUD hud = Play.Find<CommonHUD>();
		// int.Parse throws on any label that is not a plain integer, which fails the test instead
		// of giving a wrong score. The array keeps the HUD's label order.
		return System.Array.ConvertAll(hud.GUIScore, t => int.Parse(t.text));
	}

	static Pinata2Controller Pinata(int player)
	{
		// Player numbers are 1-based here: Pinata(1) looks for "PinataHolder1". A missing object
		// makes GameObject.Find return null, and the GetComponent call then throws.
		return (Pinata2Controller)GameObject.Find("PinataHolder" + player).GetComponent(typeof(Pinata2Controller));
	}

	[Fact]
	public void FourPlayersToTheEndAndThePlacesFollowThePinatasDestroyed()
	{
		Session s = FreePlay.Load("Pinata2", 0, false, false, false, false);
		Pinata2GameState state = Play.Find<Pinata2GameState>();
		while (state.hudManager.GetState() != HUDState.Finish) s.Frame();
		s.Frame();
		int[] scores = Scores();
		s.Step("until-scene Ranking 20");

		Assert.Contains(scores, x => x > 0);
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(scores, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(scores, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void TiesShareAPlace()
	{
		Session s = FreePlay.Load("Pinata2", 0, false, false, false, false);
		Pinata2GameState state = Play.Find<Pinata2GameState>();
		while (state.hudManager.GetState() != HUDState.Finish) s.Frame();
		int[] scores = Scores();
		// top is set three above the highest shown score, so even top - 2 lies above every current
		// score.
		int top = System.Linq.Enumerable.Max(scores) + 3;
		int[] wanted = { top - 1, top, top - 1, top - 2 };
		// Each player gets AddPlayerPoint calls from its shown score up to its wanted total. With
		// scores {2,0,1,3}, max is 3 and top is 6, so wanted is {5,6,5,4}. Player 0 then gets
		// three calls and player 3 one, and every player gets at least one.
		for (int i = 0; i < 4; i++) for (int n = scores[i]; n < wanted[i]; n++) state.AddPlayerPoint(i);
		s.Step("until-scene Ranking 20");

		// The two players on top - 1 share second place, and top - 2 comes third, not fourth.
		Assert.Equal(new byte[] { 2, 1, 2, 3 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void APinataDestroyedGivesItsOwnerExactlyOnePoint()
	{
		Session s = FreePlay.Load("Pinata2", 0, true, true, true, true);
		// The aerial test sets this to 100 and then sees IsAerial return true; here it is 0.
		Pinata(1).chanceOfAir = 0;
		s.Step("wait 8");
		// This is integer division: with 10 hit points and a damage of 2, five shakes are sent,
		// each followed by 0.2 s.
		int hits = Pinata(1).hitPoints / Play.Find<Pinata2PlayerActions>().hitDamage;
		for (int i = 0; i < hits; i++) { s.Step("shake 0"); s.Step("wait 0.2"); }

		// Remote 0's shakes land on PinataHolder1, and the single point goes to index 0.
		Assert.Equal(new int[] { 1, 0, 0, 0 }, Scores());
	}

	[Fact]
	public void AnAerialPinataTakesNoDamageOnTheGroundButDoesInAJump()
	{
		Session s = FreePlay.Load("Pinata2", 0, true, true, true, true);
		Pinata(1).chanceOfAir = 100;
		s.Step("wait 8");
		int life = Pinata(1).hitPoints;
		Assert.True(Pinata(1).IsAerial());

		s.Step("shake 0");
		s.Step("wait 0.3");
		// Shaking on the ground leaves the hit points unchanged.
		Assert.Equal(life, Pinata(1).hitPoints);

		s.Step("tap 0 A");
		s.Step("wait 0.5");
		s.Step("shake 0");
		// After tapping A and 0.5 s in the air, the next shake lowers them.
		Assert.True(Pinata(1).hitPoints < life);
	}
}
