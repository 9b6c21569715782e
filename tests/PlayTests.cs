// The play screen: a level from its start to the score menu, the next level and the chapter's end.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TitleScreenTests;

/// <summary>
/// Each test starts the MathPlay scene on a given level and drives it frame by frame through
/// Engine, with Click from TitleScreenTests. It checks the result through MainScript's state, the
/// drawn list, the sound events and the player progress read back from the save.
/// </summary>
public class PlayTests
{
	/// <summary> The play screen on a level of a chapter, as the level menu starts it. </summary>
	static MainScript Play(int _Chapter, string _Id, string _Design = "Play")
	{
		// FirstStart gives a new data folder and clears the cached PlayerPrefs and the current
		// player, so progress saved by an earlier test cannot show up in this one.
		TitleScreenTests.FirstStart();
		Engine.Reset();
		SceneTable.Install();
		// The design is chosen before the player and the chapters start; "Practice" is used by one
		// test, which switches back to the default at its end.
		GameDataMgr.Instance.SetLevelDesignOrDefault(_Design);
		PlPlayerMgr.Start();
		MthChapterBk.Start();
		ScMenuChap.SetCurrentIsleCurrentLevelDesign(_Chapter);
		MthChapterMgr.StartChapter(_Chapter);
		MthLevelBk.m_Inst.StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
		// The level id is set before LoadScene, so the scene opens on that level of the chapter.
		ScInfoMgr.m_LevelToLoad = _Id;
		Engine.LoadScene("MathPlay");
		// These 0.1 s let the scene start and draw once before the caller reads
		// MainScript.m_Instance.
		Engine.Run(0.1f);
		return MainScript.m_Instance;
	}

	/// <summary> A tap on a card, and the rule's time. </summary>
	static void Tap(MthCardBase _Card)
	{
		// Click(Rect) presses at the centre of the card's global rect; the 0.6 s that follow let
		// the rule finish, so the next read of the line sees its result.
		Click(_Card.m_WhereGlobal);
		Engine.Run(0.6f);
	}

	/// <summary> The level's line becomes the box against _Other. </summary>
	static void SetLine(MainScript _Main, string _Other)
	{
		// Builds the line "x = _Other" and puts it on the level directly, with no move;
		// SetLine(Main, "a + 3") gives "x = a + 3", a line with the box alone on its side.
		MthCardLine Line = new MthCardLine();
		Line.m_LeftSide = MthCardLine.ParseSide("x", MthCardPto.CardType.Pokemon);
		Line.m_RightSide = MthCardLine.ParseSide(_Other, MthCardPto.CardType.Pokemon);
		_Main.m_LevelInst.SetEqtLine(Line);
	}

	/// <summary> Frames until the score menu has opened; the states gone through. </summary>
	static List<MainScript.State> RunToScore(MainScript _Main)
	{
		List<MainScript.State> States = new List<MainScript.State> { _Main.m_State };
		// The loop stops once the score menu is open and finished, or after 600 frames, so a score
		// menu that never opens ends the loop and fails the caller's state assertions.
		for (int i = 0; i < 600 && !(_Main.m_State == MainScript.State.MenuScore && _Main.m_MenuWin.HasFinished()); i++)
		{
			Engine.Frame();
			// Only changes are recorded, so the list never holds the same state twice in a row;
			// from AnimNext it reads [AnimNext, MenuScore].
			if (States[States.Count - 1] != _Main.m_State)
			{
				States.Add(_Main.m_State);
			}
		}
		return States;
	}

	static string Status(int _Chapter, string _Id)
	{
		PlPlayerStatus.LevelStatus S = PlPlayerMgr.m_CurrentPlayer.GetLevelStatus(_Chapter, _Id);
		// A level the player has no status for reads "none", for example level 10 before level 00
		// is won.
		return S == null ? "none" : S.ToString();
	}

