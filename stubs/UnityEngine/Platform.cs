// Stand-in for the engine's (UnityEngine) platform services: Input, Time, Screen, Application,
// Debug and their enums. The host feeds input and reads what was recorded through Engine.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public enum KeyCode
	{
		None, Backspace, Return, Escape
	}

	public enum RuntimePlatform
	{
		OSXEditor, OSXPlayer, WindowsPlayer, WiiPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer
	}

	public enum SystemLanguage
	{
		Basque, Chinese, Czech, Danish, Dutch, English, Estonian, Finnish, French, German, Hungarian, Japanese,
		Korean, Lithuanian, Norwegian, Portuguese, Russian, Spanish, Swedish, Turkish
	}

	/// <summary>
	/// Mouse (button 0 = "Fire1"), keys and typed text of the current frame, fed by the host.
	/// </summary>
	public class Input
	{
		internal static Vector3 s_MousePos;
		internal static bool s_Held, s_Down, s_Up;
		internal static KeyCode s_Key;
		internal static string s_Typed = "";

		public static Vector3 mousePosition { get { return s_MousePos; } }
		public static string inputString { get { return s_Typed; } }

		public static bool GetMouseButtonDown(int _Button) { return _Button == 0 && s_Down; }
		public static bool GetButtonDown(string _Name) { return _Name == "Fire1" && s_Down; }
		public static bool GetButton(string _Name) { return _Name == "Fire1" && s_Held; }
		public static bool GetButtonUp(string _Name) { return _Name == "Fire1" && s_Up; }
		public static bool GetKeyDown(KeyCode _Key) { return _Key != KeyCode.None && s_Key == _Key; }
	}

	public class Time
	{
		internal static float s_Time;

		/// <summary>Time of the current frame, in seconds since the start.</summary>
		public static float time { get { return s_Time; } }

		/// <summary>Always the fixed frame step.</summary>
		public static float deltaTime { get { return Engine.Step; } }
	}

	public class Screen
	{
		internal static int s_Width = 1024, s_Height = 768;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
	}

	/// <summary>
	/// Platform facts set by the host; scene loads, URLs, quit and scripts calls are recorded.
	/// </summary>
	public class Application
	{
		internal static RuntimePlatform s_Platform = RuntimePlatform.LinuxPlayer;
		internal static string s_DataPath;

		public static RuntimePlatform platform { get { return s_Platform; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		/// <summary>
		/// The process's language (LANG on this machine), by its English name; English when it is
		/// none of the listed ones.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				CultureInfo c = CultureInfo.CurrentUICulture;
				while (!c.IsNeutralCulture && c.Parent != CultureInfo.InvariantCulture)
				{
					c = c.Parent;
				}
				SystemLanguage res;
				return Enum.TryParse(c.EnglishName.Split(' ')[0], out res) ? res : SystemLanguage.English;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					s_DataPath = Path.Combine(Path.GetTempPath(), "game-data");
				}
				Directory.CreateDirectory(s_DataPath);
				return s_DataPath;
			}
		}

		/// <summary>
		/// Loads the scene after the current frame has run to its end.
		/// </summary>
		public static void LoadLevel(string _Name)
		{
			Engine.m_PendingScene = _Name;
		}

		public static AsyncOperation LoadLevelAsync(string _Name)
		{
			LoadLevel(_Name);
			return new AsyncOperation();
		}

		public static void OpenURL(string _Url) { Engine.Record("url " + _Url); }
		public static void ExternalEval(string _Script) { Engine.Record("eval " + _Script); }

		public static void Quit()
		{
			Engine.Record("quit");
			Engine.QuitRequested = true;
		}

		/// <summary>
		/// Writes a blank PNG of the screen's size (nothing is rendered).
		/// </summary>
		public static void CaptureScreenshot(string _Path)
		{
			int w = Screen.width, h = Screen.height;
			byte[] raw = new byte[(w * 3 + 1) * h];
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true))
			{
				zs.Write(raw, 0, raw.Length);
			}
			byte[] ihdr = new byte[13];
			PutInt(ihdr, 0, w);
			PutInt(ihdr, 4, h);
			ihdr[8] = 8;	// bit depth
			ihdr[9] = 2;	// RGB
			using (FileStream f = File.Create(_Path))
			{
				f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
				WriteChunk(f, "IHDR", ihdr);
				WriteChunk(f, "IDAT", z.ToArray());
				WriteChunk(f, "IEND", new byte[0]);
			}
			Engine.Record("screenshot " + _Path);
		}

		private static void PutInt(byte[] _Buf, int _At, int _V)
		{
			_Buf[_At] = (byte)(_V >> 24);
			_Buf[_At + 1] = (byte)(_V >> 16);
			_Buf[_At + 2] = (byte)(_V >> 8);
			_Buf[_At + 3] = (byte)_V;
		}

		private static void WriteChunk(Stream _S, string _Type, byte[] _Data)
		{
			byte[] chunk = new byte[_Data.Length + 12];
			PutInt(chunk, 0, _Data.Length);
			for (int i = 0; i < 4; i++)
			{
				chunk[4 + i] = (byte)_Type[i];
			}
			Array.Copy(_Data, 0, chunk, 8, _Data.Length);
			// CRC-32 over type and data
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + _Data.Length; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
				}
			}
			PutInt(chunk, 8 + _Data.Length, (int)~crc);
			_S.Write(chunk, 0, chunk.Length);
		}
	}

	/// <summary>
	/// Log lines go to standard error; errors are also recorded for the host.
	/// </summary>
	public class Debug
	{
		public static void Log(object _Msg) { Console.Error.WriteLine(_Msg); }

		public static void LogError(object _Msg)
		{
			Console.Error.WriteLine("Error: " + _Msg);
			Engine.Record("error " + _Msg);
		}
	}
}
