/*
 * Tests the balloon-pumping game. Balloons maps each player's actions object to its balloon, and
 * the tests read air levels and scores from these around the Flying and Pumping states.
 */
using UnityEngine;
using Xunit;

public class InfladoTests
{
	static InfladoBalloonController[] Balloons()
	{
		InfladoBalloonController[] b = new InfladoBalloonController[4];
		// playerNumber runs 1 to 4, so it is shifted to index 0 to 3.
		foreach (InfladoPlayerActions p in Object.FindObjectsOfType(typeof(InfladoPlayerActions))) b[p.playerNumber - 1] = p.balloon;
		return b;
	}

	[Fact]
	public void FourCPUsPumpTieAndTheLastBalloonWithAirWins()
	{
		Session s = FreePlay.Load("Inflado", 0, false, false, false, false);
		InfladoGameState state = Play.Find<InfladoGameState>();
		InfladoBalloonController[] balloons = Balloons();
		float[] air = new float[4];
		while (state.GetState() != InfladoGameState.InfladoState.Flying && !s.Ended) s.Frame();
		// Air levels are read once, at the start of Flying.
		for (int i = 0; i < 4; i++) air[i] = balloons[i].GetAirLevel();
		s.Step("until-scene Ranking 30");

		Assert.Equal("Ranking", Application.loadedLevelName);
		int[] scores = System.Array.ConvertAll(balloons, b => b.score);
		byte[] places = Play.Find<Menu>().GetPlayersPosition();
		Assert.Equal(FreePlay.Places(scores, true), places);
		// The balloon with the most air at that moment must take place 1.
		Assert.Equal(1, places[System.Array.IndexOf(air, System.Linq.Enumerable.Max(air))]);
		// The ranking in this game shows empty result strings.
		Assert.Equal(new string[] { "", "", "", "" }, Play.Find<Menu>().GetLastResult());
	}

	[Fact]
	public void BalloonsStillHeldAtTheEndScoreNothingAndShareTheLastPlace()
	{
		Session s = FreePlay.Load("Inflado", 0, true, true, false, false);
		InfladoGameState state = Play.Find<InfladoGameState>();
		InfladoBalloonController[] balloons = Balloons();
		while (state.GetState() != InfladoGameState.InfladoState.Pumping && !s.Ended) s.Frame();
		// Remotes 0 and 1 press MINUS and PLUS and shake six times each; the asserts expect both
		// balloons still held at the end.
		s.Step("press 0 MINUS");
		s.Step("press 1 PLUS");
		for (int i = 0; i < 6; i++) { s.Step("shake 0"); s.Step("shake 1"); }
		s.Step("until-scene Ranking 40");

		Assert.Equal(0, balloons[0].score);
		Assert.Equal(0, balloons[1].score);
		Assert.True(balloons[2].score > 0 && balloons[3].score > 0);
		byte[] places = Play.Find<Menu>().GetPlayersPosition();
		Assert.Equal(places[0], places[1]);
		// The two held balloons share the place after the CPU players: 2 if the CPU scores tie,
		// otherwise 3 (for example, CPU scores 5 and 5 share 1 and the held balloons get 2).
		Assert.Equal(balloons[2].score == balloons[3].score ? 2 : 3, places[0]);
	}
}