	/// <summary> The progress as saved, read back. </summary>
	static void Reload()
	{
		// Loads the selected slot again, so the assertions that follow check what was saved and
		// not what is held in memory.
		PlPlayerMgr.LoadPlayer(PrefMgr.m_SlotSelected);
	}

	static List<string> Drawn()
	{
		// A drawing is named by its texture, else its text, with " faint" added below full alpha;
		// a star drawn dimmed reads "Images/Fx/Etoiles/Etoile faint".
		return Engine.Drawings.ConvertAll(delegate(Engine.Drawn D) { return (D.Texture != null ? D.Texture : D.Text) + (D.Alpha < 1 ? " faint" : ""); });
	}

	[Fact]
	public void LevelWonGoesToTheScoreMenuAndNeverLowersItsStars()
	{
		MainScript Main = Play(0, "00");
		// This click closes the tutorial shown at the level's start; the tutorial test below shows
		// that a tap on a card does nothing while it is open.
		Click(512, 700);
		// The box is found before the winning move, because its position is clicked later.
		MthCardBase Box = Main.m_LevelInst.FindX();
		// The term at index 1 on the left is the 0 of "x + 0 = 3"; removing it wins the level.
		Tap(Main.m_LevelInst.GetEqtLine().m_LeftSide.Get(1));
		Assert.Equal(MainScript.State.WaitingNext, Main.m_State);
		Assert.Contains("Images/Fx/Radar faint", Drawn());
		// A click on the box goes on at once, without waiting 2 s.
		Click(Box.m_WhereGlobal.x + 10, Box.m_WhereGlobal.y + 10);
		// The click lands 10 pixels inside the box's rect, and the state moves from WaitingNext to
		// AnimNext on that frame.
		Assert.Equal(MainScript.State.AnimNext, Main.m_State);
		Assert.Equal(new List<MainScript.State> { MainScript.State.AnimNext, MainScript.State.MenuScore }, RunToScore(Main));
		// One more frame so the open score menu is drawn before Drawn reads it.
		Engine.Frame();
		List<string> Menu = Drawn();
		Assert.Equal(3, Menu.FindAll(delegate(string S) { return S == "Images/Fx/Etoiles/Etoile"; }).Count);
		Assert.Contains("Level 1 won!", Menu);
		Reload();
		Assert.Equal("LevelStatus: 00 Status: Won stars:3", Status(0, "00"));

		// Replayed from the score menu and won with too many moves: 2 stars, the 3 kept.
		Click(Main.m_RButtonReplay);
		Engine.Run(0.2f);
		Assert.Equal(MainScript.State.Play, Main.m_State);
		Assert.Equal("x + 0 = 3", Main.m_LevelInst.GetEqtLine().ToString());
		// The move count is raised before the winning tap, so the win scores 2 stars and one star
		// is drawn faint; the saved record keeps the earlier 3.
		Main.m_LevelInst.m_NbMove = 4;
		Tap(Main.m_LevelInst.GetEqtLine().m_LeftSide.Get(1));
		Assert.Equal(new List<MainScript.State> { MainScript.State.WaitingNext, MainScript.State.AnimNext, MainScript.State.MenuScore }, RunToScore(Main));
		Assert.Equal(2, Main.m_LevelResult.m_NbStar);
		Engine.Frame();
		Assert.Single(Drawn().FindAll(delegate(string S) { return S == "Images/Fx/Etoiles/Etoile faint"; }));
		Reload();
		Assert.Equal("LevelStatus: 00 Status: Won stars:3", Status(0, "00"));
	}

