using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class H1ScratchTests
{
	readonly ITestOutputHelper o;
	public H1ScratchTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch()
	{
		string scene = Environment.GetEnvironmentVariable("H1_SCENE") ?? "Pozole";
		Session s = Play.Start(Play.NewSave());
		s.Wait(3);
		GameStateMaster gsm = Play.Find<GameStateMaster>();
		for (byte i = 0; i < 4; i++) gsm.setPlayer(i, i, i == 0);
		Application.LoadLevel(scene);
		float end = Time.realtimeSinceStartup + 20;
		float next = 0;
		while (!s.Ended && Time.realtimeSinceStartup < end && Application.loadedLevelName != "Ranking")
		{
			s.Frame();
			if (Time.realtimeSinceStartup > next) { next += 0.25f; H1Probe.Print(scene, o); }
		}
		o.WriteLine(Play.Output.ToString());
		foreach (string e in Host.Errors) o.WriteLine("ERR " + e);
		Menu m = Play.Find<Menu>();
		o.WriteLine("places " + string.Join(",", m.GetPlayersPosition()) + " result " + string.Join(",", m.GetLastResult() ?? new string[0]));
	}
}
