// Runs the program as the Player does: from its start, with an input script, on a save folder of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Output is a single static writer that each Start replaces; the assembly runs tests one at a
/// time.
/// </summary>
public static class Play
{
	public static string NewSave()
	{
		// A new GUID folder per call, so no two sessions share a save.
		string dir = Path.Combine(Path.GetTempPath(), "chavo-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	public static Session Start(string save, string language = "es", int seed = 0)
	{
		Player.Options o = new Player.Options();
		o.Save = save; o.Language = language; o.Seed = seed;
		return new Session(o, Output = new StringWriter());
	}

	public static StringWriter Output;

	// The whole run: its printed output.
	public static string Run(string save, params string[] script)
	{
		Session s = Start(save);
		s.Run(script);
		return Output.ToString();
	}

	/// <summary>
	/// Gives the first object of type T, or null when there is none.
	/// </summary>
	public static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
}
