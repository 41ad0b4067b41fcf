/*
 * Plays the treasure-dig minigame. Load seats the players with seed 2, waits past Ready/Go and
 * turns the holes under chosen players into diamonds. Hole finds the hole a player's digger is
 * targeting, Dig taps A with half a second between taps, and Score reads the HUD text. A diamond
 * hole opens on the third dig and scores 50 for its digger only.
 */
using UnityEngine;
using Xunit;

public class CazaTesorosTests
{
	// The scene after Ready/Go, the holes filled; the hole under each given player holds a diamond.
	static Session Load(bool[] humans, params int[] diamondsUnder)
	{
		Session s = FreePlay.Load("CazaTesoros", 2, humans);
		s.Wait(6f);
		foreach (int p in diamondsUnder) Hole(p).thisTypeHole = EnumCazaTesorosTypeHole.Diamond;
		return s;
	}

	static CazaTesorosHole Hole(int player)
	{
		CazaTesorosPlayer digger = (CazaTesorosPlayer)Play.Find<CazaTesorosGameState>().players[player].GetComponent(typeof(CazaTesorosPlayer));
		return (CazaTesorosHole)digger.collisionControl.digTarget.GetComponent(typeof(CazaTesorosHole));
	}

	static void Dig(Session s, int player, int times)
	{
		for (int i = 0; i < times; i++) { s.Step("tap " + player + " A"); s.Wait(0.5f); }
	}

	static string Score(int player) { return Play.Find<CommonHUD>().GUIScore[player].text; }

	[Fact]
	public void FourPlayersDigAndThePlacesFollowTheScores()
	{
		Session s = Load(new bool[] { true, false, false, false }, 0);
		Dig(s, 0, 3);
		s.Step("until-scene Ranking 70");

		Menu menu = Play.Find<Menu>();
		Assert.Equal("Ranking", Application.loadedLevelName);
		Assert.Equal("50", menu.GetLastResult()[0]);
		// The result texts are parsed back to ints so the dense places can be rebuilt from them
		// and compared with the Menu's.
		Assert.Equal(FreePlay.Places(System.Array.ConvertAll(menu.GetLastResult(), int.Parse), true, true), menu.GetPlayersPosition());
	}

	[Fact]
	public void AHoleOpensOnTheThirdDigAndCreditsOnlyItsDigger()
	{
		Session s = Load(new bool[] { true, true, true, true }, 0);
		CazaTesorosHole hole = Hole(0);
		string[] before = { Score(0), Score(1), Score(2), Score(3) };
		Dig(s, 0, 2);
		Assert.True(hole.enabledHole);
		Assert.Equal(before[0], Score(0));

		Dig(s, 0, 1);
		Assert.False(hole.enabledHole);
		// Three digs open the diamond hole, and 50 goes to player 0 alone.
		Assert.Equal("50", Score(0));
		for (int p = 1; p < 4; p++) Assert.Equal(before[p], Score(p));
	}

	[Fact]
	public void EqualScoresShareAPlace()
	{
		Session s = Load(new bool[] { true, true, true, true }, 0, 1);
		Dig(s, 0, 3);
		Dig(s, 1, 3);
		s.Step("until-scene Ranking 70");

		// Two diamonds give 50, 50 and two unchanged scores, so the places are 1, 1, 2, 2.
		Assert.Equal(new byte[] { 1, 1, 2, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void DiggingEveryHoleEndsTheGameEarly()
	{
		Session s = Load(new bool[] { true, true, true, true });
		// Three state changes open every hole except the one under player 0, which leaves exactly
		// one hole to dig. After half a second the scene is still CazaTesoros, and digging that
		// last hole reaches Ranking.
		CazaTesorosHole last = Hole(0);
		foreach (CazaTesorosHole hole in Object.FindObjectsOfType(typeof(CazaTesorosHole)))
			for (int i = 0; hole != last && i < 3; i++) hole.ChangeStateHole(CazaTesorosPlayerEnum.player4);
		s.Wait(0.5f);
		Assert.Equal("CazaTesoros", Application.loadedLevelName);

		Dig(s, 0, 3);
		s.Step("until-scene Ranking 10");
		Assert.Equal("Ranking", Application.loadedLevelName);
	}
}
