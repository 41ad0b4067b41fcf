/*
 * Tests the pairs game, where the square's player earns a tournament medal. MedalsAfter runs on to
 * the Tournament scene and reads player 0's medal row. Medal maps a pair count to the expected
 * row, and Pick points at a card by name, taps B and waits. The tests cover CPU play, the human's
 * pairs with a mismatch, and a CPU's pairsToFind.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ParesTests
{
	// The medal row of the square's player (player 1) once the game is back on the board: gold, silver, bronze.
	static byte[] MedalsAfter(Session s)
	{
		s.Step("until-scene Tournament 30");
		byte[,] table = Play.Find<TournamentManager>().RetrieveScores();
		return new byte[] { table[0, 0], table[0, 1], table[0, 2] };
	}

	static byte[] Medal(int pairs)
	{
		// 6 pairs give gold, 3 to 5 give silver, 2 give bronze, and fewer give no medal.
		return pairs == 6 ? new byte[] { 1, 0, 0 } : pairs >= 3 ? new byte[] { 0, 1, 0 } : pairs == 2 ? new byte[] { 0, 0, 1 } : new byte[3];
	}

	static ParesCard[] Cards()
	{
		ParesGameState state = Play.Find<ParesGameState>();
		return System.Array.ConvertAll(state.facesSide, c => (ParesCard)c.GetComponent(typeof(ParesCard)));
	}

	static void Pick(Session s, ParesCard card)
	{
		s.Step("point 0 @" + card.name);
		s.Step("tap 0 B");
		s.Step("wait 0.7");
	}

	[Fact]
	public void ACpuPlaysToTheEndAndGetsTheMedalOfItsPairs()
	{
		Session s = FreePlay.Load("Pares", 1, false, false, false, false);
		ParesPlayer player = Play.Find<ParesPlayer>();
		byte[] medals = MedalsAfter(s);

		Assert.Equal(Medal(player.CurrentHits()), medals);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	[InlineData(6)]
	public void TheHumansPairsGiveTheMedalAndTheFirstMismatchEndsPlay(int pairs)
	{
		Session s = FreePlay.Load("Pares", 0, true, false, false, false);
		ParesGameState state = Play.Find<ParesGameState>();
		ParesPlayer player = Play.Find<ParesPlayer>();
		s.Step("wait 1.5");
		s.Step("tap 0 A");
		while (state.GetState() != ParesState.In_Play) s.Frame();
		List<ParesCard> cards = new List<ParesCard>(Cards());
		// Sorting by cardValue puts each pair next to each other, so cards 2p and 2p+1 match.
		cards.Sort((a, b) => a.cardValue.CompareTo(b.cardValue));
		for (int p = 0; p < pairs; p++) { Pick(s, cards[2 * p]); Pick(s, cards[2 * p + 1]); }
		if (pairs < 6)
		{
			// Cards 2n and 2n+2 mismatch, so the pick of 2n+1 must leave it face down because play
			// has ended.
			Pick(s, cards[2 * pairs]);
			Pick(s, cards[2 * pairs + 2]);
			Pick(s, cards[2 * pairs + 1]);
			Assert.Equal(CardState.FaceDown, cards[2 * pairs + 1].thisState);
		}

		Assert.Equal(pairs, player.CurrentHits());
		Assert.Equal(Medal(pairs), MedalsAfter(s));
	}

	[Fact]
	public void ACpuFindsAtLeastItsPairsToFind()
	{
		Session s = FreePlay.Load("Pares", 2, false, false, false, false);
		ParesPlayer player = Play.Find<ParesPlayer>();
		// pairsToFind is set right after loading, and the CPU must then reach at least 4 hits.
		player.pairsToFind = 4;
		s.Step("until-scene Tournament 30");

		Assert.True(player.CurrentHits() >= 4);
	}
}
