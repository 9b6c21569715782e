// Levels, the card tree, undo, the result and the level menu, through the engine stand-in.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TitleScreenTests;

public class LevelTests
{
	/// <summary>
	/// Loads the default design's chapters, makes the given chapter current, then fills the level
	/// book from that chapter's prototype. The last step reads m_ChapterCurrent, so it must come
	/// after StartChapter.
	/// </summary>
	static void StartChapter(int _Chapter)
	{
		GameDataMgr.Instance.SwitchToDefault();
		MthChapterBk.Start();
		MthChapterMgr.StartChapter(_Chapter);
		MthLevelBk.m_Inst.StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
	}

	/// <summary> The play screen on a level of a chapter, as the level menu starts it. </summary>
	static MthLevelInst Play(int _Chapter, string _Id)
	{
		// FirstStart runs before Engine.Reset, and the scene table is installed after it. This is
		// the same order that Load in MenuTests uses.
		TitleScreenTests.FirstStart();
		Engine.Reset();
		SceneTable.Install();
		StartChapter(_Chapter);
		// The level id is set before MathPlay loads so the play scene can pick it up. The 0.1 s of
		// frames lets the scene start and show its tutorial before the tap.
		ScInfoMgr.m_LevelToLoad = _Id;
		Engine.LoadScene("MathPlay");
		Engine.Run(0.1f);
		// A tap closes the level's tutorial, shown at its start.
		Click(512, 700);
		return MainScript.m_Instance.m_LevelInst;
	}

	/// <summary>
	/// Builds a level from two side strings through MthLvlDebug, with no scene loaded, for tests
	/// that only need the line and its rules.
	/// </summary>
	static MthLevelInst Line(string _Left, string _Right)
	{
		MthLevelPto Pto = new MthLevelPto();
		Pto.m_Left = _Left;
		Pto.m_Right = _Right;
		MthLevelInst Inst = new MthLevelInst();
		Inst.Start(new MthLvlDebug(Pto));
		return Inst;
	}

	static GUITexture Object(string _Name)
	{
		// Finds the scene object by name and returns its GUI texture. Tap and the texture-name
		// checks go through it.
		return Engine.Objects.Find(delegate(GameObject G) { return G.name == _Name; }).guiTexture;
	}

	static void Tap(string _Name)
	{
		// pixelInset counts y up from the bottom, while Click takes GUI positions with y down, so
		// the centre is flipped. For example, an inset at y 100 and 72 high on a 768-high screen
		// is tapped at y 768 - 100 - 36 = 632.
		Rect R = Object(_Name).pixelInset;
		Click(R.x + R.width / 2, Screen.height - R.y - R.height / 2);
	}

	static List<string> Textures()
	{
		// Names of the textures in Engine.Drawings, used to check that cards and buttons were
		// drawn.
		return Engine.Drawings.ConvertAll(delegate(Engine.Drawn D) { return D.Texture; });
	}

	[Fact]
	public void LevelMenuOpensAnOpenLevelAndRefusesALockedOne()
	{
		TitleScreenTests.FirstStart();
		Engine.Reset();
		SceneTable.Install();
		Engine.LoadScene("ScMenuChap");
		// Half a second lets the chapter map appear before island one is tapped, and 1.5 s covers
		// the change of scene.
		Engine.Run(0.5f);
		Tap("ile1");
		Engine.Run(1.5f);

		Assert.Equal("ScMenuLevel1", Engine.SceneName);
		// There is one object per level whose name starts with Level. The second level, locked on
		// a first start, is drawn with a different texture from the first level's picture.
		Assert.Equal(MthLevelBk.m_Inst.NbLevels(), Engine.Objects.FindAll(delegate(GameObject G) { return G.name.StartsWith("Level"); }).Count);
		Assert.Equal("Images/fond/kadna", Object("Level2").texture.name);
		// Earlier events are dropped so the next check sees only the sound of the locked tap.
		Engine.TakeEvents();
		Tap("Level2");
		Engine.Run(1f);
		Assert.Equal("ScMenuLevel1", Engine.SceneName);
		Assert.Contains("sound Sons/locked_chapter_or_level/locked_chapter3 vol 0.51", Engine.TakeEvents());

		Assert.Equal("DragonsDemi/L1_01", Object("Level1").texture.name);
		Tap("Level1");
		Engine.Run(1.5f);
		// This tap closes the level's tutorial, as in Play. The first level then opens with id 00,
		// the line x + 0 = 3, and its cards and buttons drawn.
		Click(512, 700);
		Assert.Equal("MathPlay", Engine.SceneName);
		Assert.Equal("00", ScInfoMgr.m_LevelToLoad);
		Assert.Equal("x + 0 = 3", MthLevelInst.m_Instance.GetEqtLine().ToString());
		List<string> Tex = Textures();
		foreach (string Name in new string[] { "Cards/Pokemon/x", "Cards/Pokemon/0", "Cards/Pokemon/3", "Images/Fx/BTN04", "Images/Fx/BTNBackFull" })
		{
			Assert.Contains(Name, Tex);
		}
	}

