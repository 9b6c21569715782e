// The title screen through the engine stand-in, started the way the host starts it.
using System.Collections.Generic;
using System.Globalization;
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
	/// no player is loaded yet; the machine's language is none the game has (English), whatever
	/// LANG says.
	/// </summary>
	[ModuleInitializer]
	internal static void FirstStart()
	{
		CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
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
	public void BackgroundPlanesAreScaledToTheScreen()
	{
		Engine.SetScreen(2048, 1536);
		try
		{
			StartIntro();
			Assert.Equal(2f, GameObject.Find("PlaneTourbillon").transform.localScale.y);
			Assert.Equal(2f, GameObject.Find("PlaneCacheY").transform.localScale.y);
		}
		finally
		{
			Engine.SetScreen(1024, 768);
		}
	}
}
