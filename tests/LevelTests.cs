// Levels, the card tree, undo, the result and the level menu, through the engine stand-in.
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TitleScreenTests;

public class LevelTests
{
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
		TitleScreenTests.FirstStart();
		Engine.Reset();
		SceneTable.Install();
		StartChapter(_Chapter);
		ScInfoMgr.m_LevelToLoad = _Id;
		Engine.LoadScene("MathPlay");
		Engine.Run(0.1f);
		// A tap closes the level's tutorial, shown at its start.
		Click(512, 700);
		return MainScript.m_Instance.m_LevelInst;
	}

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
		return Engine.Objects.Find(delegate(GameObject G) { return G.name == _Name; }).guiTexture;
	}

	static void Tap(string _Name)
	{
		Rect R = Object(_Name).pixelInset;
		Click(R.x + R.width / 2, Screen.height - R.y - R.height / 2);
	}

	static List<string> Textures()
	{
		return Engine.Drawings.ConvertAll(delegate(Engine.Drawn D) { return D.Texture; });
	}

	[Fact]
	public void LevelMenuOpensAnOpenLevelAndRefusesALockedOne()
	{
		TitleScreenTests.FirstStart();
		Engine.Reset();
		SceneTable.Install();
		Engine.LoadScene("ScMenuChap");
		Engine.Run(0.5f);
		Tap("ile1");
		Engine.Run(1.5f);

		Assert.Equal("ScMenuLevel1", Engine.SceneName);
		Assert.Equal(MthLevelBk.m_Inst.NbLevels(), Engine.Objects.FindAll(delegate(GameObject G) { return G.name.StartsWith("Level"); }).Count);
		Assert.Equal("Images/fond/kadna", Object("Level2").texture.name);
		Engine.TakeEvents();
		Tap("Level2");
		Engine.Run(1f);
		Assert.Equal("ScMenuLevel1", Engine.SceneName);
		Assert.Contains("sound Sons/locked_chapter_or_level/locked_chapter3 vol 0.51", Engine.TakeEvents());

		Assert.Equal("DragonsDemi/L1_01", Object("Level1").texture.name);
		Tap("Level1");
		Engine.Run(1.5f);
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
	public void ShippedLevelLoadsIntoItsTreeWithItsDeck()
	{
		MthLevelInst Inst = Play(3, "70");
		MthCardLine L = Inst.GetEqtLine();
		Assert.Equal("1*(x + 0)/1 = 2*b/1", L.ToString());
		MthCardGroupMult Mult = (MthCardGroupMult)L.m_LeftSide.Get(0);
		Assert.IsType<MthCardEltNum>(Mult.Get(0));
		Assert.IsType<MthCardCapsule>(((MthCardGroupAdd)Mult.Get(1)).Get(0));
		Assert.False(Mult.CardIsPositiv(Mult.Get(2)));
		Assert.Equal(4, Mult.Get(1).CountLevel());
		Assert.Same(L.m_LeftSide, Mult.Get(1).GetParent(2));
		Assert.True(Inst.CardIsOnLeftBoard(Mult.Get(2)) && Inst.CardIsOnRightBoard(L.m_RightSide.Get(0)));

		// Drawn: a card of the deck, the box inside the bracket inside the product.
		Assert.True(Inst.CardIsOnDeck(Inst.m_LDeck[0]));
		Assert.Contains("Cards/Pokemon/1", Textures());
		Rect Box = Inst.FindX().m_WhereGlobal;
		Assert.Same(Inst.FindX(), Inst.FindCardAt(Box.center));
		Assert.Same(Inst.m_LDeck[0], Inst.FindCardAt(Inst.m_LDeck[0].m_WhereGlobal.center));
		Assert.True(Mult.m_WhereGlobal.Contains(Box.center) && Box.x > Mult.m_WhereGlobal.x);
	}

	/// <summary>
	/// Kill0 and Kill1 as the rules do them, on the tree only: every shipped level is solved by
	/// them alone and ends on its expected solution.
	/// </summary>
	[Fact]
	public void EveryShippedLevelIsSolvedByRemovingItsZerosAndOnes()
	{
		foreach (string Key in new string[] { "Practice", "Play" })
		{
			GameDataMgr.Instance.SetLevelDesignOrDefault(Key);
			MthChapterBk.Start();
			foreach (MthChapterPto Chapter in MthChapterBk.m_LChapterPto)
			{
				foreach (MthLevelPto Pto in Chapter.m_LLevelPto)
				{
					MthLevelInst Inst = new MthLevelInst();
					Inst.Start(new MthLvlDebug(Pto));
					MthCardLine Start = Inst.GetEqtLine();
					Assert.True(HasPictures(Start.m_LeftSide) && HasPictures(Start.m_RightSide) && Inst.m_LDeck.TrueForAll(HasPictures), Pto.m_Id);
					for (int n = 0; n < 30 && !Inst.IsWon() && KillOne(Inst.GetEqtLine()); n++)
					{
						Inst.Settle();
					}
					Assert.True(Inst.IsWon(), Key + " " + Pto.m_Id + ": " + Inst.GetEqtLine());
					MthCardGroupBase Other = MthLevelInst.IsBoxAlone(Inst.GetEqtLine().m_LeftSide) ? Inst.GetEqtLine().m_RightSide : Inst.GetEqtLine().m_LeftSide;
					Assert.Equal(MthCardLine.ParseSide(Pto.m_BestSolution, Pto.m_CardType).GetKey(), Other.GetKey());
				}
			}
		}
		Assert.Equal(5, MthChapterBk.GetNbChapter());
		// The levels the screenshot tool loads.
		foreach (string ChapterId in new string[] { "000", "011", "020", "030", "050", "100", "120", "140", "200" })
		{
			StartChapter(ChapterId[0] - '0');
			Assert.True(MthLevelBk.m_Inst.FindLevelIdx(ChapterId.Substring(1)) >= 0, ChapterId);
		}
		foreach (string Value in MthCardCardBank.m_AValue)
		{
			Assert.NotNull(MthCardBk.GetCardTex(MthCardPto.CardType.Pokemon, Value));
		}
	}

	static bool HasPictures(MthCardBase _Card)
	{
		return _Card is MthCardGroupBase ? ((MthCardGroupBase)_Card).m_LEqtGroupElt.TrueForAll(E => HasPictures(E.m_Value)) : _Card.m_Tex != null;
	}

	static bool KillOne(MthCardBase _Card)
	{
		MthCardGroupBase P = _Card.m_Parent;
		if (_Card is MthCardEltNum && P != null && P.m_Parent != null | P.Count() > 1)
		{
			int V = ((MthCardEltNum)_Card).m_Value;
			if (V == 0 && !(P is MthCardGroupMult && !P.CardIsPositiv(_Card)))
			{
				MthCardBase Dead = P is MthCardGroupMult ? P : _Card;
				Dead.m_Parent.RemoveChild(Dead);
				return true;
			}
			if (V == 1 && P is MthCardGroupMult && !(P.CardIsPositiv(_Card) && P.CountPositiv() == 1))
			{
				P.RemoveChild(_Card);
				return true;
			}
		}
		if (_Card is MthCardGroupBase)
		{
			foreach (MthCardGroupBase.EqtGroupElt E in new List<MthCardGroupBase.EqtGroupElt>(((MthCardGroupBase)_Card).m_LEqtGroupElt))
			{
				if (KillOne(E.m_Value))
				{
					return true;
				}
			}
		}
		return false;
	}

	static bool KillOne(MthCardLine _Line)
	{
		// The side without the box first, so the box is freed last.
		bool BoxLeft = MthLevelInst.FindBox(_Line.m_LeftSide) != null;
		return KillOne(BoxLeft ? _Line.m_RightSide : _Line.m_LeftSide) || KillOne(BoxLeft ? _Line.m_LeftSide : _Line.m_RightSide);
	}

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

	[Fact]
	public void UndoGoesBackOneChangeUntilTheStart()
	{
		MthLevelInst Inst = Play(0, "11");
		MthCardGroupBase Left = Inst.GetEqtLine().m_LeftSide;
		Assert.False(Inst.m_EqtLineList.CanUndo());
		foreach (int i in new int[] { 2, 1 })
		{
			MainScript.m_Instance.m_ActionMgr.AddAction(new ActionCardDestroy(Left.Get(i)));
			Engine.Run(0.5f);
		}
		Assert.Equal("x = 4", Inst.GetEqtLine().ToString());
		Assert.True(Inst.IsWon());

		Rect Undo = MainScript.m_Instance.m_RButtonUndo;
		Click(Undo.x + Undo.width / 2, Undo.y + Undo.height / 2);
		Assert.Equal("x + 0 = 4", Inst.GetEqtLine().ToString());
		Assert.True(Inst.m_EqtLineList.CanUndo());
		Inst.m_EqtLineList.UndoEqtLine();
		Engine.Run(0.1f);
		Assert.Equal("x + 0 + 0 = 4", Inst.GetEqtLine().ToString());
		Assert.False(Inst.m_EqtLineList.CanUndo());
	}

	[Theory]
	[InlineData("3", "3", 1, 3)]
	[InlineData("b*a", "a*b", 1, 3)]
	[InlineData("3 + 0", "3", 1, 2)]
	[InlineData("a", "a + b", 1, 2)]
	[InlineData("3", "3", 2, 2)]
	[InlineData("3 + 0", "3", 2, 1)]
	public void StarsForCleanSolutionAndMoves(string _Player, string _Best, int _NbMove, int _NbStar)
	{
		MthLevelInst Inst = Line("x", _Player);
		Inst.m_Pto.m_BestSolution = _Best;
		Inst.m_Pto.m_NbMovesForStar = 1;
		Inst.m_NbMove = _NbMove;
		MthLevelResult Result = new MthLevelResult(Inst);
		Result.ComputeResult();
		Assert.Equal(_NbStar, Result.m_NbStar);
		Assert.True(Result.m_CaisseIsOnLeftSide);
	}

	[Fact]
	public void SimplificationLiftsGroupsOfOneAndMergesSameKindsOnly()
	{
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
		Mgr.AddAction(new ActionCardGoTo(Three, new Vector2(700, 200), 100f));
		Mgr.AddAction(new ActionCardZoom(Three, new Vector2(3, 3), 1f));
		Mgr.AddAction(Add);
		Engine.Run(0.5f);
		Assert.Equal(650, Three.m_WhereLocal.x, 0);
		Assert.Equal(2, Three.m_ZoomLocal.x, 1);
		Assert.Equal("2 + 3", Inst.GetEqtLine().m_RightSide.GetText());
		Assert.Contains(Engine.Drawings, delegate(Engine.Drawn D) { return D.Texture == "Cards/Pokemon/2" && D.Rect.x == 600; });
		Assert.Equal(MthLevelInst.State.Acting, Inst.m_State);
		Engine.Run(0.6f);
		Assert.Equal(700, Three.m_WhereLocal.x);
		Assert.Equal(3, Three.m_ZoomLocal.x);
		Assert.Equal(MthLevelInst.State.Waiting, Inst.m_State);
	}
}
