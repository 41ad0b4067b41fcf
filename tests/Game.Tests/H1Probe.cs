using System;
using UnityEngine;
using Xunit.Abstractions;

public static class H1Probe
{
	public static void Print(string scene, ITestOutputHelper o)
	{
		string line = Time.realtimeSinceStartup.ToString("0.0") + " " + Application.loadedLevelName + " ";
		if (scene == "Pozole")
		{
			PozoleGameState g = Play.Find<PozoleGameState>();
			if (g != null) line += "state " + g.currentState + " scores " + string.Join(",", g.playersScore);
		}
		if (scene == "Aros")
		{
			ArosGameState g = Play.Find<ArosGameState>();
			TimerManager t = g != null ? (TimerManager)GameObject.Find("HUDManager").GetComponent(typeof(TimerManager)) : null;
			if (g != null) line += "scores " + string.Join(",", g.PlayersScore) + " time " + t.getRemainingTime().ToString("0.0") + " rings " + GameObject.FindObjectsOfType(typeof(ArosRing)).Length;
		}
		if (scene == "Animalario")
		{
			AnimalarioManager g = Play.Find<AnimalarioManager>();
			if (g != null)
			{
				line += g.state + " run " + g.isRunning + " time " + g.timeManager.getRemainingTime().ToString("0.0") + " main " + g.head.currentAngle + g.body.currentAngle + g.tail.currentAngle;
				foreach (GameObject p in g.playerObjects) { AnimalarioPlayer ap = (AnimalarioPlayer)p.GetComponent(typeof(AnimalarioPlayer)); line += " | " + ap.score + " " + ap.cryptex[0].currentAngle + ap.cryptex[1].currentAngle + ap.cryptex[2].currentAngle; }
			}
		}
		if (scene == "Avion")
		{
			AvionGameState g = Play.Find<AvionGameState>();
			if (g != null)
			{
				BlockConstructor bc = Play.Find<BlockConstructor>();
				Quaternion q = g.worldRotator.transform.localRotation; line += q.x.ToString("0.000") + "," + q.y.ToString("0.000") + "," + q.z.ToString("0.000") + "," + q.w.ToString("0.000") + " " + g.worldRotator.transform.localEulerAngles + " init " + g.worldRotator.initialRotation + " "; line += g.gameState + " left " + g.leftPlayers + " angle " + g.worldRotator.transform.localEulerAngles.y.ToString("0") + " speed " + g.worldRotator.currentSpeed.ToString("0") + " obst " + bc.GetCurrentObstacle();
				foreach (GameObject p in g.gamePlayers) { AvionPlayer ap = (AvionPlayer)p.GetComponent(typeof(AvionPlayer)); line += " | " + ap.transform.position.y.ToString("0.00") + " " + ap.score + (ap.crashed ? " X" : ""); }
			}
		}
		o.WriteLine(line);
	}
}
