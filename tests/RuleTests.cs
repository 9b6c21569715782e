// The rules as a player plays them: mouse input on the play screen, turned into events by
// MouseUtil and handed by MthLevelInst to RlRuleMgr.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests
{
	/// <summary> The play screen on a shipped level (or on _Pto, level data of the test). </summary>
	static MthLevelInst Play(string _Id, MthLevelPto _Pto = null)
	{
		TitleScreenTests.FirstStart();
		Engine.Reset();
		SceneTable.Install();
		GameDataMgr.Instance.SwitchToDefault();
		MthChapterBk.Start();
		MthChapterMgr.StartChapter(0);
		MthLevelBk.m_Inst.StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
		ScInfoMgr.m_LevelToLoad = _Id;
		Engine.LoadScene("MathPlay");
		Engine.Run(0.1f);
		// A tap closes the level's tutorial, shown at its start.
		Mouse(new Vector2(512, 700), true);
		Mouse(new Vector2(512, 700), false);
		if (_Pto != null)
		{
			MthLevelInst.m_Instance.Start(new MthLvlDebug(_Pto));
			Engine.Run(0.1f);
		}
		Engine.TakeEvents();
		return MthLevelInst.m_Instance;
	}

	static void Mouse(Vector2 _Pos, bool _Held)
	{
		Engine.SetMouse(_Pos.x, Screen.height - _Pos.y, _Held);
		Engine.Frame();
	}

	static void Tap(MthCardBase _Card, float _Wait = 1f)
	{
		Mouse(_Card.m_WhereGlobal.center, true);
		Mouse(_Card.m_WhereGlobal.center, false);
		Engine.Run(_Wait);
	}

	static void Drag(Vector2 _From, Vector2 _To, float _Wait = 1f)
	{
		Mouse(_From, true);
		for (int i = 1; i <= 5; i++)
		{
			Mouse(_From + (_To - _From) * (i / 5f), true);
		}
		Mouse(_To, false);
		Engine.Run(_Wait);
	}

	static string Line()
	{
		return MthLevelInst.m_Instance.GetEqtLine().ToString();
	}

	static MthCardBase Term(bool _Left, int _Idx)
	{
		MthCardLine L = MthLevelInst.m_Instance.GetEqtLine();
		return (_Left ? L.m_LeftSide : L.m_RightSide).Get(_Idx);
	}

	static MthCardBase In(MthCardBase _Group, int _Idx)
	{
		return ((MthCardGroupBase)_Group).Get(_Idx);
	}

	static void Undo()
	{
		Mouse(MainScript.m_Instance.m_RButtonUndo.center, true);
		Mouse(MainScript.m_Instance.m_RButtonUndo.center, false);
		Engine.Run(0.5f);
	}

	[Fact]
	public void Kill0RemovesATappedZeroWithItsProductRespawnsTheLastAndIgnoresADrag()
	{
		MthLevelInst Inst = Play("12");
		Assert.Equal("x + 0*a + 0*b = 3*(1 + 0)", Line());
		MthCardBase Zero = In(In(Term(false, 0), 1), 1);
		Drag(Zero.m_WhereGlobal.center, Zero.m_WhereGlobal.center + new Vector2(60, 0));
		Assert.Equal("x + 0*a + 0*b = 3*(1 + 0)", Line());
		Assert.Equal(0, Inst.m_NbMove);

		// The 0 of the only term of a side: a new 0 takes the side's last place.
		Tap(In(In(Term(false, 0), 1), 1));
		Assert.Equal("x + 0*a + 0*b = 3*1 + 0", Line());
		Tap(In(Term(true, 1), 0));
		Assert.Equal("x + 0*b = 3*1 + 0", Line());
		Assert.Equal(2, Inst.m_NbMove);
		Undo();
		Assert.Equal("x + 0*a + 0*b = 3*1 + 0", Line());
	}

	[Fact]
	public void Kill1RemovesATappedOneButRefusesTheOnlyOneAboveTheBarAlsoOnAShortDrag()
	{
		MthLevelInst Inst = Play("10");
		MthCardBase Upper = In(Term(false, 0), 0);
		Tap(Upper);
		Assert.Contains("sound Sons/SndEff_A_WrongSolution_tuer1 vol 0.51", Engine.TakeEvents());
		Drag(Upper.m_WhereGlobal.center, Upper.m_WhereGlobal.center + new Vector2(30, 10));
		Assert.Contains("sound Sons/SndEff_A_WrongSolution_tuer1 vol 0.51", Engine.TakeEvents());
		Assert.Equal("1*(x + 0) = 1/1", Line());
		Assert.Equal(2, Inst.m_NbMove);

		// The tap on the 0 comes while the removal of the 1 blocks input.
		MthCardBase Zero = In(In(Term(true, 0), 1), 1);
		Tap(In(Term(true, 0), 0), 0.04f);
		Tap(Zero);
		Assert.Contains("sound Sons/SndEff_A_Kill1 vol 0.51", Engine.TakeEvents());
		Assert.Equal("x + 0 = 1/1", Line());
		Tap(In(Term(false, 0), 1));
		Assert.Equal("x + 0 = 1", Line());
		Assert.Equal(4, Inst.m_NbMove);

		// A product that loses its 1 below the bar stays on its half of the board.
		MthLevelPto Pto = new MthLevelPto();
		Pto.m_Left = "1*(x + 0)/1";
		Pto.m_Right = "1";
		Play("10", Pto);
		Tap(In(Term(true, 0), 2));
		Assert.Equal("1*(x + 0) = 1", Line());
		Rect Half = MthBoard.m_Instance.m_RectBoard1;
		Assert.True(Term(true, 0).m_WhereGlobal.x + Term(true, 0).m_WhereGlobal.width <= Half.x + Half.width);
	}

	[Fact]
	public void FactorizeDropsACardOnItsTwinAndABareTwinLeavesAOne()
	{
		Play("12");
		Drag(In(Term(true, 1), 0).m_WhereGlobal.center, In(Term(true, 2), 0).m_WhereGlobal.center);
		Assert.Equal("x + 0*(a + b) = 3*(1 + 0)", Line());
		Undo();
		Assert.Equal("x + 0*a + 0*b = 3*(1 + 0)", Line());

		MthLevelPto Pto = new MthLevelPto();
		Pto.m_Left = "x + a + a*b";
		Pto.m_Right = "c";
		Play("12", Pto);
		Drag(Term(true, 1).m_WhereGlobal.center, In(Term(true, 2), 0).m_WhereGlobal.center);
		Assert.Equal("x + a*(1 + b) = c", Line());
	}

	[Fact]
	public void DistributeMultipliesEachTermOfTheBracketByTheDroppedFactor()
	{
		Play("10");
		Drag(In(Term(true, 0), 0).m_WhereGlobal.center, In(In(Term(true, 0), 1), 0).m_WhereGlobal.center, 0);
		Assert.Equal("x*1 + 0*1 = 1/1", Line());
		// From the drop on, the new terms are drawn on the left half of the board.
		Rect Half = MthBoard.m_Instance.m_RectBoard1;
		for (int i = 0; i < 10; i++, Engine.Frame())
		{
			Assert.True(Half.Contains(Term(true, 0).m_WhereGlobal.center) && Half.Contains(Term(true, 1).m_WhereGlobal.center));
		}
		Undo();
		Assert.Equal("1*(x + 0) = 1/1", Line());
	}

	/// <summary> Dragging the deck card of level 10 beside (multiply) or under (divide) the left
	/// term; the right term then holds a placeholder until the card is dropped on it. </summary>
	[Theory]
	[InlineData(120, 360, "1*1*(x + 0) = Gauffre*1/1", "1*1*(x + 0) = 1*1/1")]
	[InlineData(256, 430, "1*(x + 0)/1 = 1/Gauffre/1", "1*(x + 0)/1 = 1/1/1")]
	public void DeckCardMultipliesOrDividesEveryTermOneDropAfterTheOther(float _X, float _Y, string _Guided, string _End)
	{
		MthLevelInst Inst = Play("10");
		MthCardBase Deck = Inst.m_LDeck[0];
		Drag(Deck.m_WhereGlobal.center, new Vector2(_X, _Y));
		Assert.Equal(_Guided, Line());
		Assert.Contains("Images/Fx/Hand", Engine.Drawings.ConvertAll(D => D.Texture));
		// Guided: a tap does nothing, only the deck card moves.
		Tap(In(Term(true, 0), 0));
		Assert.Equal(_Guided, Line());
		MthCardBase Gauffre = MthCardLine.ParseSide("x", MthCardPto.CardType.Pokemon);
		foreach (MthCardGroupBase.EqtGroupElt E in ((MthCardGroupBase)Term(false, 0)).m_LEqtGroupElt)
		{
			if (E.m_Value.ToString() == "Gauffre") Gauffre = E.m_Value;
		}
		Drag(Deck.m_WhereGlobal.center, Gauffre.m_WhereGlobal.center);
		Assert.Equal(_End, Line());
		Assert.Contains("sound Sons/SndEff_D_DeckToMult vol 0.51", Engine.TakeEvents());
		Assert.Equal(1, Inst.m_NbMove);
		Assert.DoesNotContain("Images/Fx/Hand", Engine.Drawings.ConvertAll(D => D.Texture));
		Assert.Equal(72, Deck.m_WhereGlobal.width);
	}

	[Fact]
	public void DeckCardDroppedOutsideGoesBackAndUndoLeavesTheGuidedMode()
	{
		MthLevelInst Inst = Play("10");
		MthCardBase Deck = Inst.m_LDeck[0];
		Rect Home = Deck.m_WhereGlobal;
		Drag(Home.center, new Vector2(600, 500));
		Assert.Equal("1*(x + 0) = 1/1", Line());
		Drag(Home.center, new Vector2(256, 430));
		Drag(Home.center, new Vector2(600, 500));
		Assert.Equal("1*(x + 0)/1 = 1/Gauffre/1", Line());
		Assert.True(Home.x == Deck.m_WhereGlobal.x && Home.y == Deck.m_WhereGlobal.y);
		Undo();
		Assert.Equal("1*(x + 0) = 1/1", Line());
		// Back at the start line, the level's tutorial is shown again: a tap closes it.
		Tap(In(Term(true, 0), 0));
		Tap(In(Term(true, 0), 0));
		Assert.Equal("x + 0 = 1/1", Line());
		Assert.Equal(0, Engine.Drawings.FindAll(D => D.Texture == "Images/Fx/Hand" || D.Texture == "Images/Fx/SnapTarget").Count);
		// Out of the guided mode, the deck card is taken again.
		Drag(Home.center, new Vector2(256, 430));
		Assert.Equal("x/1 + 0/Gauffre = 1/Gauffre/1", Line());
	}
}
