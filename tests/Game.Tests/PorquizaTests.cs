/*
 * Drives the Porquiza pig-catching minigame from remote 0 and checks the pens' points and the
 * ranking. Stick turns a world direction into a stick command. CatchAndThrowInto uses it to steer
 * player 1 in a loop that reads the pigs and the player's state on each pass. Start waits until
 * the game state reports playing, and every test calls it before acting. Scores come from
 * PorquizaHUD.points, one entry per pen, and two tests cut the round short by setting the points
 * or a short timer.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class PorquizaTests
{
	static void Stick(Session s, Vector3 direction)
	{
		// The height is dropped before normalizing, so (3, 5, 4) becomes (0.6, 0, 0.8) and is sent
		// as "stick 0 0.6 0.8".
		direction.y = 0;
		direction.Normalize();
		// The invariant culture keeps the decimal separator a dot whatever the machine's locale.
		s.Step(string.Format(CultureInfo.InvariantCulture, "stick 0 {0} {1}", direction.x, direction.z));
	}

	// Remote 0 (with a nunchuk) runs to the nearest free pig, catches it with A, carries it to the pen and throws it with A.
	static void CatchAndThrowInto(Session s, int pen)
	{
		PorquizaPlayerActions me = (PorquizaPlayerActions)GameObject.Find("/Players/Player1").GetComponent(typeof(PorquizaPlayerActions));
		Transform target = GameObject.Find("/Pigpens/Pigpen" + pen).transform;
		PorquizaHUD hud = Play.Find<PorquizaHUD>();
		// pen is 1-based, so pen 1 reads points[0]. The loop stops as soon as that entry changes,
		// or after 600 passes, in which case the caller's assert fails.
		int before = hud.points[pen - 1];
		s.Step("extension 0 nunchuk");
		for (int k = 0; k < 600 && hud.points[pen - 1] == before; k++)
		{
			if (!me.IsCarringPig())
			{
				Transform nearest = null;
				foreach (PorquizaPigController pig in Object.FindObjectsOfType(typeof(PorquizaPigController)))
					if (!pig.IsCaught() && (nearest == null || Vector3.Distance(pig.transform.position, me.transform.position) < Vector3.Distance(nearest.position, me.transform.position)))
						nearest = pig.transform;
				// When every pig is caught, it waits 0.1 s and looks again instead of steering.
				if (nearest == null) { s.Wait(0.1f); continue; }
				Stick(s, nearest.position - me.transform.position);
				// A is tapped only once the player reports a pig target.
				if (me.GetPigTarget() != null) s.Step("tap 0 A");
			}
			else if (Vector3.Distance(target.position, me.transform.position) > 4f)
				Stick(s, target.position - me.transform.position);
			else
			{
				// Within 4 units of the pen, the pig is thrown, the stick is released, and 2 s
				// pass before the points are checked again.
				s.Step("tap 0 A");
				s.Step("stick 0 0 0");
				s.Wait(2f);
			}
		}
		// Releases the stick so the player does not keep running into the steps that follow.
		s.Step("stick 0 0 0");
	}

	static PorquizaGamestate Start(Session s)
	{
		PorquizaGamestate state = Play.Find<PorquizaGamestate>();
		while (!state.IsPlaying()) s.Frame();
		return state;
	}

	[Fact]
	public void TheHumanPensAPigAndTheRankingFollowsThePoints()
	{
		Session s = FreePlay.Load("Porquiza", 0, true, false, false, false);
		Start(s);
		PorquizaHUD hud = Play.Find<PorquizaHUD>();
		// Only player 1 is loaded as a human here, and it must carry the human input component.
		Assert.NotNull(GameObject.Find("/Players/Player1").GetComponent(typeof(PorquizaHumanInput)));
		CatchAndThrowInto(s, 1);
		Assert.True(hud.points[0] >= 1);

		s.Step("until-scene Ranking 90");
		Menu menu = Play.Find<Menu>();
		Assert.Equal(FreePlay.Places(hud.points, true, true), menu.GetPlayersPosition());
		Assert.Equal(System.Array.ConvertAll(hud.points, x => x.ToString()), menu.GetLastResult());
	}

	[Fact]
	public void APigThrownIntoAnotherPenScoresForItsOwner()
	{
		Session s = FreePlay.Load("Porquiza", 0, true, true, true, true);
		Start(s);
		CatchAndThrowInto(s, 2);
		// Pen 2's point goes to player 2 even though remote 0 threw the pig.
		Assert.Equal(new int[] { 0, 1, 0, 0 }, Play.Find<PorquizaHUD>().points);
	}

	[Fact]
	public void TheGameEndsOnceEveryPigIsPenned()
	{
		Session s = FreePlay.Load("Porquiza", 0, false, false, false, false);
		PorquizaGamestate state = Start(s);
		while (state.IsPlaying()) s.Frame();

		// Time left on the timer shows the round ended because the pens filled, not because the
		// clock ran out.
		Assert.True(((TimerManager)state.hudManagerObject.GetComponent(typeof(TimerManager))).getRemainingTime() > 0);
		foreach (PorquizaPigController pig in Object.FindObjectsOfType(typeof(PorquizaPigController))) Assert.True(pig.IsInPen());
	}

	[Fact]
	public void EqualPointsShareAPlace()
	{
		Session s = FreePlay.Load("Porquiza", 0, true, true, true, true);
		PorquizaGamestate state = Start(s);
		Play.Find<PorquizaHUD>().points = new int[] { 2, 0, 2, 1 };
		TimerManager timer = (TimerManager)state.hudManagerObject.GetComponent(typeof(TimerManager));
		// A 0.5 s limit ends the round soon after the points are set. {2,0,2,1} puts both 2s
		// first, the 1 second and the 0 third.
		timer.Limit = 0.5f;
		timer.startTimer();
		s.Step("until-scene Ranking 20");

		Assert.Equal(new byte[] { 1, 3, 1, 2 }, Play.Find<Menu>().GetPlayersPosition());
	}
}
