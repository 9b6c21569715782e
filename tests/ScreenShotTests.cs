// The screenshot tool through the engine stand-in, added to the title screen as a developer adds it.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class ScreenShotTests
{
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
			// What the frame of each capture drew, by the capture's name.
			List<string> events = new List<string>();
			Dictionary<string, List<string>> captured = new Dictionary<string, List<string>>();
			for (int i = 0; i < 5000 && PrefMgr.GetCurrentLanguage() == TextMgr.Language.English; i++)
			{
				Engine.Frame();
				foreach (string e in Engine.TakeEvents())
				{
					events.Add(e);
					if (e.StartsWith("screenshot "))
					{
						captured[Path.GetFileNameWithoutExtension(e)] = Engine.Drawings.ConvertAll(d => d.Text ?? d.Texture);
					}
				}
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
			Assert.Contains(TextMgr.Get("Profile.TypeName"), captured["ScProfile2_ChooseName"]);
			Assert.Contains(TextMgr.Get("Options.Language"), captured["ScOption"]);
		}
		finally
		{
			Object.Destroy(ScreenShotMgr.m_GOInst);
			PrefMgr.SetCurrentLanguage(TextMgr.Language.English);
			PrefMgr.m_SlotSelected = 0;
		}
	}
}
