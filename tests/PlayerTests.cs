// Preferences, player progress and the profile screen.
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TitleScreenTests;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

/// <summary>
/// These tests share PrefMgr, PlayerPrefs and PlPlayerMgr static state, so most of them put the
/// slots, language or design back before they end.
/// </summary>
public class PlayerTests
{
	/// <summary> Preferences read again from the PlayerPrefs file, as at a new start. </summary>
	internal static void LoadPrefsFromFile()
	{
		// Clearing PlayerPrefs' private m_Values cache makes the next read go back to the file.
		typeof(PlayerPrefs).GetField("m_Values", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// The volumes are zeroed, so the values seen after LoadPrefs must come from the file.
		GOMusicMgr.m_MusicVol = GOMusicMgr.m_SoundEffectVol = 0f;
		PrefMgr.LoadPrefs();
	}

	static void SetSlots(params string[] _Names)
	{
		// _Names needs at least four entries; every slot gets drawing 1, and slot 0 is selected
		// and saved.
		for (int i = 0; i < 4; i++)
		{
			PrefMgr.m_ASlotAvatarName[i] = _Names[i];
			PrefMgr.m_ASlotAvatarTexNum[i] = 1;
		}
		PrefMgr.m_SlotSelected = 0;
		PrefMgr.SavePrefs();
	}

	/// <summary> Progress on "Play": the example, levels 00 01 10 11 of chapter 0 won with 2 stars each. </summary>
	static PlPlayerStatus Progress()
	{
		PlPlayerStatus p = new PlPlayerStatus();
		// The design is set before FakeExample, so the 8 results land under "Play"; under
		// "Practice" the same player counts 0.
		p.SetCurrentLevelDesign("Play");
		p.FakeExample();
		return p;
	}

	static List<string> Drawn()
	{
		List<string> res = new List<string>();
		foreach (Engine.Drawn d in Engine.Drawings)
		{
			// The text is used when there is one, else the texture.
			res.Add(d.Text ?? d.Texture);
		}
		return res;
	}

	static void Key(KeyCode _Key)
	{
		Engine.PressKey(_Key);
		// One frame after the key press lets the screen handle it.
		Engine.Frame();
	}

	static void Type(string _Text)
	{
		Engine.TypeText(_Text);
		Engine.Frame();
	}

	static void StartProfileScreen()
	{
		Engine.Reset();
		SceneTable.Install();
		Engine.LoadScene("Intro");
		Engine.Frame();
		Rect play = GameObject.Find("ButPlay").guiTexture.GetScreenRect();
		// GetScreenRect measures y from the bottom and Click takes y from the top, so y is flipped
		// here and Click flips it back.
		Click(play.center.x, UnityEngine.Screen.height - play.center.y);
		Engine.Run(1f);
		Assert.Equal("ScProfile2", Engine.SceneName);
	}

	[Fact]
	public void PreferencesRoundTripThroughThePlayerPrefsFile()
	{
		SetSlots("Joe", "Ann", "", "");
		PrefMgr.m_ASlotAvatarTexNum[1] = 3;
		PrefMgr.m_SlotSelected = 1;
		PrefMgr.ToggleShowTuto();
		PrefMgr.NextScreen();
		PrefMgr.SetCurrentLanguage(TextMgr.Language.Japanese);
		PrefMgr.NextLanguage();
		PrefMgr.TogglePracticeLevelDesign();
		PrefMgr.OpenPractice();
		GOMusicMgr.m_MusicVol = 0.1f;
		GOMusicMgr.m_SoundEffectVol = 0.73f;
		// A second save and load of the values just loaded must keep every one of them.
		for (int i = 0; i < 2; i++)
		{
			PrefMgr.SavePrefs();
			LoadPrefsFromFile();
			Assert.Equal(new string[] { "Joe", "Ann", "", "" }, PrefMgr.m_ASlotAvatarName);
			Assert.Equal(3, PrefMgr.m_ASlotAvatarTexNum[1]);
			Assert.Equal(1, PrefMgr.m_SlotSelected);
			Assert.False(PrefMgr.GetShowTuto());
			Assert.Equal(PrefMgr.Screen.Small, PrefMgr.m_Screen);
			// A card size of 100 goes with the Small screen that NextScreen selects from the
			// default.
			Assert.Equal(100f, PrefMgr.m_CardSize);
			// NextLanguage after Japanese gives Italian.
			Assert.Equal(TextMgr.Language.Italian, PrefMgr.GetCurrentLanguage());
			Assert.Equal("Practice", PrefMgr.GetSelectedLevelDesignLoaderKey());
			Assert.True(PrefMgr.PracticeIsOpen());
			Assert.Equal(0.1f, GOMusicMgr.m_MusicVol, 3);
			Assert.Equal(0.73f, GOMusicMgr.m_SoundEffectVol, 3);
		}
		PrefMgr.ToggleShowTuto();
		PrefMgr.NextScreen();
		PrefMgr.SetCurrentLanguage(TextMgr.Language.Polish);
		PrefMgr.NextLanguage();
		// NextLanguage after Polish wraps around to English.
		Assert.Equal(TextMgr.Language.English, PrefMgr.GetCurrentLanguage());
		PrefMgr.TogglePlayLevelDesign();
		PrefMgr.ClosePractice();
		// 0.51 is the volume the sound events in other tests expect.
		GOMusicMgr.m_MusicVol = GOMusicMgr.m_SoundEffectVol = 0.51f;
		SetSlots("Joe", "", "", "");
	}

	[Theory]
	[InlineData(TextMgr.Language.Korean, RuntimePlatform.LinuxPlayer, TextMgr.Language.Korean)]
	[InlineData(TextMgr.Language.Korean, RuntimePlatform.Android, TextMgr.Language.French)]
	public void LegacyLanguageKeyIsUpgradedOnce(TextMgr.Language _Stored, RuntimePlatform _Platform, TextMgr.Language _Expected)
	{
		// On Android the machine's language (here French) replaces the stored one.
		CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
		Engine.SetPlatform(_Platform);
		// The old "Language" key is written directly; loading converts it and deletes the key.
		PlayerPrefs.SetInt("Language", (int)_Stored);
		PrefMgr.SavePrefs();
		LoadPrefsFromFile();
		Assert.Equal(_Expected, PrefMgr.GetCurrentLanguage());
		Assert.False(PlayerPrefs.HasKey("Language"));

		// A later language survives a save and load, so the conversion happens only once.
		PrefMgr.SetCurrentLanguage(TextMgr.Language.German);
		PrefMgr.SavePrefs();
		LoadPrefsFromFile();
		Assert.Equal(TextMgr.Language.German, PrefMgr.GetCurrentLanguage());
		PrefMgr.SetCurrentLanguage(TextMgr.Language.English);
		PrefMgr.SavePrefs();
		Engine.SetPlatform(RuntimePlatform.LinuxPlayer);
		CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
	}

	[Fact]
	public void ChapterOpensAfterTheLastLevelAndProgressRoundTripsPerDesign()
	{
		PlPlayerStatus p = Progress();
		// A chapter opens only once the previous chapter's last level is won.
		p.VerifyChapterUnlock(1);
		// Chapter 1 stays locked while chapter 0's last level is not won.
		Assert.Null(p.FindLastUnlockedLevelForChapter(1));
		p.GetOrCreateChapterStatus(0).m_LastLevelWon = true;
		p.VerifyChapterUnlock(1);
		p.VerifyChapterUnlock(2);
		p.SetCurrentLevelDesign("Practice");
		p.OpenAllUpToChapter(2);
		p.m_UnlockedPractice = true;
		p.Save("RoundTrip");

		PlPlayerStatus q = new PlPlayerStatus();
		q.Load("RoundTrip");
		q.Save("RoundTrip2");
		// Loading and saving again gives the same stored string, so the saved form is stable.
		Assert.Equal(PlayerPrefs.GetString("PlayerStatus_RoundTrip"), PlayerPrefs.GetString("PlayerStatus_RoundTrip2"));
		Assert.True(q.m_UnlockedPractice);
		q.SetCurrentLevelDesign("Play");
		Assert.Equal(8, q.CountResult());
		// Opening all chapters up to 2 was done under "Practice", so "Play" is not fully open.
		Assert.False(q.IsLevelDesignFullyOpen());
		Assert.True(q.GetOrCreateChapterStatus(0).m_LastLevelWon);
		Assert.Equal("11", q.FindLastUnlockedLevelForChapter(0).m_NumLevel);
		Assert.Equal("00", q.FindLastUnlockedLevelForChapter(1).m_NumLevel);
		Assert.Null(q.FindLastUnlockedLevelForChapter(2));
		q.SetCurrentLevelDesign("Practice");
		Assert.Equal(0, q.CountResult());
		Assert.True(q.IsLevelDesignFullyOpen());
	}

	[Fact]
	public void FullyOpenDesignsUnlockWhatTheyReturn()
	{
		PlPlayerStatus p = new PlPlayerStatus();
		p.SetCurrentLevelDesign("Play");
		p.OpenAllUpToChapter(2);
		Assert.True(p.IsLevelDesignFullyOpen());
		// A fully open design reports chapter 4 opened, even though only chapters up to 2 were
		// opened.
		Assert.Contains("Opened", p.GetOrCreateChapterStatus(4).ToString());
		Assert.Contains("Opened", p.GetOrCreateLevelStatus(3, "41").ToString());
		// An id with no level returns null even when the design is fully open.
		Assert.Null(p.GetLevelStatus(2, "99"));
		Assert.Equal("41", p.FindLastUnlockedLevelForChapter(3).m_NumLevel);

		p.CloseAllLevelDesigns();
		Assert.False(p.IsLevelDesignFullyOpen());
		Assert.Contains("Locked", p.GetOrCreateChapterStatus(4).ToString());
	}

	[Fact]
	public void GameCanRunRefusesAtAndAfterTheStopDate()
	{
		// One tick before StopDate still runs; at StopDate and after, the game refuses.
		Assert.True(PrefMgr.GameCanRun(PrefMgr.StopDate.AddTicks(-1)));
		Assert.False(PrefMgr.GameCanRun(PrefMgr.StopDate));
		Assert.False(PrefMgr.GameCanRun(PrefMgr.StopDate.AddDays(1)));
	}

	[Fact]
	public void SlotPlayerIsLoadedSavedAndFollowsTheDesignToggles()
	{
		SetSlots("Joe", "", "", "Cy");
		PlPlayerStatus p = Progress();
		p.Save("Cy");
		PlPlayerMgr.LoadPlayer(3);
		Assert.Equal(3, PrefMgr.m_SlotSelected);
		Assert.Equal(8, PlPlayerMgr.m_CurrentPlayer.CountResult());
		// The practice toggle changes the current player's design, and its count drops from 8 to
		// 0.
		PrefMgr.TogglePracticeLevelDesign();
		Assert.Equal(0, PlPlayerMgr.m_CurrentPlayer.CountResult());
		PrefMgr.ToggleLevelDesign();
		Assert.Equal(8, PlPlayerMgr.m_CurrentPlayer.CountResult());
		PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(0).m_LastLevelWon = true;
		PlPlayerMgr.SaveCurrentPlayer();
		LoadPrefsFromFile();
		// Loading again after reading the preferences from the file shows that the change saved
		// through SaveCurrentPlayer was kept.
		PlPlayerMgr.LoadPlayer(3);
		Assert.True(PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(0).m_LastLevelWon);
		SetSlots("Joe", "", "", "");
	}

	[Fact]
	public void NewProfileIsNamedGivenADrawingAndPlayed()
	{
		SetSlots("Joe", "", "", "");
		StartProfileScreen();
		Click(628, 262);
		Click(512, 625);
		Assert.Contains(TextMgr.Get("Profile.ChooseDrawing"), Drawn());
		Click(596, 604);
		Key(KeyCode.Return);
		// A name of spaces alone is refused with the NameEmpty message.
		Type("  ");
		Key(KeyCode.Return);
		Assert.Contains(TextMgr.Get("Profile.NameEmpty"), Drawn());
		Type("Ann");
		Key(KeyCode.Return);
		Assert.Contains("Ann", Drawn());
		Assert.Equal("Ann", PrefMgr.m_ASlotAvatarName[2]);
		// The new profile is stored in slot 2, with drawing 2.
		Assert.Equal(2, PrefMgr.m_ASlotAvatarTexNum[2]);

		Click(272, 625);
		Engine.Run(1.5f);
		Assert.Equal("ScMenuChap", Engine.SceneName);
		Assert.Contains("Images/Avatars/avatar2", Drawn());
		// The name and the selected slot are read back from the file.
		LoadPrefsFromFile();
		Assert.Equal("Ann", PrefMgr.m_ASlotAvatarName[2]);
		Assert.Equal(2, PrefMgr.m_SlotSelected);
	}

	[Fact]
	public void ProfileIsRenamedAndDestroyedWithItsProgress()
	{
		SetSlots("Joe", "Ann", "", "");
		PlPlayerStatus p = Progress();
		p.Save("Ann");
		StartProfileScreen();
		Click(396, 262);
		Click(512, 625);
		// Three backspaces erase "Ann" before "Bob" is typed.
		Type("\b\b\bBob");
		Key(KeyCode.Return);
		Assert.Equal("Bob", PrefMgr.m_ASlotAvatarName[1]);
		// The rename moves the saved progress from the old name's key to the new one.
		Assert.True(PlayerPrefs.HasKey("PlayerStatus_Bob"));
		Assert.False(PlayerPrefs.HasKey("PlayerStatus_Ann"));

		Click(752, 625);
		// Destroying the profile empties the slot's name and deletes its saved progress.
		Assert.Equal("", PrefMgr.m_ASlotAvatarName[1]);
		Assert.False(PlayerPrefs.HasKey("PlayerStatus_Bob"));
		Assert.DoesNotContain("Bob", Drawn());
		LoadPrefsFromFile();
		Assert.Equal("", PrefMgr.m_ASlotAvatarName[1]);
		Key(KeyCode.Escape);
		Engine.Run(1f);
		Assert.Equal("Intro", Engine.SceneName);
	}
}
