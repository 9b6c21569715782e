// The title screen through the engine stand-in, started the way the host starts it.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TitleScreenTests
{
	[Fact]
	public void FirstRepaintOfIntroDrawsTheButtonLabels()
	{
		Engine.Reset();
		SceneTable.Install();
		Engine.LoadScene("Intro");
		Engine.Frame();

		List<string> labels = new List<string>();
		foreach (Engine.Drawn d in Engine.Drawings)
		{
			if (d.Text != null)
			{
				labels.Add(d.Text);
			}
		}
		Assert.Equal("Intro", Engine.SceneName);
		foreach (string key in new string[] { "Play", "Options", "ForParents", "12+" })
		{
			Assert.Contains(TextMgr.Get(key), labels);
		}
	}
}