	[Fact]
	public void NextLevelIsUnlockedSavedAndOpenedByAClick()
	{
		MainScript Main = Play(0, "00");
		// Level 10 has no status until level 00 is won.
		Assert.Equal("none", Status(0, "10"));
		Click(512, 700);
		Tap(Main.m_LevelInst.GetEqtLine().m_LeftSide.Get(1));
		RunToScore(Main);
		Reload();
		Assert.Equal("LevelStatus: 10 Status: Opened stars:0", Status(0, "10"));
		// A click in the score menu opens the next level, index 1, id "10".
		Click(512, 700);
		Engine.Run(0.1f);
		Assert.Equal(MainScript.State.Play, Main.m_State);
		Assert.Equal(1, Main.m_CurrentLevelIdx);
		Assert.Equal("10", Main.m_LevelInst.m_Pto.m_Id);
		List<string> Screen = Drawn();
		Assert.Contains("2", Screen);
		Assert.Contains("DragonsDemi/L1_02", Screen);
		Assert.Contains("Cards/Pokemon/x", Screen);
		Assert.Contains(Main.m_LevelInst.m_Pto.m_Tuto, Screen);
	}

	[Fact]
	public void ChapterLastLevelLeadsToItsVictoryAndOpensTheNextChapter()
	{
		MainScript Main = Play(0, "70");
		// Creates the player's status for level 70 before the win, so the win has a record to be
		// saved into.
		PlPlayerMgr.m_CurrentPlayer.GetOrCreateLevelStatus(0, "70");
		// "x = c" already has the box alone, so RunToScore goes to the score menu without a tap.
		SetLine(Main, "c");
		RunToScore(Main);
		// On the chapter's last level, the score menu's click loads ScVictory1 instead of a next
		// level.
		Click(512, 700);
		Engine.Run(1.5f);
		Assert.Equal("ScVictory1", Engine.SceneName);
		Reload();
		Assert.Contains("Opened", PlPlayerMgr.m_CurrentPlayer.GetOrCreateChapterStatus(1).ToString());
		Assert.Equal("LevelStatus: 00 Status: Opened stars:0", Status(1, "00"));
		// A click in the victory scene goes to the chapter menu, with chapter 1 made current.
		Click(512, 384);
		Engine.Run(1.5f);
		Assert.Equal("ScMenuChap", Engine.SceneName);
		Assert.Equal(1, ScMenuChap.GetCurrentIsleCurrentLevelDesign());
	}

	[Fact]
	public void UndoGoesBackAMoveAndReplayToTheStart()
	{
		MainScript Main = Play(0, "40");
		Click(512, 700);
		// Level 40 starts as "x + 0 = 3 + 0": the right 0 goes first, then the left one, which
		// leaves "x = 3".
		Tap(Main.m_LevelInst.GetEqtLine().m_RightSide.Get(1));
		Tap(Main.m_LevelInst.GetEqtLine().m_LeftSide.Get(1));
		Assert.Equal(MainScript.State.WaitingNext, Main.m_State);

		// Undo of the won line goes back to play; an undo back at the start shows the tutorial again.
		Click(Main.m_RButtonUndo);
		Engine.Frame();
		Assert.Equal("x + 0 = 3", Main.m_LevelInst.GetEqtLine().ToString());
		Assert.Equal(MainScript.State.Play, Main.m_State);
		Assert.False(Main.m_TutoMgr.IsBlocking());
		// This second undo reaches the level's first line, so the tutorial blocks again and must
		// be closed by the click below.
		Click(Main.m_RButtonUndo);
		Assert.Equal("x + 0 = 3 + 0", Main.m_LevelInst.GetEqtLine().ToString());
		Assert.True(Main.m_TutoMgr.IsBlocking());
		Click(512, 700);

		Tap(Main.m_LevelInst.GetEqtLine().m_LeftSide.Get(1));
		// The move count is set by hand to show that Replay resets it to 0 and empties the undo
		// history.
		Main.m_LevelInst.m_NbMove = 1;
		Click(Main.m_RButtonReplay);
		Engine.Run(0.1f);
		Assert.Equal("x + 0 = 3 + 0", Main.m_LevelInst.GetEqtLine().ToString());
		Assert.Equal(0, Main.m_LevelInst.m_NbMove);
		Assert.False(Main.m_LevelInst.m_EqtLineList.CanUndo());
	}

