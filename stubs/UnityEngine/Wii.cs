// Stand-in for Unity's Wii add-on: the remotes (state set by the Player), console settings, the OS buttons, the NAND
// (real files in the save folder), movies, system messages and the profiler. Rumble and speaker calls are recorded.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	// One value per physical button; the other spellings that the scripts use are aliases.
	public enum WiiButton
	{
		None = 0,
		A = 1, ButtonA = 1, Button_A = 1, kButtonA = 1,
		B = 2, Button_B = 2, kButtonB = 2,
		One = 3, Button_1 = 3,
		Two = 4, Button_2 = 4,
		Plus = 5, PLUS = 5, ButtonPlus = 5,
		Minus = 6, ButtonMinus = 6, MinusOrLeft = 6,
		Home = 7,
		Up = 8, UP = 8, Button_Up = 8,
		Down = 9, DOWN = 9, Button_Down = 9,
		Left = 10, LEFT = 10, ButtonLeft = 10, Button_Left = 10,
		Right = 11, RIGHT = 11, ButtonRight = 11, Button_Right = 11,
		C = 12, Z = 13,
		GUITAR_FRET_GREEN = 14, GUITAR_FRET_RED = 15, GUITAR_FRET_YELLOW = 16, GUITAR_FRET_BLUE = 17, UP_GUITAR = 18,
	}

	public enum WiiDevType
	{
		None = 0, NoControllers = 0, INACTIVE = 0, Fake_NoConnection = 0,
		Core = 1, Remote = 1, Wiimote = 1, NORMAL = 1, Standard = 1,
		Nunchuk = 2, Nunchuck = 2, WiiNunchuk = 2, FREESTYLE = 2, ClassicNunchuck = 2,
		Classic = 3,
		GUITAR_CONTROLLER = 4,
		Unknown = 5,
	}
	// Compared with WiiRemote.deviceType both directly and through a cast.
	public struct WiiDeviceType
	{
		readonly WiiDevType m_Type;
		WiiDeviceType(WiiDevType t) { m_Type = t; }
		public static readonly WiiDeviceType None = new WiiDeviceType(WiiDevType.None), NotConnected = None;
		public static implicit operator WiiDeviceType(WiiDevType t) { return new WiiDeviceType(t); }
		public static bool operator ==(WiiDeviceType a, WiiDeviceType b) { return a.m_Type == b.m_Type; }
		public static bool operator !=(WiiDeviceType a, WiiDeviceType b) { return a.m_Type != b.m_Type; }
		public override bool Equals(object o) { return o is WiiDeviceType && this == (WiiDeviceType)o; }
		public override int GetHashCode() { return (int)m_Type; }
	}
	public enum WiiIndex { One = 0, Two = 1, Three = 2, Four = 3 }
	public static class PointingDevice { public enum DeviceType { None = 0 } }

	public class WiiNunchuk
	{
		public Vector2 stick;
		public Vector3 acceleration;
		public float accelerationSpeed;
	}

	public class WiiPadInfo
	{
		public bool dpd;
		public bool lowBattery;
	}

	public class WiiRemote
	{
		public static readonly WiiButton BUTTON_A = WiiButton.A;
		public static readonly WiiButton BUTTON_HOME = WiiButton.Home;

		// set by the Player
		public bool connected = true;
		public WiiDevType extension = WiiDevType.Core;
		public bool lowBattery;
		public Vector2 pointer;
		public Vector3 accel = new Vector3(0, -1, 0);
		public float tilt;
		public WiiNunchuk nunchukState = new WiiNunchuk();
		readonly bool[] m_Held = new bool[32], m_Prev = new bool[32], m_Now = new bool[32];
		Vector2 m_LastPointer;
		internal bool m_Dpd;

		public void SetButton(WiiButton b, bool down) { m_Held[(int)b] = down; }

		internal void BeginFrame()
		{
			Array.Copy(m_Now, m_Prev, 32);
			Array.Copy(m_Held, m_Now, 32);
			positionDiff = pointer - m_LastPointer;
			m_LastPointer = pointer;
		}

		public WiiDevType deviceType { get { return connected ? extension : WiiDevType.None; } }
		public Vector2 position { get { return connected ? pointer : Vector2.zero; } }
		public Vector2 positionDiff;
		public Vector3 acceleration { get { return accel; } }
		public float accelerationSpeed { get { return accel.magnitude; } }
		public Vector2 verticalOrientation { get { return new Vector2(Mathf.Cos(tilt * Mathf.Deg2Rad), Mathf.Sin(tilt * Mathf.Deg2Rad)); } }
		public WiiNunchuk nunchuk { get { return nunchukState; } }
		public bool GetButton(WiiButton b) { return connected && m_Now[(int)b]; }
		public bool GetButtonDown(WiiButton b) { return connected && m_Now[(int)b] && !m_Prev[(int)b]; }
		public bool GetButtonUp(WiiButton b) { return connected && !m_Now[(int)b] && m_Prev[(int)b]; }
	}

	public static class WiiInput
	{
		static readonly WiiRemote[] s_Remotes = { new WiiRemote(), new WiiRemote(), new WiiRemote(), new WiiRemote() };
		static readonly float[] s_RumbleEnd = new float[4], s_SpeakerEnd = new float[4];
		static readonly bool[] s_PadInfoRequested = new bool[4];
		static WiiButton s_MouseButton = WiiButton.A;
		// what the game asked of the remotes' rumble motors and speakers
		public static readonly List<string> Calls = new List<string>();
		public enum DeviceType { None = 0 }

		internal static void Reset()
		{
			for (int i = 0; i < 4; i++) { s_RumbleEnd[i] = s_SpeakerEnd[i] = 0; s_PadInfoRequested[i] = false; s_Remotes[i].m_Dpd = false; }
			s_MouseButton = WiiButton.A;
			Calls.Clear();
		}

		internal static void BeginFrame()
		{
			foreach (WiiRemote r in s_Remotes) r.BeginFrame();
			WiiRemote r0 = s_Remotes[0];
			// remote 0's pointer is the mouse, as CommonRemoteControl maps it to the screen
			if (r0.connected)
				Input.s_MousePosition = new Vector3((0.375f * r0.pointer.x + 0.5f) * Screen.width, (0.5f * r0.pointer.y + 0.5f) * Screen.height, 0);
			Input.SetMouseButton(r0.GetButton(s_MouseButton));
		}

		public static WiiRemote GetControllerState(uint i) { return s_Remotes[i]; }
		public static WiiRemote GetControllerState(int i) { return s_Remotes[i]; }
		public static void EnableDPD(uint i) { s_Remotes[i].m_Dpd = true; }
		public static void EnableDPD(int i) { s_Remotes[i].m_Dpd = true; }
		public static void DisableDPD(uint i) { s_Remotes[i].m_Dpd = false; }
		public static void DisableDPD(int i) { s_Remotes[i].m_Dpd = false; }
		public static void Disconnect(uint i)
		{
			if (!s_Remotes[i].connected) return;
			s_Remotes[i].connected = false;
			Calls.Add("disconnect " + i);
		}
		public static void RequestPadInfo(uint i) { s_PadInfoRequested[i] = true; }
		public static bool IsPadInfoReady(uint i) { return s_PadInfoRequested[i]; }
		public static WiiPadInfo GetPadInfo(uint i)
		{
			WiiPadInfo p = new WiiPadInfo();
			p.dpd = s_Remotes[i].m_Dpd;
			p.lowBattery = s_Remotes[i].lowBattery;
			return p;
		}
		public static void SetPosParam(uint i, float radius, float sensitivity) { }
		public static void SetHoriParam(uint i, float radius, float sensitivity) { }
		public static void SetMouseButtonMapping(int remote, WiiButton button) { s_MouseButton = button; }
		public static void SetMouseSensitivity(Vector2 sensitivity) { }

		// rumble: the pattern plays for length/100 s
		public static void PlayRumbleMotor(int i, byte[] pattern, int length)
		{
			s_RumbleEnd[i] = Time.realtimeSinceStartup + length / 100f;
			Calls.Add("rumble " + i);
		}
		public static bool IsRumbleMotorPlaybackPlaying(int i) { return Time.realtimeSinceStartup < s_RumbleEnd[i]; }
		public static void StopRumbleMotorPlayback(int i) { s_RumbleEnd[i] = 0; }
		public static void PlayRemoteAudio(int i, AudioClip clip, int priority)
		{
			s_SpeakerEnd[i] = Time.realtimeSinceStartup + (clip != null ? clip.length : 0);
			Calls.Add("speaker " + i + " " + (clip != null ? clip.name : ""));
		}
		public static bool IsRemoteAudioPlaying(int i) { return Time.realtimeSinceStartup < s_SpeakerEnd[i]; }
		public static void StopRemoteAudio(int i) { s_SpeakerEnd[i] = 0; }
		public static void SetRemoteAudioVolume(int i, float volume) { }
	}

	public static class WiiConsoleSettings
	{
		public enum Language { Japanese, English = 1, ENGLISH = 1, German, French, Spanish = 4, SPANISH = 4, Italian, Dutch, PORTUGUESE = 7 }
		public enum AspectRatio { Standard = 0, _4_3 = 0, AR_4_3 = 0, AR_4by3 = 0, Normal = 0, Ratio4_3 = 0, Widescreen = 1, WIDE = 1 }
		public static Language language = Language.SPANISH;
		public static AspectRatio aspectRatio = AspectRatio.Standard;
	}

	public static class WiiOS
	{
		// set by the Player for the console's POWER and RESET buttons
		public static bool powerButtonState;
		public static bool resetButtonState;
		public static int resetCode;
		public static bool shutDown;
		public static bool returnedToDataManager;
		public static void ShutdownSystem() { shutDown = true; Host.Quit = true; }
		public static void Restart(int code) { Host.Restart(); }
		public static void ReturnToDataManager() { returnedToDataManager = true; Host.Quit = true; }
		internal static void Reset() { powerButtonState = resetButtonState = shutDown = returnedToDataManager = false; }
	}

	public static class WiiHomeMenu
	{
		public static int shown;
		public static void Show() { shown++; if (Debug.log != null) Debug.log.WriteLine("HOME Menu shown"); }
	}

	public static class WiiVI
	{
		public static int GetDimmingCount() { return 0; }
	}

	public enum WiiMessageType
	{
		CALibrationRefuseMessage, SavedDataMessage_DataCorruptedPart1, NotEnoughBlocks_Basic, NotEnoughInodes_Basic,
		NotReadable_Basic, NotOpened_Basic, NoDevice_Basic
	}

	// The console's own texts for its system messages.
	public static class WiiMessages
	{
		public static string GetMessageWithLanguage(WiiMessageType type, WiiConsoleSettings.Language language)
		{
			bool es = language == WiiConsoleSettings.Language.SPANISH, pt = language == WiiConsoleSettings.Language.PORTUGUESE;
			switch (type)
			{
				case WiiMessageType.CALibrationRefuseMessage:
					return es ? "Se ha interrumpido la comunicación con el Wii Remote." : pt ? "A comunicação com o Wii Remote foi interrompida." : "Communication with the Wii Remote has been interrupted.";
				case WiiMessageType.SavedDataMessage_DataCorruptedPart1:
					return es ? "Los datos guardados están dañados. Pulsa el Botón A para crear datos nuevos." : pt ? "Os dados salvos estão corrompidos. Pressione o Botão A para criar novos dados." : "The save data is corrupted. Press the A Button to create new save data.";
				case WiiMessageType.NotEnoughBlocks_Basic:
					return es ? "No hay espacio libre suficiente en la memoria de la consola Wii." : pt ? "Não há espaço livre suficiente na memória do console Wii." : "There is not enough free space in the Wii System Memory.";
				case WiiMessageType.NotEnoughInodes_Basic:
					return es ? "No quedan suficientes archivos libres en la memoria de la consola Wii." : pt ? "Não há arquivos livres suficientes na memória do console Wii." : "There are not enough free files in the Wii System Memory.";
				case WiiMessageType.NotReadable_Basic:
					return es ? "No se pueden leer los datos de la memoria de la consola Wii." : pt ? "Não é possível ler a memória do console Wii." : "The Wii System Memory cannot be read.";
				case WiiMessageType.NotOpened_Basic:
					return es ? "No se ha podido acceder a la memoria de la consola Wii." : pt ? "Não foi possível acessar a memória do console Wii." : "The Wii System Memory could not be accessed.";
				default:
					return es ? "Se ha producido un error en la memoria de la consola Wii." : pt ? "Ocorreu um erro na memória do console Wii." : "An error has occurred in the Wii System Memory.";
			}
		}
	}

	public static class WiiMoviePlayer
	{
		// a movie plays for this long (the movies are not in this repository)
		public static float movieLength = 3f;
		static float s_End = -1;
		public static string prepared;
		static bool s_Ready;
		// a prepared movie plays once
		public static void Prepare(string path, bool loop, int flags) { prepared = path; s_Ready = true; }
		public static void Play(int x, int y, int w, int h)
		{
			if (!s_Ready) return;
			s_Ready = false;
			s_End = Time.realtimeSinceStartup + movieLength;
		}
		public static bool IsPlaying() { return Time.realtimeSinceStartup < s_End; }
		public static void Stop() { s_End = -1; s_Ready = false; }
	}

	public static class WiiPerf
	{
		public static int gcHeapSize { get { return (int)GC.GetTotalMemory(false); } }
		public static int gcHeapUsedSize { get { return (int)GC.GetTotalMemory(false); } }
		public static void Enable(bool on) { }
		public static void DisplayBars(bool on) { }
		public static void DisplayMemoryBars(bool on) { }
		public static int Memory1Allocated() { return 0; }
		public static int Memory1Total() { return 24 << 20; }
		public static int Memory2Allocated() { return 0; }
		public static int Memory2Total() { return 64 << 20; }
	}

	// ---- NAND: files under the save folder ----
	[Flags] public enum Access { Read = 1, Write = 2 }
	public enum Result { OK, NOEXISTS, EXISTS, NOT_FOUND, AGAIN, FAILURE, INTERNAL, FORMAT, BROKEN }
	[Flags] public enum CheckResult { NO_SPACE = 1, NEED_REPAIR = 2, NO_RESOURCE = 4, DAMAGE = 8 }

	public static class NVDirectory
	{
		public static string home = "/title/chavo";
		internal static string Real(string path) { return Path.Combine(Host.SaveFolder, "nand", path.TrimStart('/')); }
	}

	public class AlignedBuffer
	{
		public enum Memory { MEM1, MEM2 }
		internal byte[] m_Data;
		public AlignedBuffer(int size, Memory memory) { m_Data = new byte[size]; }
		public int length { get { return m_Data.Length; } }
		public void CopyTo(byte[] destination, int start, int count) { Array.Copy(m_Data, 0, destination, start, count); }
		public void CopyFrom(byte[] source, int sourceStart, int start, int count) { Array.Copy(source, sourceStart, m_Data, start, count); }
	}

	// Each operation completes at once; the scripts yield its result to wait a frame.
	public class NVFile
	{
		string m_Path;
		public bool success;
		public Result result;
		public int length;

		public object Open(string path, Access access)
		{
			string real = NVDirectory.Real(path);
			success = File.Exists(real);
			result = success ? Result.OK : Result.NOEXISTS;
			m_Path = success ? real : null;
			return null;
		}
		public object Create(string path, int permissions, int attributes)
		{
			string real = NVDirectory.Real(path);
			bool exists = File.Exists(real);
			// a full NAND has no room for a new file
			success = !exists && (NVSystem.lack & CheckResult.NO_SPACE) == 0;
			result = success ? Result.OK : exists ? Result.EXISTS : Result.FAILURE;
			if (success) { Directory.CreateDirectory(Path.GetDirectoryName(real)); File.WriteAllBytes(real, new byte[0]); }
			return null;
		}
		public object GetLength()
		{
			success = m_Path != null;
			length = success ? (int)new FileInfo(m_Path).Length : 0;
			return null;
		}
		public object Read(AlignedBuffer buffer, int count)
		{
			success = m_Path != null;
			if (success)
			{
				byte[] data = File.ReadAllBytes(m_Path);
				Array.Copy(data, buffer.m_Data, Math.Min(count, Math.Min(data.Length, buffer.m_Data.Length)));
			}
			return null;
		}
		public object Write(AlignedBuffer buffer, int count)
		{
			// a full NAND has no room for a file to grow
			success = m_Path != null && ((NVSystem.lack & CheckResult.NO_SPACE) == 0 || count <= new FileInfo(m_Path).Length);
			if (success) { byte[] data = new byte[count]; Array.Copy(buffer.m_Data, data, count); File.WriteAllBytes(m_Path, data); }
			return null;
		}
		public object Close() { m_Path = null; return null; }
	}

	public class NVSystem : IDisposable
	{
		public bool success;
		public CheckResult checkResult;
		public object Delete(string path)
		{
			string real = NVDirectory.Real(path);
			success = File.Exists(real);
			if (success) File.Delete(real);
			return null;
		}
		// what the NAND lacks for the blocks and files asked for, set by the Player (none: the save folder has room)
		public static CheckResult lack;
		public object Check(int blocks, int inodes) { checkResult = lack; success = true; return null; }
		public bool TestCheckResult(CheckResult r) { return (checkResult & r) != 0; }
		public object Move(string path, string directory)
		{
			string src = NVDirectory.Real(path), dst = Path.Combine(NVDirectory.Real(directory), Path.GetFileName(path));
			success = File.Exists(src);
			if (success) { Directory.CreateDirectory(Path.GetDirectoryName(dst)); File.Move(src, dst, true); }
			return null;
		}
		public void Dispose() { }
	}

	// ---- asset bundles on the disc: blank placeholders, named as asked ----
	public class AssetBundleBuffer
	{
		public AssetBundleBuffer(int size) { }
		public void Dispose() { }
	}

	public static class WiiDVDFile
	{
		public static readonly List<string> Loaded = new List<string>();
		public static AssetBundle LoadAssetBundle(string path, ushort id, ushort mask, AssetBundleBuffer buffer)
		{
			Loaded.Add(path);
			return new AssetBundle(path);
		}
		public static void UnloadAssetBundle(string path, ushort id) { Loaded.Remove(path); }
		public static void UnloadAssetBundle(string path, int id) { Loaded.Remove(path); }
	}

	public class WiiAudioStream { }
}
