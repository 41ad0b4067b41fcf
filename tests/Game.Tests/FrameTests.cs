// The minigame frame (HUD Ready/Go/Finish, pause), the "Ranking" screen, and MoveController.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameTests
{
	[Fact]
	public void ReadyShowsReadyThenGoAndFinishEndsIdleBeforeTheRanking()
	{
		Session s = FreePlay.Load("Pozole", 0, false, false, false, false);
		HudManager hud = Play.Find<HudManager>();
		// Records each HUD state only when it differs from the last one seen, which gives the
		// order of states over the run.
		List<HUDState> seen = new List<HUDState>();
		while (Application.loadedLevelName == "Pozole" && Time.realtimeSinceStartup < 120)
		{
			s.Frame();
			if (hud && (seen.Count == 0 || seen[seen.Count - 1] != hud.GetState())) seen.Add(hud.GetState());
			// Finish may appear only after readyDone is set.
			if (hud && hud.GetState() == HUDState.Finish) Assert.True(hud.readyDone);
		}
		Assert.Equal(new[] { HUDState.Ready, HUDState.Start, HUDState.Idle, HUDState.Finish, HUDState.Idle }, seen.ToArray());
		Assert.Equal("Ranking", Application.loadedLevelName);
	}

	[Fact]
	public void PlusPausesTheGameWithTimeStoppedAndPlusAgainResumes()
	{
		Session s = FreePlay.Load("Pozole", 0, true, false, false, false);
		HudManager hud = Play.Find<HudManager>();
		while (!hud.readyDone || Play.Find<MessageContainer>().curMessage != ChavoMessageType.None) s.Frame();
		// Pause is tried only after Ready/Go is done and no message stands.
		s.Step("wait 1");
		s.Step("tap 0 PLUS");
		Assert.Equal(HUDState.Pause, hud.GetState());
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		// Time.time is read before a 2 s wait; with timeScale at 0 it must not move.
		float clock = Time.time;
		s.Step("wait 2");
		Assert.Equal(clock, Time.time);
		s.Step("tap 0 PLUS");
		Assert.Equal(HUDState.Idle, hud.GetState());
		Assert.Equal(1f, Time.timeScale);
		s.Step("wait 1");
		Assert.True(Time.time > clock);
	}

	[Fact]
	public void TheHumansBadgeIsInTheConsolesLanguage()
	{
		Session s = FreePlay.Load("Pozole", 0, true, false, false, false);
		while (!Play.Find<HudManager>().readyDone) s.Frame();
		// The badge name joins the player index with the Spanish word, matching the "es" language
		// that FreePlay.Load starts with.
		Assert.Equal("P0_Jugador", Play.Find<CommonHUD>().GUIStatus[0].texture.name);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void TheRankingShowsThePlacesAndTextsTheGameReported(bool cup)
	{
		Session s = Play.Start(Play.NewSave());
		s.Frame();
		for (byte i = 0; i < 4; i++) Play.Find<GameStateMaster>().setPlayer(i, i, i == 0);
		Menu menu = Play.Find<Menu>();
		TournamentManager tournament = Play.Find<TournamentManager>();
		// In cup mode, positions and texts go to TournamentManager, otherwise to Menu, and the
		// ranking must read whichever the mode selects.
		menu.SetGameMode(cup);
		string[] texts = { "12", "30", "7", "30" };
		byte[] places = { 2, 1, 3, 1 };
		for (byte p = 0; p < 4; p++)
		{
			if (cup) tournament.UpdatePlayerPosition(places[p], p); else menu.UpdatePlayerPosition(places[p], p);
		}
		if (cup) tournament.SetResult(texts); else menu.SetResult(texts);
		Application.LoadLevel("Ranking");
		s.Step("wait 3");
		RankingManager ranking = Play.Find<RankingManager>();
		string[] placeNames = { "Place_1st", "Place_2nd", "Place_3rd", "Place_4th" };
		for (int p = 0; p < 4; p++)
		{
			// Places are 1-based, so place p uses placeNames[p - 1]. Only first places play a
			// Happy animation, and the retry button shows only outside a cup.
			Assert.Equal(placeNames[places[p] - 1], ranking.t_Places[p].texture.name);
			Assert.Equal(texts[p], ranking.t_Score[p].text);
			Animation model = ranking.characterInstances[p].animation;
			Assert.Equal(places[p] == 1, model.IsPlaying("HappyStart") || model.IsPlaying("HappyLoop"));
		}
		Assert.Equal(!cup, ranking.retryButton.guiTexture.enabled);
	}

	[Fact]
	public void AMoveControllerRunsToItsTargetPointAndStops()
	{
		Session s = Play.Start(Play.NewSave());
		s.Frame();
		// A new GameObject starts at the origin, 5 units from the target (3, 0, 4).
		GameObject runner = new GameObject("Runner", typeof(CharacterController), typeof(MoveController));
		MoveController move = (MoveController)runner.GetComponent(typeof(MoveController));
		move.targetMode = TargetMode.TargetPoint;
		move.targetPoint = new Vector3(3, 0, 4);
		move.runTopSpeed = 2;
		move.currentMovementType = MovementType.Running;
		move.enableMoveController = true;
		s.Step("wait 1");
		// At top speed 2 the runner needs at least 2.5 s, so after 1 s it is still more than 2.5
		// away. After 3 s more it stands within 0.05 of the target on the ground plane, with speed
		// 0.
		Assert.True(Vector3.Distance(runner.transform.position, new Vector3(3, 0, 4)) > 2.5f);
		s.Step("wait 3");
		Vector3 p = runner.transform.position;
		Assert.True(Vector2.Distance(new Vector2(p.x, p.z), new Vector2(3, 4)) < 0.05f);
		Assert.Equal(0f, move.speed);
	}
}
