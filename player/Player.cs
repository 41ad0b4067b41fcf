// The host's part, as Unity's player does it on the console: boots "Starting", builds each scene that the code loads
// (player/Scenes), runs frames, feeds the four remotes from an input script and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Player parses the command line into Options, hands the script lines to one Session and turns the
/// session's result into the exit code; RegisterScenes makes the scene builders known to Host
/// before any boot.
/// </summary>
public static class Player
{
	/// <summary>
	/// The defaults give a run in Spanish on a standard screen, with a save folder named "save",
	/// seed 0 and free NAND space; a null Script means no script file was given.
	/// </summary>
	public class Options
	{
		public string Script;
		public string Save = "save";
		public int Seed;
		public string Language = "es";
		public bool Wide;
		public bool NandFull;
	}

	public static int Main(string[] args)
	{
		Options o = new Options();
		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i];
			if (a == "--wide") { o.Wide = true; continue; }
			if (a == "--nand-full") { o.NandFull = true; continue; }
			// The two flags are handled before this check, so they may come last; any other option
			// with no value after it, for example a bare trailing "--seed", ends in Usage.
			if (i + 1 >= args.Length) return Usage();
			string v = args[++i];
			if (a == "--script") o.Script = v;
			else if (a == "--save") o.Save = v;
			else if (a == "--seed") o.Seed = int.Parse(v, CultureInfo.InvariantCulture);
			else if (a == "--language") o.Language = v;
			else return Usage();
		}
		// Without --script the whole run is "wait 10": ten seconds of frames from the boot, then
		// the end line.
		string[] lines = o.Script != null ? File.ReadAllLines(o.Script) : new string[] { "wait 10" };
		Session s = new Session(o, Console.Out);
		s.Run(lines);
		// Exit code 1 means an error, a timeout or an unknown step; 0 means the script ran out or
		// the game quit; Usage returns 2.
		return s.Failed ? 1 : 0;
	}

	static int Usage()
	{
		Console.Error.WriteLine("usage: Player [--script FILE] [--save DIR] [--seed N] [--language es|en|pt] [--wide] [--nand-full]");
		return 2;
	}

	/// <summary>
	/// Set on the first call, so later Sessions in the same process don't add each scene to Host a
	/// second time.
	/// </summary>
	static bool s_Registered;
	// Each class in the namespace Scenes with a static Build() sets up the scene of its name.
	public static void RegisterScenes()
	{
		if (s_Registered) return;
		s_Registered = true;
		foreach (Type t in typeof(Player).Assembly.GetTypes())
		{
			// Type.EmptyTypes picks only a parameterless Build, and types outside the namespace
			// Scenes are never searched.
			MethodInfo build = t.Namespace == "Scenes" ? t.GetMethod("Build", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null) : null;
			// The void check keeps CreateDelegate to Action from failing; the scene is registered
			// under the bare class name, so Scenes.Barrilancha becomes "Barrilancha".
			if (build != null && build.ReturnType == typeof(void)) Host.AddScene(t.Name, (Action)Delegate.CreateDelegate(typeof(Action), build));
		}
	}
}

// One run of the program: from the boot to the end of its input script.
public class Session
{
	readonly TextWriter m_Out;
	/// <summary>
	/// Every failure sets both fields; Ended alone, as after "quit" or a game quit, stops the steps
	/// without marking the run failed.
	/// </summary>
	public bool Failed, Ended;

	/// <summary>
	/// The order matters: scenes are registered and Host is shut down before the host settings are
	/// written, and SceneLoaded is hooked before the boot, so the boot's own scene load is printed.
	/// </summary>
	public Session(Player.Options o, TextWriter output)
	{
		m_Out = output;
		Player.RegisterScenes();
		Host.GameAssembly = Assembly.Load("Assembly-CSharp");
		Host.Shutdown();
		Host.SaveFolder = o.Save;
		Host.Seed = o.Seed;
		Debug.log = output;
		// Any language other than "en" or "pt" falls back to Spanish, so "fr" gives SPANISH.
		WiiConsoleSettings.language = o.Language == "en" ? WiiConsoleSettings.Language.ENGLISH : o.Language == "pt" ? WiiConsoleSettings.Language.PORTUGUESE : WiiConsoleSettings.Language.SPANISH;
		WiiConsoleSettings.aspectRatio = o.Wide ? WiiConsoleSettings.AspectRatio.Widescreen : WiiConsoleSettings.AspectRatio.Standard;
		NVSystem.lack = o.NandFull ? CheckResult.NO_SPACE : 0;
		WiiInput.Calls.Clear();
		// All four remotes start as connected core remotes with a good battery, centred pointer,
		// no motion and no button held, whatever an earlier session left on them.
		for (int i = 0; i < 4; i++)
		{
			WiiRemote r = WiiInput.GetControllerState(i);
			r.connected = true; r.extension = WiiDevType.Core; r.lowBattery = false;
			r.pointer = Vector2.zero; r.accel = Vector3.zero; r.tilt = 0; r.nunchukState = new WiiNunchuk();
			foreach (WiiButton b in Enum.GetValues(typeof(WiiButton))) r.SetButton(b, false);
		}
		Host.SceneLoaded = name => m_Out.WriteLine("scene " + name);
		// A boot that throws InvalidOperationException sets Ended, so Run skips every line and
		// only prints the end line.
		Guard(() => Host.Boot("Starting"));
	}

