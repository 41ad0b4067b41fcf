/*
 * Tests the water-balloon shooting game. Shoot builds a temporary particle emitter 1.5 units in
 * front of a tube, fires a set number of particles along +z and destroys the emitter. Balloons
 * counts the balloons under a tube's positionBallon. The tests check CPU play to the ranking, tied
 * places, and how the open and closed tubes respond to water.
 */
using UnityEngine;
using Xunit;

public class GlobosTests
{
	[Fact]
	public void FourCPUsFillBalloonsUntilTheTimeEndsAndTheRankingFollowsTheScores()
	{
		Session s = FreePlay.Load("Globos", 0, false, false, false, false);
		GlobosGameState state = Play.Find<GlobosGameState>();
		s.Step("until-scene Ranking 60");

		Assert.Equal("Ranking", Application.loadedLevelName);
		// The byte scores are widened to int for FreePlay.Places and for the string check.
		int[] scores = System.Array.ConvertAll(state.PlayerScore, b => (int)b);
		Assert.True(scores[0] + scores[1] + scores[2] + scores[3] > 0);
		Menu menu = Play.Find<Menu>();
		// Here Places takes the flags (true, false), and ties then skip the next place.
		Assert.Equal(FreePlay.Places(scores, true, false), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(scores, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void TiesShareAPlaceAndTheNextPlaceSkips()
	{
		Session s = FreePlay.Load("Globos", 0, true, true, true, true);
		GlobosGameState state = Play.Find<GlobosGameState>();
		s.Wait(10f);
		// Scores {3,3,1,0} give places {1,1,3,4}: the tie shares 1 and the next place skips 2.
		state.PlayerScore = new byte[] { 3, 3, 1, 0 };
		s.Step("until-scene Ranking 60");

		Assert.Equal(new byte[] { 1, 1, 3, 4 }, Play.Find<Menu>().GetPlayersPosition());
	}

	// A jet of water particles into a tube of column 1
	static void Shoot(Session s, GlobosTarget tube, int particles)
	{
		GameObject hose = new GameObject("Hose", typeof(ParticleEmitter));
		hose.transform.position = tube.transform.position - new Vector3(0, 0, 1.5f);
		// With emit off, only the particles from the explicit Emit call are fired.
		hose.particleEmitter.emit = false;
		hose.particleEmitter.localVelocity = new Vector3(0, 0, 10);
		hose.particleEmitter.Emit(particles);
		s.Wait(0.5f);
		// The emitter is removed after the wait so that shots do not pile up.
		Object.Destroy(hose);
	}

	static int Balloons(GlobosTarget tube) { return tube.positionBallon.GetComponentsInChildren(typeof(GlobosBallon)).Length; }

	[Fact]
	public void TheOpenTubeFillsItsBalloonOrScoresANewOneAndAClosedTubeGetsNothing()
	{
		Session s = FreePlay.Load("Globos", 0, true, true, true, true);
		GlobosGameState state = Play.Find<GlobosGameState>();
		s.Wait(5f);
		GlobosActivateTube column = (GlobosActivateTube)GameObject.Find("Tubes/Column1").GetComponent(typeof(GlobosActivateTube));
		int open = column.currentSelectedTube;
		GlobosTarget openTube = (GlobosTarget)column.transform.Find("Tube" + (open + 1)).GetComponent(typeof(GlobosTarget));
		// The closed tube is the one after the open one, wrapping around: open index 0 gives Tube1
		// and Tube2, and open index 3 gives Tube4 and Tube1.
		GlobosTarget closedTube = (GlobosTarget)column.transform.Find("Tube" + ((open + 1) % 4 + 1)).GetComponent(typeof(GlobosTarget));
		Transform balloon = openTube.positionBallon.GetComponentInChildren(typeof(GlobosBallon)).transform;
		Transform closedBalloon = closedTube.positionBallon.GetComponentInChildren(typeof(GlobosBallon)).transform;
		Vector3 closedScale = closedBalloon.localScale;

		Shoot(s, openTube, 10);
		Assert.Equal(0, state.PlayerScore[0]);
		// Ten particles grow the balloon past scale 1.04 without scoring.
		Assert.True(balloon.localScale.x > 1.04f);

		// 400 particles leave the tube with no balloon, and one more particle scores for player 0
		// and brings a new balloon.
		Shoot(s, openTube, 400);
		Assert.Equal(0, Balloons(openTube));
		Shoot(s, openTube, 1);
		Assert.Equal(new byte[] { 1, 0, 0, 0 }, state.PlayerScore);
		Assert.Equal(1, Balloons(openTube));

		Shoot(s, closedTube, 400);
		Assert.Equal(new byte[] { 1, 0, 0, 0 }, state.PlayerScore);
		// The closed tube neither scores nor changes its balloon's scale.
		Assert.Equal(closedScale, closedBalloon.localScale);
	}
}
