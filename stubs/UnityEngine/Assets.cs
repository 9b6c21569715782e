// Stand-in for the engine's (UnityEngine) assets: Resources (reads the Resources folder beside
// the program), Texture, Texture2D, AudioClip, TextAsset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int _Width, int _Height)
		{
			width = _Width;
			height = _Height;
		}
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	/// <summary>
	/// Assets by path under the folder "Resources" beside the program, case-insensitive, without
	/// extension: .png a Texture2D, .wav an AudioClip, .txt/.json a TextAsset; else null.
	/// </summary>
	public class Resources
	{
		private static Dictionary<string, string> s_Files;
		private static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		public static Object Load(string _Path)
		{
			if (s_Files == null)
			{
				s_Files = new Dictionary<string, string>();
				string root = Path.Combine(AppContext.BaseDirectory, "Resources");
				if (Directory.Exists(root))
				{
					foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
					{
						string key = Path.ChangeExtension(Path.GetRelativePath(root, f), null).Replace('\\', '/').ToLowerInvariant();
						if (!s_Files.ContainsKey(key))
						{
							s_Files[key] = f;
						}
					}
				}
			}
			string file;
			Object res = null;
			if (_Path == null || !s_Files.TryGetValue(_Path.ToLowerInvariant(), out file))
			{
				return null;
			}
			// The same asset each time, as in the engine.
			if (s_Loaded.TryGetValue(file, out res))
			{
				return res;
			}
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png":
					byte[] head = new byte[24];
					using (FileStream s = File.OpenRead(file))
					{
						s.ReadExactly(head, 0, 24);
					}
					res = new Texture2D(BigInt(head, 16), BigInt(head, 20));
					break;
				case ".wav":
					res = new AudioClip();
					break;
				case ".txt":
				case ".json":
					TextAsset t = new TextAsset();
					t.text = File.ReadAllText(file);
					res = t;
					break;
			}
			if (res != null)
			{
				res.name = _Path;
				s_Loaded[file] = res;
			}
			return res;
		}

		public static void UnloadUnusedAssets()
		{
		}

		private static int BigInt(byte[] _B, int _At)
		{
			return (_B[_At] << 24) | (_B[_At + 1] << 16) | (_B[_At + 2] << 8) | _B[_At + 3];
		}
	}
}
