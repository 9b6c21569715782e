// The screenshot tool through the engine stand-in, added to the title screen as a developer adds it.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ScreenShotTests
{
	/// <summary> Width and height from a PNG's signature and IHDR chunk. </summary>
	static int[] PngSize(string _Path)
	{
		byte[] b = File.ReadAllBytes(_Path);
		byte[] sig = { 137, 80, 78, 71, 13, 10, 26, 10 };
		for (int i = 0; i < 8; i++)
		{
			Assert.Equal(sig[i], b[i]);
		}
		Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(b, 12, 4));
		return new int[] { b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] };
	}

	[Fact]
	public void FirstLanguageWritesOneScreenOfTheScreensSizePerState()
	{
		TitleScreenTests.FirstStart();
		Engine.Reset();
		SceneTable.Install();
		Engine.LoadScene("Intro");
		Engine.Frame();
		Engine.AddScript("ScreenShotMgr");
		try
		{
			// English first; the run goes on to the next language once every English screen is taken.
			List<string> events = new List<string>();
			for (int i = 0; i < 5000 && PrefMgr.GetCurrentLanguage() == TextMgr.Language.English; i++)
			{
				Engine.Frame();
				events.AddRange(Engine.TakeEvents());
			}
			Assert.NotEqual(TextMgr.Language.English, PrefMgr.GetCurrentLanguage());
			Assert.DoesNotContain(events, e => e.StartsWith("error"));

			List<string> expected = new List<string> { "Intro", "ScOption", "ScProfile2", "ScProfile2_Destroy",
				"ScProfile2_Create", "ScProfile2_ChooseDrawing", "ScProfile2_ChooseName", "ScMenuChap",
				"ScMenuLevel1", "Tuto000_0", "Tuto000_1", "Tuto000_2", "Tuto000_3", "Tuto000_4", "Tuto011",
				"Tuto020", "Tuto030", "Tuto050", "Tuto100", "Tuto120", "Tuto140", "Tuto200", "ScVictory1",
				"ScVictory5", "ScAbout" };
			string dir = Path.Combine(FileUtil.GetExternDataPath(), "Screens", "English");
			List<string> files = new List<string>(Directory.GetFiles(dir));
			files = files.ConvertAll(f => Path.GetFileName(f));
			expected = expected.ConvertAll(n => n + ".png");
			expected.Sort();
			files.Sort();
			Assert.Equal(expected, files);
			foreach (string name in expected)
			{
				Assert.Equal(new int[] { Screen.width, Screen.height }, PngSize(Path.Combine(dir, name)));
			}
		}
		finally
		{
			Object.Destroy(ScreenShotMgr.m_GOInst);
			PrefMgr.SetCurrentLanguage(TextMgr.Language.English);
		}
	}
}