	[Fact]
	public void ShippedLevelLoadsIntoItsTree()
	{
		// Chapter 3's level 70 keeps nested groups. The left side's first card is a product whose
		// first factor is a number card and whose second is a sum holding a capsule.
		MthCardLine L = Play(3, "70").GetEqtLine();
		Assert.Equal("1*(x + 0)/1 = 2*b/1", L.ToString());
		MthCardGroupMult Mult = (MthCardGroupMult)L.m_LeftSide.Get(0);
		Assert.IsType<MthCardEltNum>(Mult.Get(0));
		Assert.IsType<MthCardCapsule>(((MthCardGroupAdd)Mult.Get(1)).Get(0));
	}

	/// <summary>
	/// Taps on the 0s and 1s, the side without the box first: every shipped level is solved by
	/// them alone and ends on its expected solution, where it gives one.
	/// </summary>
	[Fact]
	public void EveryShippedLevelIsSolvedByRemovingItsZerosAndOnes()
	{
		// Play loads the scene once, and every level of both designs is then started in the same
		// MthLevelInst. Each gets the Play state, one frame and its tutorial ended so that taps
		// reach the cards.
		MthLevelInst Inst = Play(0, "00");
		foreach (string Key in new string[] { "Practice", "Play" })
		{
			GameDataMgr.Instance.SetLevelDesignOrDefault(Key);
			MthChapterBk.Start();
			foreach (MthChapterPto Chapter in MthChapterBk.m_LChapterPto)
			{
				foreach (MthLevelPto Pto in Chapter.m_LLevelPto)
				{
					Inst.Start(new MthLvlDebug(Pto));
					MainScript.m_Instance.m_State = MainScript.State.Play;
					Engine.Frame();
					MainScript.m_Instance.m_TutoMgr.EndTuto();
					MthCardLine Start = Inst.GetEqtLine();
					// Every card of both sides and of the deck must have a texture. The level id
					// is the failure message.
					Assert.True(HasPictures(Start.m_LeftSide) && HasPictures(Start.m_RightSide) && Inst.m_LDeck.TrueForAll(HasPictures), Pto.m_Id);
					// Runs at most 30 rounds. Each round taps the candidate cards in order, side
					// without the box first, giving each tap 0.6 s, until one tap changes the
					// line's text.
					for (int n = 0; n < 30 && !Inst.IsWon(); n++)
					{
						MthCardLine L = Inst.GetEqtLine();
						bool BoxLeft = MthLevelInst.FindBox(L.m_LeftSide) != null;
						List<MthCardBase> Cards = ZerosAndOnes(BoxLeft ? L.m_RightSide : L.m_LeftSide);
						Cards.AddRange(ZerosAndOnes(BoxLeft ? L.m_LeftSide : L.m_RightSide));
						// A tap the rules refuse leaves the line: the next card is tapped.
						string Before = L.ToString();
						for (int i = 0; i < Cards.Count && Before == L.ToString(); i++)
						{
							Click(Cards[i].m_WhereGlobal);
							Engine.Run(0.6f);
						}
					}
					Assert.True(Inst.IsWon(), Key + " " + Pto.m_Id + ": " + Inst.GetEqtLine());
					// The solution side is the one opposite the lone box. When the level gives a
					// best solution, its key, parsed with the level's card type, must equal that
					// side's key.
					MthCardGroupBase Other = MthLevelInst.IsBoxAlone(Inst.GetEqtLine().m_LeftSide) ? Inst.GetEqtLine().m_RightSide : Inst.GetEqtLine().m_LeftSide;
					Assert.True(Pto.m_BestSolution == null || MthCardLine.ParseSide(Pto.m_BestSolution, Pto.m_CardType).GetKey() == Other.GetKey(), Key + " " + Pto.m_Id + ": " + Inst.GetEqtLine());
				}
			}
		}
		// The last design loaded, Play, has five chapters.
		Assert.Equal(5, MthChapterBk.GetNbChapter());
		// The levels the screenshot tool loads.
		foreach (string ChapterId in new string[] { "000", "011", "020", "030", "050", "100", "120", "140", "200" })
		{
			// Each id is a chapter digit followed by a level id. For example, 120 starts chapter 1
			// and looks for level 20.
			StartChapter(ChapterId[0] - '0');
			Assert.True(MthLevelBk.m_Inst.FindLevelIdx(ChapterId.Substring(1)) >= 0, ChapterId);
		}
		// Every value of the card bank must have a card texture in the card type these tests use.
		foreach (string Value in MthCardCardBank.m_AValue)
		{
			Assert.NotNull(MthCardBk.GetCardTex(MthCardPto.CardType.Pokemon, Value));
		}
	}

