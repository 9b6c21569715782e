// The start: does the engine's part around the stand-in (scene table, frame loop, typed input)
// and prints each screen. Usage: dotnet run --project host [--screen WxH] [--platform NAME] [--data DIR]
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] _Args)
	{
		// Arguments are read in flag and value pairs. A last flag with no value is skipped,
		// because the loop needs i + 1 to be in range. Any other flag prints the usage and exits
		// with code 2.
		for (int i = 0; i + 1 < _Args.Length; i += 2)
		{
			switch (_Args[i])
			{
				case "--screen":
					// "--screen 800X600" becomes "800x600" and splits into 800 and 600. A
					// malformed size throws here, outside the command try block, and ends the
					// program.
					string[] wh = _Args[i + 1].ToLowerInvariant().Split('x');
					Engine.SetScreen(int.Parse(wh[0]), int.Parse(wh[1]));
					break;
				case "--platform":
					// Platform names are matched regardless of case.
					Engine.SetPlatform((RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), _Args[i + 1], true));
					break;
				case "--data":
					Engine.SetDataPath(System.IO.Path.GetFullPath(_Args[i + 1]));
					break;
				default:
					Console.Error.WriteLine("usage: host [--screen WxH] [--platform NAME] [--data DIR]");
					return 2;
			}
		}
		// The table is handed to the engine before the first scene is loaded.
		SceneTable.Install();
		Engine.LoadScene("Intro");
		// One frame runs before the first print, so the intro has drawn something to show.
		Engine.Frame();
		Print();
		string line;
		// The loop stops when the engine asks to quit, at the end of input, or on "quit".
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "")
			{
				continue;
			}
			if (line == "quit")
			{
				break;
			}
			// Each command is echoed, so the output reads as a transcript of input and screens.
			Console.WriteLine("> " + line);
			// A missing word gives IndexOutOfRangeException and a bad number gives
			// FormatException. An unknown command or enum name gives ArgumentException. These
			// print help; any other exception propagates.
			try
			{
				Command(line);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("bad command: " + e.Message);
				Console.WriteLine("commands: click X Y | hold X Y S | drag X1 Y1 X2 Y2 | tap NAME | key NAME | type TEXT | wait S | scene NAME | add TYPE | show | quit");
			}
			// The screen is printed after every command, including failed ones.
			Print();
		}
		Engine.Quit();
		return 0;
	}

	/// <summary>
	/// Runs the frames a command needs. Coordinates typed are GUI coordinates (y down).
	/// </summary>
	private static void Command(string _Line)
	{
		string[] w = _Line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Main has already trimmed the line, so the first word starts at index 0. "tap My Button"
		// then passes "My Button" whole.
		string rest = _Line.Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "click":
				Click(F(w[1]), F(w[2]));
				break;
			case "hold":
				Mouse(F(w[1]), F(w[2]), true);
				// Even "hold X Y 0" keeps the button down for at least Engine.Step.
				Engine.Run(Math.Max(F(w[3]), Engine.Step));
				Mouse(F(w[1]), F(w[2]), false);
				// A frame runs after the release so the release is seen.
				Engine.Frame();
				break;
			case "drag":
				float x1 = F(w[1]), y1 = F(w[2]), x2 = F(w[3]), y2 = F(w[4]);
				// Eleven held positions run from start to end in tenths. For example, "drag 0 0
				// 100 50" passes 10,5 and 20,10, ending at 100,50 before the release.
				for (int i = 0; i <= 10; i++)
				{
					Mouse(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, true);
					Engine.Frame();
				}
				Mouse(x2, y2, false);
				Engine.Frame();
				break;
			case "tap":
				GameObject go = FindShown(rest);
				if (go == null)
				{
					Console.WriteLine("no object shown named " + rest);
					return;
				}
				// The screen rect is y up. Gui flips it to typed coordinates, and Click flips them
				// back.
				Rect r = Gui(go.guiTexture.GetScreenRect());
				Click(r.center.x, r.center.y);
				break;
			case "key":
				Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				Engine.Frame();
				break;
			case "type":
				Engine.TypeText(rest);
				Engine.Frame();
				break;
			case "wait":
				Engine.Run(F(w[1]));
				break;
			case "scene":
				Engine.LoadScene(rest);
				Engine.Frame();
				break;
			case "add":
				if (Engine.AddScript(rest) == null)
				{
					Console.WriteLine("no script named " + rest);
				}
				Engine.Frame();
				break;
			// No frame runs here; the loop just prints again.
			case "show":
				break;
			default:
				throw new ArgumentException("unknown command " + w[0]);
		}
	}

	/// <summary>
	/// The button is down for one frame and up for the next.
	/// </summary>
	private static void Click(float _X, float _Y)
	{
		Mouse(_X, _Y, true);
		Engine.Frame();
		Mouse(_X, _Y, false);
		Engine.Frame();
	}

	private static void Mouse(float _X, float _Y, bool _Held)
	{
		// This turns y down into y up. On a 768 tall screen, a typed y of 100 becomes 668.
		Engine.SetMouse(_X, UnityEngine.Screen.height - _Y, _Held);
	}

	/// <summary>
	/// A screen rect (y up) in GUI coordinates (y down).
	/// </summary>
	private static Rect Gui(Rect _R)
	{
		// On a 768 tall screen, a rect at y 600 with height 100 has GUI y 68.
		return new Rect(_R.x, UnityEngine.Screen.height - _R.y - _R.height, _R.width, _R.height);
	}

	private static GameObject FindShown(string _Name)
	{
		foreach (GameObject go in Engine.Objects)
		{
			// Only the first matching object is used; later ones with the same name are ignored.
			if (go.name == _Name && go.active && go.guiTexture != null && go.guiTexture.enabled)
			{
				return go;
			}
		}
		return null;
	}

	/// <summary>
	/// The screen: scene, time, what the last Repaint drew, shown scene objects, then the events
	/// since the last print.
	/// </summary>
	private static void Print()
	{
		Console.WriteLine("scene " + Engine.SceneName + "  time " + N(UnityEngine.Time.time));
		foreach (Engine.Drawn d in Engine.Drawings)
		{
			// Alpha is printed only when below 1.
			string alpha = d.Alpha < 1 ? "  alpha " + N(d.Alpha) : "";
			if (d.Text != null)
			{
				// Newlines are escaped so each drawing stays on one line.
				Console.WriteLine("  label \"" + d.Text.Replace("\n", "\\n") + "\" " + R(d.Rect) + alpha);
			}
			else
			{
				Console.WriteLine("  texture " + d.Texture + " " + R(d.Rect) + alpha);
			}
		}
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.active)
			{
				continue;
			}
			GUITexture t = go.guiTexture;
			if (t != null && t.enabled)
			{
				Console.WriteLine("  object " + go.name + " " + R(Gui(t.GetScreenRect())) + " " + (t.texture == null ? "(no texture)" : t.texture.name) + Placed(go));
			}
			else if (Placed(go) != "")
			{
				Console.WriteLine("  object " + go.name + Placed(go));
			}
			GUIText g = go.guiText;
			if (g != null && g.enabled && !string.IsNullOrEmpty(g.text))
			{
				Console.WriteLine("  text " + go.name + " \"" + g.text + "\"");
			}
		}
		// Repeated events (an error every frame) are printed once, with their count.
		List<string> events = Engine.TakeEvents();
		for (int i = 0; i < events.Count; i++)
		{
			// Each event is counted over the whole list and printed at its first occurrence. For
			// example, [A, B, A] prints "A (x2)" and then B.
			int count = events.FindAll(e => e == events[i]).Count;
			if (events.IndexOf(events[i]) == i)
			{
				Console.WriteLine("  " + events[i] + (count > 1 ? "  (x" + count + ")" : ""));
			}
		}
	}

	/// <summary>
	/// The object's position (for a GUITexture: in screen fractions, to which its rect is added) and
	/// angles, where not zero.
	/// </summary>
	private static string Placed(GameObject _GO)
	{
		Transform t = _GO.transform;
		if (t == null)
		{
			return "";
		}
		string res = "";
		Vector3 p = t.localPosition, a = t.localEulerAngles;
		if (p.x != 0 || p.y != 0 || p.z != 0)
		{
			res += "  position " + N(p.x) + "," + N(p.y) + "," + N(p.z);
		}
		if (a.x != 0 || a.y != 0 || a.z != 0)
		{
			res += "  angles " + N(a.x) + "," + N(a.y) + "," + N(a.z);
		}
		return res;
	}

	private static float F(string _S)
	{
		// The invariant culture makes "0.5" parse in any locale.
		return float.Parse(_S, CultureInfo.InvariantCulture);
	}

	private static string N(float _F)
	{
		// This gives at most two decimals with trailing zeros dropped: 2 prints as "2" and 0.333
		// as "0.33".
		return _F.ToString("0.##", CultureInfo.InvariantCulture);
	}

	private static string R(Rect _R)
	{
		return N(_R.x) + "," + N(_R.y) + " " + N(_R.width) + "x" + N(_R.height);
	}
}