	/// <summary> A practice level gives no solution: the box eats the whole line (no victory tune). </summary>
	[Fact]
	public void PracticeLevelWonPlaysTheAnimationForNoSolution()
	{
		MainScript Main = Play(0, "00", "Practice");
		Click(512, 700);
		Tap(Main.m_LevelInst.GetEqtLine().m_LeftSide.Get(1));
		// Drops the sounds played so far, so only the win animation's sounds are compared below.
		Engine.TakeEvents();
		RunToScore(Main);
		Assert.Equal(MainScript.State.MenuScore, Main.m_State);
		Assert.Equal(new List<string> { "sound Sons/SndEff_A_CardsToBox vol 0.51", "sound Sons/SndEff_A_DragonEats vol 0.51" }, Engine.TakeEvents());
		// GameDataMgr.Instance lives beyond this test, so the default design is put back.
		GameDataMgr.Instance.SwitchToDefault();
	}

	[Fact]
	public void KeyPressAnimationSpinsParticlesThenPressesTheBoxUntilEnded()
	{
		MainScript Main = Play(0, "00");
		Click(512, 700);
		MthCardBase Box = Main.m_LevelInst.FindX();
		// The particles and the background are looked up before the animation, so their changes
		// can be sampled on each frame.
		GameObject Particle = GameObject.Find("ParticleCaisse");
		GUITexture Fond = GameObject.Find("Fond").guiTexture;
		ActionAnimX X = new ActionAnimX();
		X.SetCard(Box);
		X.StartAction();
		Engine.TakeEvents();
		Vector3 Pos = Particle.transform.localPosition;
		List<float> Heights = new List<float>();
		List<float> FondY = new List<float>();
		for (int i = 0; i < 150; i++)
		{
			Engine.Frame();
			// DoAction stays true for all 150 frames: this animation does not end by itself, only
			// through EndAction.
			Assert.True(X.DoAction());
			Heights.Add(Box.m_ZoomLocal.y);
			FondY.Add(Fond.pixelInset.y);
			// By frame 10 the particles are emitting and have left their starting position.
			if (i == 10)
			{
				Assert.True(Particle.particleEmitter.emit);
				Assert.NotEqual(Pos, Particle.transform.localPosition);
			}
		}
		Assert.False(Particle.particleEmitter.emit);
		Assert.Contains("sound Sons/SndEff_A_ClickBox vol 0.51", Engine.TakeEvents());
		// The box's height must have dropped below 90% of its first sampled value at some frame.
		Assert.True(Heights.Exists(delegate(float H) { return H < Heights[0] * 0.9f; }));
		// The background moved 2 pixels below -Screen.height / 2 at some frame and is back at that
		// value by the end.
		Assert.Contains(-Screen.height / 2 - 2f, FondY);
		Assert.Equal(-Screen.height / 2f, Fond.pixelInset.y);
		X.EndAction();
		Assert.False(X.DoAction());
		// EndAction releases the card, and after it DoAction returns false.
		Assert.Null(X.m_Card);
	}

	[Fact]
	public void BackGoesToTheChapterLevelMenu()
	{
		Click(Play(0, "00").m_RBackButton);
		// 1.5 s leaves time for the scene change.
		Engine.Run(1.5f);
		Assert.Equal("ScMenuLevel1", Engine.SceneName);
	}

