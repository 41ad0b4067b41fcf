/*
 * Drives the chicken-and-egg game. Playing waits for GamePlay, Egg reads a player's egg component,
 * and Catch scripts remote 0 into catching a chicken. The tests cover heating the own egg until it
 * hatches, the CPU players doing the same, a push making the carrier drop its chicken, and places
 * from floored temperatures.
 */
using UnityEngine;
using Xunit;

public class GallinasTests
{
	static GallinasGameState Playing(Session s)
	{
		GallinasGameState state = Play.Find<GallinasGameState>();
		while (state.gameState != GallinasState.GamePlay) s.Frame();
		return state;
	}

	static GallinasEgg Egg(GallinasGameState state, int i) { return (GallinasEgg)state.eggs[i].GetComponent(typeof(GallinasEgg)); }

	// remote 0 walks to the chicken beside Player1 and catches it with 1
	static GallinasChicken Catch(Session s)
	{
		// Remote 0 walks down for 0.2 s, presses 1 and waits 0.8 s; the chicken caught is expected
		// to be the one named Chicken0.
		s.Run(new[] { "press 0 DOWN", "wait 0.2", "release 0 DOWN", "tap 0 1", "wait 0.8" });
		return (GallinasChicken)GameObject.Find("Chicken0").GetComponent(typeof(GallinasChicken));
	}

	[Fact]
	public void AChickenThrownOnTheOwnEggHeatsItUntilItHatchesAndThePlacesFollowTheTemperatures()
	{
		Session s = FreePlay.Load("Gallinas", 0, true, false, false, false);
		GallinasGameState state = Playing(s);
		GallinasChicken chicken = Catch(s);
		Assert.True(chicken.getCaught);
		s.Run(new[] { "tap 0 1", "wait 2" });
		// A second press of 1 throws the chicken onto the first slot of egg 0 only.
		Assert.True(chicken.isOnSlot);
		Assert.Same(state.eggs[0], chicken.target);
		Assert.Equal(new bool[] { true, false, false, false }, Egg(state, 0).slotFull);
		while (state.gameState != GallinasState.Stop) s.Frame();
		int[] temperatures = new int[4];
		// Temperatures are floored to ints before they are compared with the ranking's strings and
		// places.
		for (int i = 0; i < 4; i++) temperatures[i] = (int)Mathf.Floor(Egg(state, i).curTemperature);
		s.Step("until-scene Ranking 20");

		// Egg 0 reaching 100 marks the hatch.
		Assert.Equal(100, temperatures[0]);
		Menu menu = Play.Find<Menu>();
		Assert.Equal(System.Array.ConvertAll(temperatures, x => x.ToString()), menu.GetLastResult());
		Assert.Equal(FreePlay.Places(temperatures, true, true), menu.GetPlayersPosition());
	}

	[Fact]
	public void EachCpuCatchesAChickenAndThrowsItOntoItsOwnEggWhichHatches()
	{
		Session s = FreePlay.Load("Gallinas", 0, true, false, false, false);
		GallinasGameState state = Playing(s);
		s.Wait(5);
		// After 5 s each CPU egg, 1 to 3, has a filled slot and the idle human's egg has none.
		for (int i = 1; i < 4; i++) Assert.Contains(true, Egg(state, i).slotFull);
		Assert.DoesNotContain(true, Egg(state, 0).slotFull);
		s.Step("until-scene Ranking 120");

		string[] scores = Play.Find<Menu>().GetLastResult();
		// The human's result is 0 and at least one CPU's egg hatched at 100.
		Assert.Equal("0", scores[0]);
		Assert.Contains("100", scores);
	}

	[Fact]
	public void APushedCarrierDropsItsChicken()
	{
		Session s = FreePlay.Load("Gallinas", 0, true, true, false, false);
		GallinasGameState state = Playing(s);
		GallinasChicken chicken = Catch(s);
		GallinasPlayer carrier = (GallinasPlayer)state.players[0].GetComponent(typeof(GallinasPlayer));
		Assert.True(carrier.chickenOnHands);
		// Player 1 stands 1.2 units to the right of the carrier, facing it, so that its shake
		// pushes the carrier.
		state.players[1].transform.position = state.players[0].transform.position + Vector3.right * 1.2f;
		state.players[1].transform.forward = Vector3.left;
		s.Run(new[] { "shake 1", "wait 1" });

		Assert.False(carrier.carringChicken);
		Assert.False(chicken.getCaught);
		Assert.False(chicken.isOnSlot);
	}

	[Fact]
	public void EqualFlooredTemperaturesShareAPlace()
	{
		Session s = FreePlay.Load("Gallinas", 0, false, false, false, false);
		GallinasGameState state = Playing(s);
		// 55.2 and 55.9 both floor to 55 and share place 2, and 10 then takes place 3.
		float[] temperatures = { 100f, 55.2f, 55.9f, 10f };
		for (int i = 0; i < 4; i++) Egg(state, i).curTemperature = temperatures[i];
		s.Step("until-scene Ranking 20");

		Assert.Equal(new byte[] { 1, 2, 2, 3 }, Play.Find<Menu>().GetPlayersPosition());
		Assert.Equal(new string[] { "100", "55", "55", "10" }, Play.Find<Menu>().GetLastResult());
	}
}