	/// <summary>
	/// Only InvalidOperationException is turned into an "error:" line and a failed run; other
	/// exceptions are not caught here.
	/// </summary>
	void Guard(Action a)
	{
		try { a(); }
		catch (InvalidOperationException e) { m_Out.WriteLine("error: " + e.Message); Failed = Ended = true; }
	}

	/// <summary>
	/// For example "tap 0 A   # start" becomes "tap 0 A", and a line holding only a comment is
	/// skipped; the end line is printed even after a failure.
	/// </summary>
	public void Run(IEnumerable<string> lines)
	{
		foreach (string raw in lines)
		{
			if (Ended) break;
			string line = raw;
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			line = line.Trim();
			if (line.Length > 0) Step(line);
		}
		// The time has one decimal in invariant format, so 12.36 s prints as "12.4".
		m_Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "end: scene {0} after {1:0.0} s", Application.loadedLevelName, Time.realtimeSinceStartup));
	}

	/// <summary>
	/// When the host quits, shutDown is checked before returnedToDataManager, so it wins if both
	/// are set.
	/// </summary>
	public void Frame()
	{
		if (Ended) return;
		Guard(Host.Frame);
		if (Host.Quit)
		{
			Ended = true;
			m_Out.WriteLine(WiiOS.shutDown ? "power off" : WiiOS.returnedToDataManager ? "Wii System Memory screen" : "quit");
		}
	}
	/// <summary>
	/// Runs whole frames until the clock reaches the end: at 3.0 s, "wait 2" runs frames until 5.0
	/// s; zero or a negative time runs none.
	/// </summary>
	public void Wait(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (!Ended && Time.realtimeSinceStartup < end) Frame();
	}

	/// <summary>
	/// Script button names are matched exactly, in upper case; "a" is not "A".
	/// </summary>
	static readonly Dictionary<string, WiiButton> s_Buttons = new Dictionary<string, WiiButton>
	{
		{ "A", WiiButton.A }, { "B", WiiButton.B }, { "1", WiiButton.One }, { "2", WiiButton.Two },
		{ "PLUS", WiiButton.Plus }, { "MINUS", WiiButton.Minus }, { "HOME", WiiButton.Home },
		{ "UP", WiiButton.Up }, { "DOWN", WiiButton.Down }, { "LEFT", WiiButton.Left }, { "RIGHT", WiiButton.Right },
		{ "C", WiiButton.C }, { "Z", WiiButton.Z },
	};

	public void Step(string line)
	{
		string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// Word 1 of any other step with two or more words is a remote number, so "tap 2 B" drives
		// remote 2; one-word steps such as "screen" or "quit" get no remote.
		bool remoteStep = w[0] != "wait" && w[0] != "until-scene" && w.Length > 1;
		WiiRemote r = remoteStep ? WiiInput.GetControllerState(int.Parse(w[1])) : null;
		switch (w[0])
		{
			case "wait": Wait(F(w[1])); break;
			case "until-scene":
				{
					// Without a third word the step waits up to 120 s of frames, so "until-scene
					// Menu 30" allows 30 s instead.
					float end = Time.realtimeSinceStartup + (w.Length > 2 ? F(w[2]) : 120f);
					while (!Ended && Application.loadedLevelName != w[1] && Time.realtimeSinceStartup < end) Frame();
					// A run that ended inside the loop is not a timeout; only a running session
					// that missed the scene fails.
					if (!Ended && Application.loadedLevelName != w[1]) { m_Out.WriteLine("timeout: scene " + w[1] + " not reached"); Failed = Ended = true; }
					break;
				}
			// Press and release change the button and run one frame, so the change takes effect at
			// once and the state stays for later steps.
			case "press": r.SetButton(s_Buttons[w[2]], true); Frame(); break;
			case "release": r.SetButton(s_Buttons[w[2]], false); Frame(); break;
			// The button is held for two frames and released before a third, so a tap always costs
			// three frames.
			case "tap": r.SetButton(s_Buttons[w[2]], true); Frame(); Frame(); r.SetButton(s_Buttons[w[2]], false); Frame(); break;
			case "point":
				{
					// "@Name" aims at a named object, otherwise words 2 and 3 are x and y in
					// screen pixels.
					Vector2 p = w[2].StartsWith("@") ? Locate(w[2].Substring(1)) : new Vector2(F(w[2]), F(w[3]));
					// Centre the pixel, then scale: on a 640x480 screen, (400, 360) gives x (0.625
					// - 0.5) / 0.375 = 0.333 and y (0.75 - 0.5) * 2 = 0.5; the screen centre gives
					// (0, 0).
					r.pointer = new Vector2((p.x / UnityEngine.Screen.width - 0.5f) / 0.375f, (p.y / UnityEngine.Screen.height - 0.5f) * 2f);
					// the cursors follow the pointer from the next fixed step and are drawn after it
					Frame(); Frame(); Frame();
					break;
				}
			case "shake":
				// Ten frames of y acceleration alternating +3.5 and -3.5, starting with +3.5; the
				// reset to zero runs no frame of its own.
				for (int i = 0; i < 10; i++) { r.accel = new Vector3(0, i % 2 == 0 ? 3.5f : -3.5f, 0); Frame(); }
				r.accel = Vector3.zero;
				break;
			case "accel": r.accel = new Vector3(F(w[2]), F(w[3]), F(w[4])); Frame(); break;
			case "tilt": r.tilt = F(w[2]); Frame(); break;
			case "stick": r.nunchukState.stick = new Vector2(F(w[2]), F(w[3])); Frame(); break;
			case "extension":
				// Any other name, or "core", gives a core remote.
				r.extension = w[2] == "nunchuk" ? WiiDevType.Nunchuk : w[2] == "classic" ? WiiDevType.Classic : w[2] == "guitar" ? WiiDevType.GUITAR_CONTROLLER : WiiDevType.Core;
				Frame();
				break;
			// Only "low" sets the warning; any other word clears it.
			case "battery": r.lowBattery = w[2] == "low"; Frame(); break;
			case "disconnect": r.connected = false; Frame(); break;
			case "connect": r.connected = true; Frame(); break;
			// Always taps on remote 0; a number after "home" is ignored.
			case "home": Step("tap 0 HOME"); break;
			// The power and reset flags are set and one frame run; they are not cleared here.
			case "power": WiiOS.powerButtonState = true; Frame(); break;
			case "reset": WiiOS.resetButtonState = true; Frame(); break;
			case "screen": PrintScreen(); break;
			// Ends without a frame; Run still prints the end line and the run does not fail.
			case "quit": Ended = true; break;
			default: m_Out.WriteLine("error: unknown step: " + line); Failed = Ended = true; break;
		}
	}

	/// <summary>
	/// Invariant culture keeps "0.5" parsing the same whatever the machine's locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// The centre of the GUITexture or GUIText of that name, or of the object of that name seen by the main camera.
	static Vector2 Locate(string name)
	{
		// An inactive object, or one seen neither as a GUI element nor by a main camera, is passed
		// over for the next one of that name; with no match the pointer goes to the screen centre.
		foreach (GameObject go in Host.Objects())
		{
			if (go.name != name || !go.active) continue;
			GUIElement e = (GUIElement)go.GetComponent(typeof(GUIElement));
			if (e != null) { Rect rc = e.GetScreenRect(); return new Vector2(rc.x + rc.width / 2, rc.y + rc.height / 2); }
			// The Vector3 screen point is cut to a Vector2, dropping its depth.
			if (Camera.main != null) return Camera.main.WorldToScreenPoint(go.transform.position);
		}
		return new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
	}

	public void PrintScreen()
	{
		// The header notes a stopped clock when timeScale is 0, as in a paused game.
		m_Out.WriteLine("screen " + Application.loadedLevelName + (Time.timeScale == 0 ? " (time stopped)" : ""));
		foreach (GameObject go in Host.Objects())
		{
			if (!go.active) continue;
			GUITexture t = (GUITexture)go.GetComponent(typeof(GUITexture));
			// A GUITexture with no texture prints "-" in place of a name.
			if (t != null && t.enabled) m_Out.WriteLine("  texture " + (t.texture != null ? t.texture.name : "-") + " " + t.GetScreenRect() + " (" + go.name + ")");
			GUIText x = (GUIText)go.GetComponent(typeof(GUIText));
			// Line breaks are printed as \n so each text stays on one output line.
			if (x != null && x.enabled && !string.IsNullOrEmpty(x.text)) m_Out.WriteLine("  text \"" + x.text.Replace("\n", "\\n") + "\" (" + go.name + ")");
		}
		foreach (string d in Host.Draws) m_Out.WriteLine("  gui " + d);
	}
}
