/*
 * Checks the Pinata minigame, loading it with FreePlay.Load and advancing it only through the
 * Session. A round of CPU players must end in the Ranking scene with every playerScores entry
 * above zero, and the menu's places and result strings must match those scores. A forced tie must
 * share a place. With humans, a single shake beside a pinata must give one point, and the breaking
 * hit must drop breakCandy candies under /Candy.
 */
using UnityEngine;
using Xunit;

public class PinataTests
{
	[Fact]
	public void CpuPlayersReachThePinatasScoreAndThePlacesFollowTheCandies()
	{
		Session s = FreePlay.Load("Pinata", 0, false, false, false, false);
		PinataGameState state = Play.Find<PinataGameState>();
		s.Step("until-scene Ranking 90");

		// playerScores is read after the Ranking scene has loaded, and the same array feeds the
		// expected places and strings.
		int[] scores = state.playerScores;
		Assert.All(scores, x => Assert.True(x > 0));
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(scores, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(scores, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void TiesShareAPlaceAndTheNextScoreTakesTheNextPlace()
	{
		Session s = FreePlay.Load("Pinata", 0, false, false, false, false);
		PinataGameState state = Play.Find<PinataGameState>();
		while (state.hudManager.GetState() != HUDState.Finish) s.Frame();
		// These scores are written once the HUD reaches Finish. 7 takes first, both 3s share
		// second, and 1 is third, not fourth.
		state.playerScores = new int[] { 3, 7, 3, 1 };
		s.Step("until-scene Ranking 20");

		Assert.Equal(new byte[] { 2, 1, 2, 3 }, Play.Find<Menu>().GetPlayersPosition());
	}

	[Fact]
	public void AHitThrowsTheHitterOneCandyAndABreakScattersBreakCandy()
	{
		Session s = FreePlay.Load("Pinata", 0, true, true, true, true);
		Transform pinatas = GameObject.Find("/Pinatas").transform, candy = GameObject.Find("/Candy").transform;
		PinataPlayerActions player = (PinataPlayerActions)GameObject.Find("Player1").GetComponent(typeof(PinataPlayerActions));
		while (pinatas.childCount == 0) s.Frame();
		PinataController pinata = (PinataController)pinatas.GetChild(0).GetComponent(typeof(PinataController));
		// Player 1 is placed 0.9 units along x from the first pinata spawned under /Pinatas.
		player.transform.position = pinata.transform.position + new Vector3(0.9f, 0f, 0f);
		s.Step("wait 0.5");

		s.Step("shake 0");
		s.Step("wait 1.5");
		Assert.Equal(1, player.GetPoints());

		// Counting the first and last shakes, hitPoints shakes are sent in all. With 5 hit points,
		// the loop adds hits 2, 3 and 4.
		for (int hit = 2; hit < pinata.hitPoints; hit++) { s.Step("shake 0"); s.Step("wait 1.5"); }
		s.Step("shake 0");
		while (candy.childCount == 0) s.Frame();
		// The count is taken in the first frame in which /Candy has any child, so all the break
		// candy must appear in that one frame.
		Assert.Equal(pinata.breakCandy, candy.childCount);
	}
}