	static bool HasPictures(MthCardBase _Card)
	{
		// Recurses into groups through each element's value. A leaf counts as having pictures when
		// its texture is set.
		return _Card is MthCardGroupBase ? ((MthCardGroupBase)_Card).m_LEqtGroupElt.TrueForAll(E => HasPictures(E.m_Value)) : _Card.m_Tex != null;
	}

	/// <summary>
	/// Collects number cards depth first in line order. Any value of 1 or less is picked, so
	/// negative numbers are too, while other leaves are skipped.
	/// </summary>
	static List<MthCardBase> ZerosAndOnes(MthCardBase _Card)
	{
		List<MthCardBase> L = new List<MthCardBase>();
		if (_Card is MthCardGroupBase)
		{
			((MthCardGroupBase)_Card).m_LEqtGroupElt.ForEach(E => L.AddRange(ZerosAndOnes(E.m_Value)));
		}
		else if (_Card is MthCardEltNum && ((MthCardEltNum)_Card).m_Value <= 1)
		{
			L.Add(_Card);
		}
		return L;
	}

	/// <summary>
	/// A level is won only with the box alone on one side. x = 3 and 3 + a = x win, while x + 0,
	/// 1*x, -x and x = a + x do not.
	/// </summary>
	[Theory]
	[InlineData("x", "3", true)]
	[InlineData("3 + a", "x", true)]
	[InlineData("x + 0", "3", false)]
	[InlineData("1*x", "3", false)]
	[InlineData("x", "a + x", false)]
	[InlineData("-x", "3", false)]
	public void WonOnlyWithTheBoxAloneOnOneSide(string _Left, string _Right, bool _Won)
	{
		Assert.Equal(_Won, Line(_Left, _Right).IsWon());
	}

	/// <summary>
	/// One move earns the star here. The solution 3 against best 3 in one move gives 3 stars, and
	/// in two moves gives 2. An extra + 0 or a different solution (a against a + b) gives 2, and
	/// b*a matches a*b.
	/// </summary>
	[Theory]
	[InlineData("3", "3", 1, 3)]
	[InlineData("b*a", "a*b", 1, 3)]
	[InlineData("3 + 0", "3", 1, 2)]
	[InlineData("a", "a + b", 1, 2)]
	[InlineData("3", "3", 2, 2)]
	public void StarsForCleanSolutionAndMoves(string _Player, string _Best, int _NbMove, int _NbStar)
	{
		MthLevelInst Inst = Line("x", _Player);
		Inst.m_Pto.m_BestSolution = _Best;
		Inst.m_Pto.m_NbMovesForStar = 1;
		Inst.m_NbMove = _NbMove;
		MthLevelResult Result = new MthLevelResult(Inst);
		Result.ComputeResult();
		Assert.Equal(_NbStar, Result.m_NbStar);
		// The box, x, is on the left side of every line built by these cases.
		Assert.True(Result.m_CaisseIsOnLeftSide);
	}

