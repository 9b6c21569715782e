// The menus through the engine stand-in: each screen loaded as a scene and used with the mouse and keys.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : IDisposable
{
	/// <summary>
	/// Events gathered over one test. Load clears them, and Run appends what Engine.TakeEvents
	/// returns after each stretch of frames, so asserts can look back across several steps.
	/// </summary>
	static List<string> s_Events = new List<string>();

	static void Load(string _Scene, RuntimePlatform _Platform = RuntimePlatform.LinuxPlayer)
	{
		TitleScreenTests.FirstStart();
		Engine.Reset();
		// The platform is set after Engine.Reset and before the scene loads. One frame then starts
		// the scene, and the events it produced are dropped.
		Engine.SetPlatform(_Platform);
		SceneTable.Install();
		Engine.LoadScene(_Scene);
		Engine.Frame();
		s_Events.Clear();
	}

	public void Dispose()
	{
		Engine.SetPlatform(RuntimePlatform.LinuxPlayer);
	}

	/// <summary> Runs frames, keeping their events. </summary>
	static void Run(float _Seconds)
	{
		Engine.Run(_Seconds);
		s_Events.AddRange(Engine.TakeEvents());
	}

	/// <summary> Button 0 held at a GUI position (y down) for the given seconds, then released. </summary>
	static void Press(float _X, float _Y, float _Seconds = 0.02f)
	{
		// SetMouse takes y counted up from the bottom, so the GUI y is flipped. One more frame
		// after the release lets the scripts see the button come up.
		Engine.SetMouse(_X, Screen.height - _Y, true);
		Run(_Seconds);
		Engine.SetMouse(_X, Screen.height - _Y, false);
		Run(Engine.Step);
	}

	static void Tap(string _Name, float _Seconds = 0.02f)
	{
		// GetScreenRect counts y up, while Press takes it down. With r.y 100 and height 50 on a
		// 768-high screen, the centre becomes GUI y 643, which Press turns back into 125.
		Rect r = GameObject.Find(_Name).guiTexture.GetScreenRect();
		Press(r.x + r.width / 2, Screen.height - r.y - r.height / 2, _Seconds);
	}

	static void Key(KeyCode _Key)
	{
		// One frame follows the key press so the scripts can read it.
		Engine.PressKey(_Key);
		Run(Engine.Step);
	}

	static List<string> Labels()
	{
		return Engine.Drawings.FindAll(d => d.Text != null).ConvertAll(d => d.Text);
	}

	/// <summary>
	/// Text of the age gate popup. A test knows the gate is open when this label is drawn.
	/// </summary>
	static string Gate = TextMgr.Get("AgeGate.Content", 3.0f);

	[Theory]
	[InlineData("ButPlay", "ScProfile2")]
	[InlineData("ButOptions", "ScOption")]
	public void TitleButtonsLoadTheirScreens(string _Button, string _Scene)
	{
		Load("Intro");
		Tap(_Button);
		Run(1f);
		// Each title button loads its screen within a second and plays the click at volume 0.51.
		Assert.Equal(_Scene, Engine.SceneName);
		Assert.Contains("sound Sons/click_sound vol 0.51", s_Events);
	}

	[Fact]
	public void QuitIsOfferedAndWorksOnlyWherePlatformAllows()
	{
		Load("Intro");
		// On LinuxPlayer the quit label is not drawn and the button does nothing. On WindowsPlayer
		// the label is drawn and the tap requests quit, recorded as the quit event.
		Assert.DoesNotContain(TextMgr.Get("Quit"), Labels());
		Tap("ButQuit");
		Assert.False(Engine.QuitRequested);

		Load("Intro", RuntimePlatform.WindowsPlayer);
		Assert.Contains(TextMgr.Get("Quit"), Labels());
		Tap("ButQuit");
		Assert.True(Engine.QuitRequested);
		Assert.Contains("quit", s_Events);
	}

	[Fact]
	public void TitleBackgroundDriftsAndTurns()
	{
		Load("Intro");
		Transform plan = GameObject.Find("DeuxiemePlan").transform;
		Vector3 start = plan.localPosition;
		Run(1.5f);
		Assert.NotEqual(start, plan.localPosition);
		Vector3 p = plan.localPosition;
		// The plane stays about 0.01 from the origin in x and y while it moves, and the whirl's y
		// angle is 100 degrees per second of Time.time.
		Assert.InRange(Math.Sqrt(p.x * p.x + p.y * p.y), 0.009, 0.011);
		Assert.Equal(Time.time * 100f, GameObject.Find("PlaneTourbillon").transform.localEulerAngles.y, 3);
	}

	/// <summary>
	/// A touch outside the popup, Escape or a hold released too early closes the gate; the touch
	/// that opened it, however long it is held, does not count as the hold. The gate opens from the
	/// label under the button too.
	/// </summary>
	[Theory]
	[InlineData("outside")]
	[InlineData("escape")]
	[InlineData("short hold")]
	[InlineData("opening touch held")]
	public void AgeGateClosesWithoutItsAction(string _How)
	{
		Load("Intro");
		if (_How == "opening touch held")
		{
			// The opening tap is held 4 s, longer than the 3.5 s holds that pass the gate
			// elsewhere, and the gate must still be open afterwards.
			Tap("ButWeb", 4f);
			Run(1f);
			Assert.Contains(Gate, Labels());
		}
		else
		{
			Rect web = GameObject.Find("ButWeb").guiTexture.GetScreenRect();
			// The rect's y is the button's bottom edge counted up, so Screen.height - web.y is
			// that edge in GUI y. Adding 5 pixels lands just below the button, on its label.
			Press(web.center.x, Screen.height - web.y + 5);
			Assert.Contains(Gate, Labels());
			if (_How == "outside")
				Press(40, 700);
			else if (_How == "escape")
				Key(KeyCode.Escape);
			else
				Press(512, 384, 1f);
			// The 3.5 s centre hold that follows would pass an open gate, so the scene staying
			// Intro shows the gate really closed.
			Assert.DoesNotContain(Gate, Labels());
			Press(512, 384, 3.5f);
		}
		Run(1f);
		Assert.Equal("Intro", Engine.SceneName);
	}

	static float BlackAlpha()
	{
		// Alpha of the black overlay drawn this frame, or 0 when it is not drawn.
		Engine.Drawn d = Engine.Drawings.Find(x => x.Texture == "Images/Fx/black64");
		return d == null ? 0f : d.Alpha;
	}

	[Fact]
	public void BackFadesToBlackThenIntroAppears()
	{
		Load("ScAbout");
		// Top-left press on Back. For up to 50 frames while the scene is still ScAbout, the black
		// alpha may only rise, and it has reached 1 when Intro takes over. 0.6 s later the overlay
		// is gone and Intro's Play label is drawn.
		Press(30, 30);
		float alpha = 0f;
		for (int i = 0; i < 50 && Engine.SceneName == "ScAbout"; i++)
		{
			Assert.True(BlackAlpha() >= alpha);
			alpha = BlackAlpha();
			Run(Engine.Step);
		}
		Assert.Equal(1f, alpha);
		Assert.Equal("Intro", Engine.SceneName);
		Run(0.6f);
		Assert.Equal(0f, BlackAlpha());
		Assert.Contains(TextMgr.Get("Play"), Labels());
	}

	[Theory]
	[InlineData("Privacy", "http://studio.example/privacy")]
	[InlineData("EULA", "http://studio.example/eula")]
	[InlineData("DBA", "http://www.app.example/")]
	[InlineData("VALROVIA", "http://www.studio.example/")]
	[InlineData("Rate", null)]
	public void AboutLinksOpenTheirAddresses(string _Button, string _Url)
	{
		// Android is used so the Rate button exists. A null address stands for the store page
		// built from the app name.
		Load("ScAbout", RuntimePlatform.Android);
		Assert.Contains("Version: " + PrefMgr.GetFullDisplayVersionNumber(), Labels());
		Tap(_Button);
		Assert.Contains("url " + (_Url ?? "market://details?id=" + PrefMgr.GetAppName()), s_Events);
	}

	[Fact]
	public void AboutHasNoRateButtonWithoutAStore()
	{
		Load("ScAbout");
		// Without a store platform the Rate label is absent, and tapping its object opens no
		// address.
		Assert.DoesNotContain(TextMgr.Get("About.Rate"), Labels());
		Tap("Rate");
		Assert.DoesNotContain(s_Events, e => e.StartsWith("url"));
	}

	[Fact]
	public void SlideShowBehindTheGateGoesNextPreviousAndBackToMenu()
	{
		Load("Intro");
		Tap("ButSlideShow");
		// The 3.5 s centre hold passes the gate in front of the slide show. Presses, each given
		// 0.5 s, then move through the slides, and a press near the top left returns to Intro.
		Press(512, 384, 3.5f);
		Run(1f);
		Assert.Equal("ScSlideShow", Engine.SceneName);
		Assert.Contains(TextMgr.Get("SlideShow.Img1.Title"), Labels());
		Press(500, 300);
		Run(0.5f);
		Assert.Contains(TextMgr.Get("SlideShow.Img2.Title"), Labels());
		Press(30, 720);
		Run(0.5f);
		Press(30, 720);
		Run(0.5f);
		Assert.Contains(TextMgr.Get("SlideShow.Img3.Quote1"), Labels());
		Press(100, 30);
		Run(1f);
		Assert.Equal("Intro", Engine.SceneName);
	}

	[Theory]
	[InlineData(RuntimePlatform.Android, "url market://details?id=")]
	[InlineData(RuntimePlatform.WindowsPlayer, "url http://www.mathgame.example/")]
	public void LastSlideStoreButtonOpensTheStoreOrTheSite(RuntimePlatform _Platform, string _Url)
	{
		Load("ScSlideShow", _Platform);
		// A bottom-left press from the first slide brings up the last slide. Its bottom-right
		// button opens the store on Android and the game's site on WindowsPlayer.
		Press(30, 720);
		Run(0.5f);
		Press(920, 720);
		Assert.Contains(s_Events, e => e.StartsWith(_Url));
	}

	[Fact]
	public void ChapterMapShowsOpenIslandsScoreAvatarAndScrolls()
	{
		Load("ScMenuChap");
		Run(0.5f);
		List<string> labels = Labels();
		Assert.Contains(TextMgr.Get("MenuChap.ChapterX", 1), labels);
		Assert.Contains("0/" + MthChapterBk.m_LChapterPto[0].m_NbStarMax, labels);
		Assert.DoesNotContain(TextMgr.Get("MenuChap.ChapterX", 2), labels);
		Assert.Contains(PlPlayerMgr.m_CurrentPlayer.CountResult().ToString(), labels);
		Assert.Contains(Engine.Drawings, d => d.Texture == PlPlayerMgr.GetCurrentAvatarTex().name);
		// Dragging left 500 pixels over ten held frames moves island 1 between 300 and 700 pixels
		// to the left.
		float x = GameObject.Find("ile1").guiTexture.pixelInset.x;
		Engine.SetMouse(800, 400, true);
		for (int i = 1; i <= 10; i++)
		{
			Engine.SetMouse(800 - 50 * i, 400, true);
			Run(Engine.Step);
		}
		Assert.InRange(GameObject.Find("ile1").guiTexture.pixelInset.x, x - 700, x - 300);
		// Thrown back past the first island, the map returns to it and stays there.
		for (int i = -1; i <= 10; i++)
		{
			Engine.SetMouse(300 + 80 * Math.Max(i, 0), 400, i >= 0 && i < 10);
			Run(Engine.Step);
		}
		Run(3f);
		Assert.InRange(GameObject.Find("ile1").guiTexture.pixelInset.x, x - 100, x + 100);
	}

	[Theory]
	[InlineData("ile1", "ScMenuLevel1", "Sons/click_sound")]
	[InlineData("ile2", "ScMenuChap", "Sons/locked_chapter_or_level/locked_chapter3")]
	public void TappingAnIslandOpensItsChapterOrPlaysLocked(string _Isle, string _Scene, string _Sound)
	{
		Load("ScMenuChap");
		// Chapter 4 is made current first. Opening island 1 makes chapter 0 current, while a
		// locked island leaves it at 4. The id is set back to 0 at the end because it is static.
		MthChapterMgr.m_ChapterCurrentID = 4;
		Tap(_Isle);
		Run(1f);
		Assert.Equal(_Scene, Engine.SceneName);
		Assert.Contains("sound " + _Sound + " vol 0.51", s_Events);
		Assert.Equal(_Isle == "ile1" ? 0 : 4, MthChapterMgr.m_ChapterCurrentID);
		MthChapterMgr.m_ChapterCurrentID = 0;
	}

	[Fact]
	public void VictorySharesBehindTheGateThenATapGoesToTheMap()
	{
		Load("ScVictory3", RuntimePlatform.Android);
		Assert.Contains(TextMgr.Get("ChapterWin.ChapterXFinished", 3), Labels());
		GUITexture dragon = GameObject.Find("Dragon").guiTexture;
		Run(0.25f);
		float small = dragon.pixelInset.width;
		Run(3f);
		// The dragon grows, ending more than twice as wide after 3.25 s as at 0.25 s.
		Assert.True(small < dragon.pixelInset.width / 2);
		// The share tap only opens the gate. The share address, with its link and message
		// URL-encoded, is recorded once the 3.5 s hold passes the gate.
		Tap("ButFacebook");
		Assert.DoesNotContain(s_Events, e => e.StartsWith("url"));
		Press(512, 384, 3.5f);
		string url = s_Events.Find(e => e.StartsWith("url "));
		Assert.StartsWith("url https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&link=http%3A%2F%2Fmathgame.example%2F&picture=", url);
		Assert.Contains("&name=Why%20didn%27t%20anyone%20told%20me&caption=that%20Maths%20is%20just%20like%20a%20game%20%3F&", url);
		// Cleared so the rate check finds only the store address, which is also behind the gate. A
		// tap lower on the screen then goes to the chapter map.
		s_Events.Clear();
		Tap("ButRate");
		Press(512, 384, 3.5f);
		Assert.Contains("url market://details?id=" + PrefMgr.GetAppName(), s_Events);
		Press(500, 600);
		Run(1f);
		Assert.Equal("ScMenuChap", Engine.SceneName);
	}

	[Fact]
	public void ExpiredScreenShowsTheStopDateInLongForm()
	{
		Load("ScGameExpired");
		// The stop date appears in the current culture's long date format, D.
		Assert.Equal(PrefMgr.StopDate.ToString("D"), GameObject.Find("StopDate").guiText.text);
	}

	[Fact]
	public void FireflyJittersWithinItsStepInXAndZOnly()
	{
		Load("Intro");
		Transform t = GameObject.Find("ScIntroLuciole").transform;
		Vector3 last = t.localPosition;
		// Over fifty frames, x and z each move at most 0.16 per frame, with a margin for float
		// error. y never changes, and the firefly ends away from the origin.
		for (int i = 0; i < 50; i++)
		{
			Run(Engine.Step);
			Vector3 p = t.localPosition;
			Assert.InRange(Math.Abs(p.x - last.x), 0f, 0.1601f);
			Assert.InRange(Math.Abs(p.z - last.z), 0f, 0.1601f);
			Assert.Equal(last.y, p.y);
			last = p;
		}
		Assert.NotEqual(Vector3.zero, last);
	}

	/// <summary>
	/// Each row's tap changes its preference (the music at once, the click at the new volume);
	/// Back saves them for the next start.
	/// </summary>
	[Fact]
	public void OptionsRowsChangeThePreferencesThatBackSaves()
	{
		Load("Intro");
		Tap("ButOptions");
		Run(1f);
		// Five rows 100 pixels apart, starting at 190. The third and fourth presses sit left and
		// right of the middle column. The checks then find the music at 0.41, the last click at
		// 0.61 and French drawn. After Escape and reloading the saved file, the language, tutorial
		// flag, volumes and small screen are kept.
		Press(682, 190);
		Press(682, 290);
		Press(572, 390);
		Press(792, 490);
		Press(682, 590);
		Assert.Contains("volume Sons/SndLoop_Game_WhilePlaying 0.41", s_Events);
		Assert.Equal("sound Sons/click_sound vol 0.61", s_Events[s_Events.Count - 1]);
		Assert.Contains("French", Labels());
		Key(KeyCode.Escape);
		Run(1f);
		Assert.Equal("Intro", Engine.SceneName);
		PlayerTests.LoadPrefsFromFile();
		Assert.Equal(TextMgr.Language.French, PrefMgr.GetCurrentLanguage());
		Assert.False(PrefMgr.GetShowTuto());
		Assert.Equal(0.41f, GOMusicMgr.m_MusicVol, 3);
		Assert.Equal(0.61f, GOMusicMgr.m_SoundEffectVol, 3);
		Assert.Equal(PrefMgr.Screen.Small, PrefMgr.m_Screen);
		// These preferences are static and saved, so they are set again here before other tests
		// read them.
		PrefMgr.SetCurrentLanguage(TextMgr.Language.English);
		PrefMgr.ToggleShowTuto();
		PrefMgr.NextScreen();
		GOMusicMgr.m_MusicVol = GOMusicMgr.m_SoundEffectVol = 0.51f;
	}

	[Fact]
	public void OptionsPracticeLeadsThroughTheProfilesToThePracticeChapters()
	{
		Load("ScOption");
		// The row under the options rows leads to the profiles, and the profile pressed there
		// opens the chapter map with the Practice design: one chapter and 0/24 stars. The design
		// is toggled again at the end.
		Press(682, 690);
		Run(1f);
		Assert.Equal("ScProfile2", Engine.SceneName);
		Press(272, 625);
		Run(1.5f);
		Assert.Equal("ScMenuChap", Engine.SceneName);
		Assert.Equal("Practice", PrefMgr.GetSelectedLevelDesignLoaderKey());
		Assert.Single(MthChapterBk.m_LChapterPto);
		Assert.Contains("0/24", Labels());
		PrefMgr.TogglePlayLevelDesign();
	}
}
