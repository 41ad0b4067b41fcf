// The end of a cup: the final ranking loaded directly after the boot with the cup's medals set.
using System;
using UnityEngine;
using Xunit;

public class FinalRankingTests
{
	// medals[p] = trophies, crowns, medals of player p
	static Session Ranking(int[][] medals, bool secondPass = false)
	{
		Session s = Play.Start(Play.NewSave());
		s.Frame();
		GameStateMaster master = Play.Find<GameStateMaster>();
		for (byte i = 0; i < 4; i++) master.setPlayer(i, (byte)(3 - i), i == 0);
		TournamentManager cup = Play.Find<TournamentManager>();
		cup.NewTournament(10);
		cup.secondFinalRanking = secondPass;
		for (byte p = 0; p < 4; p++)
			for (byte k = 0; k < 3; k++)
				for (int n = 0; n < medals[p][k]; n++) cup.PlayerGetMedal(p, k);
		Application.LoadLevel("FinalRanking");
		s.Wait(30);
		return s;
	}

	static string Places()
	{
		string r = "";
		for (int i = 0; i < 4; i++) r += GameObject.Find("Place" + i).guiTexture.texture.name.Substring(5);
		return r;
	}

	[Fact]
	public void ScoresMakePlacesWithTiesSharingAndTwoMedalsMakeACrownAndTwoCrownsATrophy()
	{
		// points: 0*4+1*2+3 = 5, 1*4+0+1 = 5, 2, 0
		Session s = Ranking(new[] { new[] { 0, 1, 3 }, new[] { 1, 0, 1 }, new[] { 0, 0, 2 }, new[] { 0, 0, 0 } });
		Assert.Equal("1123", Places());
		// each medal's count stands on its background
		Assert.True(GameObject.Find("TrophyBG").guiTexture.GetScreenRect().width > 0);
		byte[,] table = Play.Find<TournamentManager>().RetrieveScores();
		Assert.Equal(new byte[] { 1, 0, 1, 1, 0, 1, 0, 1, 0, 0, 0, 0 }, new[] { table[0, 0], table[0, 1], table[0, 2], table[1, 0], table[1, 1], table[1, 2], table[2, 0], table[2, 1], table[2, 2], table[3, 0], table[3, 1], table[3, 2] });
		// first place shared: the ranking is final, Next shows the winners and returns to the title
		s.Step("tap 0 PLUS");
		s.Step("until-scene Starting 30");
		Assert.Equal(1, PlayerPrefs.GetInt("InitialScene"));
	}

	[Fact]
	public void ASoleLeaderIsSentToTheTugOfWarFinalAndTheSecondPassIsFinal()
	{
		Session s = Ranking(new[] { new[] { 2, 0, 0 }, new[] { 1, 0, 0 }, new[] { 0, 0, 1 }, new[] { 0, 1, 0 } });
		Assert.Equal("1243", Places());
		s.Step("tap 0 PLUS");
		s.Wait(5);
		Assert.Equal("JalaLaCuerda", Play.Find<GameStateMaster>().levelToBeLoaded);
		Assert.True(Play.Find<TournamentManager>().secondFinalRanking);

		s = Ranking(new[] { new[] { 2, 0, 0 }, new[] { 1, 0, 0 }, new[] { 0, 0, 1 }, new[] { 0, 1, 0 } }, true);
		s.Step("tap 0 PLUS");
		s.Step("until-scene Starting 30");
		Assert.Equal("Starting", Application.loadedLevelName);
	}
}
