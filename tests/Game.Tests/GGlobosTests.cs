/*
 * Exercises the balloon-war game through scripted remotes. Playing waits for GamePlay plus half a
 * second. Put teleports and turns a player, and Thrown finds a balloon that is in flight or lying
 * on the ground. The tests cover the ranking at time-out, tied places, hits against an immune
 * target, recharging at bases, and a miss.
 */
using UnityEngine;
using Xunit;

public class GGlobosTests
{
	static GGlobosPlayer Player(GGlobosGameState state, int i) { return (GGlobosPlayer)state.players[i].GetComponent(typeof(GGlobosPlayer)); }

	static GGlobosGameState Playing(Session s)
	{
		GGlobosGameState state = Play.Find<GGlobosGameState>();
		while (state.gameState != GGlobosState.GamePlay) s.Frame();
		// The extra half second after GamePlay passes before any player is moved or a throw is
		// tapped.
		s.Wait(0.5f);
		return state;
	}

	// puts a player at a place, facing a direction
	static void Put(GGlobosGameState state, int i, Vector3 position, Vector3 forward)
	{
		state.players[i].transform.position = position;
		state.players[i].transform.forward = forward;
	}

	[Fact]
	public void FourPlayersFightToTheTimeOutAndThePlacesFollowThePoints()
	{
		Session s = FreePlay.Load("GuerraGlobos", 0, true, false, false, false);
		GGlobosGameState state = Playing(s);
		s.Step("until-scene Ranking 80");

		Menu menu = Play.Find<Menu>();
		Assert.Equal(System.Array.ConvertAll(state.points, x => x.ToString()), menu.GetLastResult());
		Assert.Equal(FreePlay.Places(state.points, true, true), menu.GetPlayersPosition());
		// Players 1 to 3 together must have scored something over the timed game.
		Assert.True(state.points[1] + state.points[2] + state.points[3] > 0);
	}

	[Fact]
	public void EqualPointsShareAPlace()
	{
		Session s = FreePlay.Load("GuerraGlobos", 0, false, false, false, false);
		GGlobosGameState state = Play.Find<GGlobosGameState>();
		while (state.gameState != GGlobosState.Stop) s.Frame();
		// The points are overwritten during Stop, before the ranking reads them.
		state.points = new int[] { 5, 5, 2, 0 };
		s.Step("until-scene Ranking 10");

		// Points {5,5,2,0} give places {1,1,2,3}: the tie shares 1 and the next score takes 2 with
		// no gap.
		Assert.Equal(new byte[] { 1, 1, 2, 3 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void AHitScoresForTheThrowerUnlessTheTargetIsImmune()
	{
		Session s = FreePlay.Load("GuerraGlobos", 0, true, true, true, true);
		GGlobosGameState state = Playing(s);
		// Players 0 and 1 face each other 10 units apart on z 0, and players 2 and 3 do the same
		// on z -8, so each tap has a target straight ahead.
		Put(state, 0, new Vector3(-5, 0, 0), Vector3.right);
		Put(state, 1, new Vector3(5, 0, 0), Vector3.left);
		Put(state, 2, new Vector3(-5, 0, -8), Vector3.right);
		Put(state, 3, new Vector3(5, 0, -8), Vector3.left);
		// The immune flag is set only on player 3, the target of player 2's throw.
		Player(state, 3).isImmune = true;
		s.Step("tap 0 A");
		s.Step("tap 2 A");
		s.Wait(0.5f);

		// Only player 0's hit on player 1 scores; the hit on immune player 3 leaves no point and
		// no damage.
		Assert.Equal(new int[] { 1, 0, 0, 0 }, state.points);
		Assert.True(state.damagedPlayers[1]);
		Assert.False(state.damagedPlayers[3]);
	}

	[Fact]
	public void BalloonsAreRechargedOnlyAtTheOwnOpenBase()
	{
		Session s = FreePlay.Load("GuerraGlobos", 0, true, true, true, true);
		GGlobosGameState state = Playing(s);
		GGlobosPlayer player = Player(state, 0);
		Transform own = GameObject.Find("Base1").transform, other = GameObject.Find("Base2").transform;
		s.Step("tap 0 A");
		s.Wait(5.5f);
		s.Step("tap 0 A");
		// After two throws, 5.5 s apart, no balloon is left to recharge.
		Assert.Equal(0, player.GetBallonCount());

		// Standing on the own base before the covers open gives nothing.
		Put(state, 0, own.position, Vector3.forward);
		s.Wait(0.2f);
		s.Step("tap 0 A");
		Assert.Equal(0, player.GetBallonCount());
		while (!state.isCoversOpen()) s.Frame();
		Put(state, 0, other.position, Vector3.forward);
		s.Wait(0.2f);
		s.Step("tap 0 A");
		// The other team's base gives nothing even with the covers open.
		Assert.Equal(0, player.GetBallonCount());
		// Leaving to the centre and coming back makes a fresh arrival at the open own base, which
		// refills the count to 2.
		Put(state, 0, Vector3.zero, Vector3.forward);
		s.Wait(0.2f);
		Put(state, 0, own.position, Vector3.forward);
		s.Wait(0.2f);
		s.Step("tap 0 A");
		Assert.Equal(2, player.GetBallonCount());
	}

	// the balloon thrown and not yet gone
	static GGlobosFireBallon Thrown()
	{
		// A balloon that is still parented is skipped; null means none is in flight or lying out.
		foreach (GGlobosFireBallon b in Object.FindObjectsOfType(typeof(GGlobosFireBallon))) if (b.enabled && b.transform.parent == null) return b;
		return null;
	}

	[Fact]
	public void AMissScoresNothingNorDoesTheBalloonLeftLyingAndTheNextIsThrownOnceItIsGone()
	{
		Session s = FreePlay.Load("GuerraGlobos", 0, true, true, true, true);
		GGlobosGameState state = Playing(s);
		// The four players are spread to the corners so that player 0's forward throw hits no one.
		Put(state, 0, new Vector3(0, 0, -10), Vector3.forward);
		Put(state, 1, new Vector3(-10, 0, 10), Vector3.forward);
		Put(state, 2, new Vector3(-10, 0, -10), Vector3.forward);
		Put(state, 3, new Vector3(10, 0, 10), Vector3.forward);
		s.Step("tap 0 A");
		s.Wait(2f);
		// Player 1 is put on the balloon's spot two seconds after the throw, and the balloon lying
		// there must not score.
		Put(state, 1, Thrown().transform.position, Vector3.forward);
		s.Wait(4f);

		Assert.Equal(new int[] { 0, 0, 0, 0 }, state.points);
		Assert.False(state.damagedPlayers[1]);
		// Six seconds after the throw the balloon is gone; the next tap throws and brings the
		// count to 0.
		Assert.Null(Thrown());
		s.Step("tap 0 A");
		Assert.Equal(0, Player(state, 0).GetBallonCount());
	}
}
