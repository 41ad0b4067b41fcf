// Stand-in for the Unity 3 engine: Application (with the Wii add-on's level calls), Time (a simulated frame clock),
// Screen, Debug, PlayerPrefs (a file in the save folder) and Input (remote 0's pointer and A are the mouse).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Application
	{
		public static bool isEditor { get { return false; } }
		public static string loadedLevelName { get { return Host.s_LoadedLevel; } }
		public static int loadedLevel { get { return Host.LevelIndex(Host.s_LoadedLevel); } }
		public static void LoadLevel(string name) { Host.RequestLoad(name, false); }
		public static void LoadLevelAdditive(string name) { Host.RequestLoad(name, true); }
		public static void UnloadLevelAssets(string name) { }
		public static void UnloadLevelAssets(string name, bool all) { }
		public static void EnableLoadingScreen(int mode) { }
		public static void DontDestroyOnLoad(Object target) { Object.DontDestroyOnLoad(target); }
	}

	// A frame lasts about 1/60 s, a little more or less each time, as on the console.
	public static class Time
	{
		static System.Random s_Rng = new System.Random(0);
		static float s_Time, s_Delta, s_Real, s_FixedTime, s_Scale = 1f;
		static int s_Frame;
		static bool s_InFixed;
		public static float fixedDeltaTime = 0.02f;

		public static float timeScale { get { return s_Scale; } set { s_Scale = Math.Max(0f, value); } }
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_Delta; } }
		public static float time { get { return s_InFixed ? s_FixedTime : s_Time; } }
		public static float realtimeSinceStartup { get { return s_Real; } }
		public static int frameCount { get { return s_Frame; } }

		internal static void Reset(int seed)
		{
			s_Rng = new System.Random(seed);
			s_Time = s_Delta = s_Real = s_FixedTime = 0;
			s_Scale = 1f; s_Frame = 0; s_InFixed = false;
		}
		internal static void BeginFrame()
		{
			float real = (1f / 60f) * (1f + ((float)s_Rng.NextDouble() - 0.5f) * 0.1f);
			s_Frame++;
			s_Real += real;
			s_Delta = real * s_Scale;
			s_Time += s_Delta;
		}
		internal static bool NextFixedStep()
		{
			if (s_FixedTime + fixedDeltaTime > s_Time) return false;
			s_FixedTime += fixedDeltaTime;
			s_InFixed = true;
			return true;
		}
		internal static void EndFixedStep() { s_InFixed = false; }
	}

	public static class Screen
	{
		/// <summary>
		/// In this stub these are settable fields fixed at 640 by 480. In Unity they are read-only
		/// properties that give the real screen size.
		/// </summary>
		public static int width = 640;
		public static int height = 480;
	}

	public static class Debug
	{
		public static TextWriter log;
		public static void Log(object message) { if (log != null) log.WriteLine("log: " + message); }
		public static void LogError(object message) { if (log != null) log.WriteLine("error: " + message); }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();
		static string FilePath { get { return Path.Combine(Host.SaveFolder, "PlayerPrefs.txt"); } }

		internal static void Load()
		{
			s_Values.Clear();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				int i = line.IndexOf('=');
				if (i > 0) s_Values[line.Substring(0, i)] = line.Substring(i + 1);
			}
		}
		static void Save()
		{
			Directory.CreateDirectory(Host.SaveFolder);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> p in s_Values) lines.Add(p.Key + "=" + p.Value);
			lines.Sort(StringComparer.Ordinal);
			File.WriteAllLines(FilePath, lines);
		}
		public static int GetInt(string key) { string v; int r; return s_Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : 0; }
		/// <summary>
		/// In this stub each Set writes the file at once. Unity keeps changes in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		public static void SetInt(string key, int value) { s_Values[key] = value.ToString(); Save(); }
		public static string GetString(string key) { string v; return s_Values.TryGetValue(key, out v) ? v : ""; }
		public static void SetString(string key, string value) { s_Values[key] = value; Save(); }
	}

	public enum KeyCode
	{
		None = 0, Space = 32, A = 97, D = 100, H = 104, J = 106, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278,
	}

	// The Wii has no keyboard: keys are never down. Remote 0's pointer and A are the mouse.
	public static class Input
	{
		internal static Vector3 s_MousePosition;
		static bool s_Mouse, s_MousePrev;
		public static Vector3 mousePosition { get { return s_MousePosition; } set { s_MousePosition = value; } }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		internal static void SetMouseButton(bool down) { s_MousePrev = s_Mouse; s_Mouse = down; }
		/// <summary>
		/// In this stub the button number is ignored, so every button reads as the same one. Unity
		/// tells buttons 0, 1 and 2 apart.
		/// </summary>
		internal static bool GetMouseButtonDown(int button) { return s_Mouse && !s_MousePrev; }
		internal static bool GetMouseButtonUp(int button) { return !s_Mouse && s_MousePrev; }
		internal static bool GetMouseButton(int button) { return s_Mouse; }
	}
}
