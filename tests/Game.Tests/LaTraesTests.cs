/*
 * Tests the chase game around the vengala. Playing waits for the Playing state plus 0.2 s, Put
 * teleports a named player, and Holder names whoever holds the vengala. The tests cover a full
 * timed game, the holder losing its score at time-out, tied places, and the limits on stealing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LaTraesTests
{
	static LaTraesGameState Playing(Session s)
	{
		LaTraesGameState state = Play.Find<LaTraesGameState>();
		while (state.currentState != LTGameState.Playing) s.Frame();
		s.Wait(0.2f);
		return state;
	}

	static void Put(string player, Vector3 position) { GameObject.Find(player).transform.position = position; }

	/// <summary>
	/// Holder reads the Player field of the single LaTraesVengala.
	/// </summary>
	static string Holder() { return Play.Find<LaTraesVengala>().Player.name; }

	[Fact]
	public void FourPlayersPlayToTheTimeOutAndThePlacesFollowTheScores()
	{
		Session s = FreePlay.Load("LaTraes", 0, true, false, false, false);
		LaTraesGameState state = Playing(s);
		s.Step("press 0 DOWN");
		List<string> holders = new List<string>();
		// At most 80 * 60 = 4800 frames, or until the scene changes.
		for (int frame = 0; frame < 80 * 60 && Application.loadedLevelName == "LaTraes"; frame++)
		{
			s.Frame();
			// Holders are recorded only while the state is Playing.
			if (state.currentState == LTGameState.Playing && !holders.Contains(Holder())) holders.Add(Holder());
			// Every player stays within 10.5 units of the centre on both x and z.
			foreach (Transform p in state.playerHolder) Assert.True(Mathf.Abs(p.position.x) < 10.5f && Mathf.Abs(p.position.z) < 10.5f);
		}
		// the human runs into the yard's wall and stays in; the CPU players catch the holder
		Assert.True(holders.Count > 2);

		Menu menu = Play.Find<Menu>();
		Assert.Equal(System.Array.ConvertAll(state.playerScore, x => x.ToString()), menu.GetLastResult());
		Assert.Equal(FreePlay.Places(state.playerScore, true, true), menu.GetPlayersPosition());
		Assert.True(state.playerScore[1] + state.playerScore[2] + state.playerScore[3] > 0);
	}

	[Fact]
	public void TheHolderAtTheTimeOutEndsWithNothing()
	{
		Session s = FreePlay.Load("LaTraes", 0, true, true, true, true);
		LaTraesGameState state = Playing(s);
		// One unit to Nun's left is within reach, so the tap takes the vengala.
		Put("Player1", GameObject.Find("Nun").transform.position + Vector3.left);
		s.Step("tap 0 A");
		Assert.Equal("Player1", Holder());
		while (state.currentState != LTGameState.Ending) s.Frame();
		// The holder has points at Ending, but after the ranking its score is 0; with every score
		// at 0, all four share place 1.
		Assert.True(state.playerScore[0] > 0);
		s.Step("until-scene Ranking 10");

		Assert.Equal(0, state.playerScore[0]);
		Assert.Equal(new byte[] { 1, 1, 1, 1 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void EqualScoresShareAPlace()
	{
		Session s = FreePlay.Load("LaTraes", 0, false, false, false, false);
		LaTraesGameState state = Play.Find<LaTraesGameState>();
		while (state.currentState != LTGameState.WaitTiFinish) s.Frame();
		// Scores {30,10,30,0} give places {1,2,1,3}, with no gap after the tie.
		state.playerScore = new int[] { 30, 10, 30, 0 };
		s.Step("until-scene Ranking 10");

		Assert.Equal(new byte[] { 1, 2, 1, 3 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void NoStealBeyondReachNorFromAnImmuneHolder()
	{
		Session s = FreePlay.Load("LaTraes", 0, true, true, true, true);
		Playing(s);
		Vector3 nun = GameObject.Find("Nun").transform.position;
		// 1.4 units from the holder is beyond reach, and 1.0 is within it.
		Put("Player1", nun + new Vector3(-1.4f, 0, 0));
		s.Step("tap 0 A");
		Assert.Equal("Nun", Holder());
		Put("Player1", nun + Vector3.left);
		s.Step("tap 0 A");
		Assert.Equal("Player1", Holder());

		// Just after Player1's steal, Player2 is within reach (1.1 units) but cannot take the
		// vengala.
		Put("Player2", nun + new Vector3(0.1f, 0, 0));
		s.Step("tap 1 A");
		Assert.Equal("Player1", Holder());
		s.Wait(1.2f);
		// After 1.2 s Player2 is 1.4 units from Player1 and fails on reach; at 1.1 units it then
		// succeeds.
		Put("Player2", nun + new Vector3(0.4f, 0, 0));
		s.Step("tap 1 A");
		Assert.Equal("Player1", Holder());
		Put("Player2", nun + new Vector3(0.1f, 0, 0));
		s.Step("tap 1 A");
		Assert.Equal("Player2", Holder());
	}
}