	[Fact]
	public void SimplificationLiftsGroupsOfOneAndMergesSameKindsOnly()
	{
		// Removing the 1 leaves a product of one card, and settling lifts a in its place as the
		// same object, at the x of 100 given to the group. The expected text shows the sum inside
		// a sum flattened, division by 2/3 turned into *3/2, and the added product merged into
		// 1*0.
		MthLevelInst Inst = Line("1*a", "b*(c + (a + 0))/(2/3) + 1*0");
		MthCardLine L = Inst.GetEqtLine();
		MthCardGroupMult Mult = (MthCardGroupMult)L.m_LeftSide.Get(0);
		Mult.m_WhereLocal.x = 100;
		MthCardBase A = Mult.Get(1);
		Mult.RemoveChild(Mult.Get(0));
		MthCardGroupMult Den = new MthCardGroupMult();
		Den.Add(new MthCardEltStr("c", MthCardPto.CardType.Pokemon), false, false);
		((MthCardGroupMult)L.m_RightSide.Get(1)).Add(Den, false, false);
		Inst.Settle();

		Assert.Same(A, L.m_LeftSide.Get(0));
		Assert.Equal(100, A.m_WhereLocal.x);
		Assert.Equal("a = b*(c + a + 0)*3/2 + 1*0*c", L.ToString());
	}

	[Fact]
	public void CardActionsWorkOverTheirTime()
	{
		MthLevelInst Inst = Play(0, "00");
		MthCardBase Three = Inst.GetEqtLine().m_RightSide.Get(0);
		Three.m_WhereLocal = new Rect(600, 200, 72, 72);
		MthCardEltNum Two = new MthCardEltNum(2, MthCardPto.CardType.Pokemon);
		Two.m_ShowCard = false;
		ActionSerie Add = new ActionSerie();
		Add.AddAction(new ActionCardAddToBoard(Two, new Vector2(600, 500), false, true));
		Add.AddAction(new ActionCardShow(Two, true));
		ActionMgr Mgr = MainScript.m_Instance.m_ActionMgr;
		// GoTo moves the 3 from 600 to 700 at 100 per second, so it is at 650 after 0.5 s. The
		// zoom goes from 1 to 3 over 1 s, so it is at 2 at half time.
		Mgr.AddAction(new ActionCardGoTo(Three, new Vector2(700, 200), 100f));
		Mgr.AddAction(new ActionCardZoom(Three, new Vector2(3, 3), 1f));
		Mgr.AddAction(Add);
		Engine.Run(0.5f);
		Assert.Equal(650, Three.m_WhereLocal.x, 0);
		Assert.Equal(2, Three.m_ZoomLocal.x, 1);
		// The serie has already put the 2 before the 3 and drawn it at x 600. The level stays
		// Acting while the other actions run.
		Assert.Equal("2 + 3", Inst.GetEqtLine().m_RightSide.GetText());
		Assert.Contains(Engine.Drawings, delegate(Engine.Drawn D) { return D.Texture == "Cards/Pokemon/2" && D.Rect.x == 600; });
		Assert.Equal(MthLevelInst.State.Acting, Inst.m_State);
		Engine.Run(0.6f);
		// After 1.1 s both actions have ended exactly on their targets and the level is Waiting
		// again.
		Assert.Equal(700, Three.m_WhereLocal.x);
		Assert.Equal(3, Three.m_ZoomLocal.x);
		Assert.Equal(MthLevelInst.State.Waiting, Inst.m_State);
	}
}