	[Fact]
	public void TutorialBlocksPlayUntilTappedAndHintShowsTheHint()
	{
		MainScript Main = Play(0, "00");
		Assert.True(Main.m_TutoMgr.IsBlocking());
		Assert.Contains("Get the box alone on its side. Tap the 0: adding 0 changes nothing.", Drawn());
		Tap(Main.m_LevelInst.GetEqtLine().m_LeftSide.Get(1));
		// The first tap only closes the tutorial, so the line stays as it was.
		Assert.Equal("x + 0 = 3", Main.m_LevelInst.GetEqtLine().ToString());
		Assert.False(Main.m_TutoMgr.IsBlocking());
		Tap(Main.m_LevelInst.GetEqtLine().m_LeftSide.Get(1));
		Assert.Equal("x = 3", Main.m_LevelInst.GetEqtLine().ToString());

		Main = Play(0, "00");
		Click(512, 700);
		Assert.Contains("Images/Fx/BTN05", Drawn());
		Click(Main.m_RButtonHint);
		Assert.Contains("Tap the 0 next to the box.", Drawn());
		// A click anywhere closes the hint.
		Click(512, 700);
		Assert.DoesNotContain("Tap the 0 next to the box.", Drawn());

		// Without tutorials, the level starts free.
		PrefMgr.ToggleShowTuto();
		Main = Play(0, "00");
		// The preference is toggled back before the assertion, because PrefMgr keeps it for later
		// tests.
		PrefMgr.ToggleShowTuto();
		Assert.False(Main.m_TutoMgr.IsBlocking());
	}

	/// <summary> Steps a win animation in the frames: DoAction for ActionAnimWinLevel, else OnGUI. </summary>
	class AnimHost : MonoBehaviour
	{
		/// <summary>
		/// The animation under test; SetCard and StartAction are called on it before the frames
		/// run.
		/// </summary>
		public ActionCardBase m_Anim;
		/// <summary>
		/// Set false once the animation reports it has ended; OnGUI then does nothing more.
		/// </summary>
		public bool m_Running = true;
		public List<string> m_Seen = new List<string>();

		void OnGUI()
		{
			// It steps only on Repaint events, so each drawn frame advances the animation once.
			if (m_Running && Event.current.type == EventType.Repaint)
			{
				// The level is drawn first, so m_Seen also holds the cards the animation acts on.
				MainScript.m_Instance.m_LevelInst.OnGUI();
				m_Running = m_Anim is ActionAnimWinLevel ? m_Anim.DoAction() : m_Anim.OnGUI();
				m_Seen.AddRange(Drawn());
			}
		}
	}

	/// <summary>
	/// On a won line with a found, a missing and a useless term ("x = a + 3" against "a + b").
	/// </summary>
	[Theory]
	[InlineData(0, "x = a + 3", "Cards/Pokemon/x")]
	[InlineData(1, "x = ", "Cards/Pokemon/3")]
	[InlineData(2, "x + a + b = a + 3", "Cards/Pokemon/b")]
	[InlineData(3, "x = ", "Useless card")]
	[InlineData(4, "x = a", "-3000")]
	public void WinAnimationRunsToItsEnd(int _Which, string _Line, string _Seen)
	{
		MainScript Main = Play(1, "00");
		Click(512, 700);
		Main.m_State = MainScript.State.AskLevelFile;
		SetLine(Main, "a + 3");
		Engine.Frame();
		// The result is computed before the animations start, on the line just set.
		Main.m_LevelResult.ComputeResult();
		// The index _Which picks one of these five animations.
		ActionCardBase[] All = { new ActionAnimWinLevel(), new ActionAnimWinSousLevel1(), new ActionAnimWinSousLevel2(), new ActionAnimWinSousLevel3(), new ActionAnimWinSousLevel4() };
		AnimHost Host = new GameObject("AnimHost").AddComponent<AnimHost>();
		Host.m_Anim = All[_Which];
		Host.m_Anim.SetCard(Main.m_LevelInst.FindX());
		Host.m_Anim.StartAction();
		// 8 s of frames; the assertion below requires the animation to have ended within them.
		Engine.Run(8f);
		Assert.False(Host.m_Running);
		Assert.Equal(_Line, Main.m_LevelInst.GetEqtLine().ToString());
		// Some frame must have drawn text or a texture starting with _Seen.
		Assert.Contains(Host.m_Seen, delegate(string S) { return S.StartsWith(_Seen); });
		// The box eats the useless cards in the middle: the won line is not put back in a row.
		Assert.True(_Which != 3 || Main.m_LevelInst.FindX().m_WhereLocal.center.x == 512);
	}
}
