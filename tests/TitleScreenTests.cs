// The title screen through the engine stand-in, started the way the host starts it.
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TitleScreenTests
{
	/// <summary>
	/// A first start: preferences and progress are kept in a new folder, read by nothing else, and
	/// no player is loaded yet.
	/// </summary>
	[ModuleInitializer]
	internal static void FirstStart()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Path.GetRandomFileName());
		Directory.CreateDirectory(dir);
		Engine.SetDataPath(dir);
		typeof(PreviewLabs.PlayerPrefs).GetField("m_Values", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		PlPlayerMgr.m_CurrentPlayer = null;
	}

	/// <summary> Button 0 down one frame and up the next at X Y (GUI coordinates). </summary>
	internal static void Click(float _X, float _Y)
	{
		Engine.SetMouse(_X, Screen.height - _Y, true);
		Engine.Frame();
		Engine.SetMouse(_X, Screen.height - _Y, false);
		Engine.Frame();
	}

	internal static void Click(Rect _R)
	{
		Click(_R.center.x, _R.center.y);
	}

	static void StartIntro()
	{
		Engine.Reset();
		SceneTable.Install();
		Engine.LoadScene("Intro");
		Engine.Frame();
	}

	static List<string> Labels()
	{
		List<string> labels = new List<string>();
		foreach (Engine.Drawn d in Engine.Drawings)
		{
			if (d.Text != null)
			{
				labels.Add(d.Text);
			}
		}
		return labels;
	}

	/// <summary> Button 0 held at a GUI position (y down) for the given seconds, then released. </summary>
	static void Hold(float _X, float _Y, float _Seconds)
	{
		Engine.SetMouse(_X, UnityEngine.Screen.height - _Y, true);
		Engine.Run(_Seconds);
		Engine.SetMouse(_X, UnityEngine.Screen.height - _Y, false);
		Engine.Frame();
	}

	[Fact]
	public void FirstRepaintOfIntroDrawsTheButtonLabels()
	{
		StartIntro();

		Assert.Equal("Intro", Engine.SceneName);
		foreach (string key in new string[] { "Play", "Options", "ForParents", "12+" })
		{
			Assert.Contains(TextMgr.Get(key), Labels());
		}
	}

	[Fact]
	public void ParentsPageOpensOnlyAfterTheAgeGateIsHeldThreeSeconds()
	{
		StartIntro();
		Rect web = GameObject.Find("ButWeb").guiTexture.GetScreenRect();
		// A tap on the label under the button (y up: just below the button's bottom edge).
		Hold(web.x + web.width / 2, UnityEngine.Screen.height - web.y + 5, 0.02f);
		Assert.Contains(TextMgr.Get("AgeGate.Content", 3.0f), Labels());

		Hold(512, 384, 1f);
		Engine.Run(1f);
		Assert.Equal("Intro", Engine.SceneName);
		Assert.DoesNotContain(TextMgr.Get("AgeGate.Content", 3.0f), Labels());

		Hold(web.x + web.width / 2, UnityEngine.Screen.height - web.y + 5, 0.02f);
		Hold(512, 384, 3.5f);
		Engine.Run(1f);
		Assert.Equal("ScAbout", Engine.SceneName);
	}
}
