using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level being played: the equation line (a card tree the rules change), the deck, input,
/// moves and undo.
/// Each frame (Update) the deepest card under the pointer and the mouse event go to
/// RlRuleMgr.HandleEvt. Once no action runs (FixedUpdateEnd), the line is simplified and, when it
/// changed, a copy is kept for undo.
/// </summary>
public class MthLevelInst
{
	/// <summary>
	/// Waiting: no action runs; Acting: the action manager runs some.
	/// </summary>
	public enum State
	{
		Waiting,
		Acting,
	}

	public static MthLevelInst m_Instance;

	public MthLevelPto m_Pto = new MthLevelPto();
	public State m_State = State.Waiting;
	public MthCardLineList m_EqtLineList;
	// The deck cards: no parent, m_WhereLocal in layout coordinates.
	public List<MthCardBase> m_LDeck = new List<MthCardBase>();
	// Moves counted by the rules (AddAMove) since the start.
	public int m_NbMove;
	// The card under the pointer in the last Update, null when none.
	public MthCardBase m_CardUnder;

	private MthCardLine m_EqtLine = new MthCardLine();

	private MthBoard m_Board = new MthBoard();

	public MthLevelInst()
	{
		m_Instance = this;
		m_EqtLineList = new MthCardLineList(this);
	}

	/// <summary>
	/// Builds the line and the deck of the loaded level, places the terms on their half of the
	/// board and the deck cards in its row, and starts the undo list and the move count.
	/// </summary>
	public void Start(MthLvlDebug _Lvl)
	{
		m_Pto = _Lvl.m_Pto != null ? _Lvl.m_Pto : new MthLevelPto();
		m_EqtLine = new MthCardLine();
		m_LDeck.Clear();
		if (m_Pto.m_Left != null && m_Pto.m_Right != null)
		{
			m_EqtLine.m_LeftSide = MthCardLine.ParseSide(m_Pto.m_Left, m_Pto.m_CardType);
			m_EqtLine.m_RightSide = MthCardLine.ParseSide(m_Pto.m_Right, m_Pto.m_CardType);
		}
		foreach (string Value in m_Pto.m_LDeck)
		{
			MthCardBase Card = MthCardLine.ParseSide(Value, m_Pto.m_CardType).Get(0);
			Card.m_Parent = null;
			m_LDeck.Add(Card);
		}
		m_NbMove = 0;
		// The rules start afresh on each level (no drag, no guided mode).
		RlRuleMgr.m_Inst = new RlRuleMgr();
		m_State = State.Waiting;
		m_CardUnder = null;
		MthCardLineList.m_ShowEqual = true;
		ActionBlockInput.ForceUnblockInput();

		Layout();
		MthBoard.PlaceInRow(Terms(m_EqtLine.m_LeftSide), m_Board.m_RectBoard1, MthBoard.TERM_SPACE);
		MthBoard.PlaceInRow(Terms(m_EqtLine.m_RightSide), m_Board.m_RectBoard2, MthBoard.TERM_SPACE);
		MthBoard.PlaceInRow(m_LDeck, m_Board.m_RectDeck, MthBoard.TERM_SPACE);
		m_EqtLineList.Start(m_EqtLine);
	}

	private static List<MthCardBase> Terms(MthCardGroupBase _Side)
	{
		List<MthCardBase> L = new List<MthCardBase>();
		foreach (MthCardGroupBase.EqtGroupElt E in _Side.m_LEqtGroupElt)
		{
			L.Add(E.m_Value);
		}
		return L;
	}

	public MthCardLine GetEqtLine()
	{
		return m_EqtLine;
	}

	/// <summary>
	/// Puts a line in place of the current one (undo).
	/// </summary>
	public void SetEqtLine(MthCardLine _Line)
	{
		m_EqtLine = _Line;
		m_CardUnder = null;
		Layout();
	}

	/// <summary>
	/// Zooms, sizes and places of every card in groups (terms of a side and deck cards keep their
	/// own places).
	/// </summary>
	public void Layout()
	{
		m_EqtLine.m_LeftSide.Layout(Vector2.one);
		m_EqtLine.m_RightSide.Layout(Vector2.one);
		foreach (MthCardBase Card in m_LDeck)
		{
			Card.Layout(Vector2.one);
		}
	}

	/// <summary>
	/// Hands the mouse event with the deepest card under the pointer (at the press for a drag
	/// start) to the rules, unless an action blocks input.
	/// </summary>
	public void Update()
	{
		MouseUtil.Evt Evt = MainScript.m_Instance.m_MouseUtil.m_CurrentEvt;
		m_CardUnder = FindCardAt(Evt.m_Type == MouseUtil.Type.DragStart ? Evt.m_MouseStartPos : Evt.m_Pos);
		RlRuleMgr.m_Inst.Update();
		if (Evt.m_Type != MouseUtil.Type.None && !ActionBlockInput.IsBlockedInput())
		{
			RlRuleMgr.m_Inst.HandleEvt(Evt, m_CardUnder);
		}
	}

	/// <summary>
	/// The deepest shown card at a point in layout coordinates, deck first; null when none.
	/// </summary>
	public MthCardBase FindCardAt(Vector2 _Pos)
	{
		foreach (MthCardBase Card in m_LDeck)
		{
			MthCardBase Found = Card.FindCardAt(_Pos);
			if (Found != null)
			{
				return Found;
			}
		}
		MthCardBase InRight = m_EqtLine.m_RightSide.FindCardAt(_Pos);
		return InRight != null ? InRight : m_EqtLine.m_LeftSide.FindCardAt(_Pos);
	}

	public void FixedUpdate()
	{
		Layout();
	}

	/// <summary>
	/// After the actions' step: Waiting when none runs; then the line is simplified and kept for
	/// undo when it changed (not while a rule's placeholder cards are in it).
	/// </summary>
	public void FixedUpdateEnd()
	{
		m_State = MainScript.m_Instance.m_ActionMgr.IsEmpty() ? State.Waiting : State.Acting;
		if (m_State == State.Waiting)
		{
			Settle();
		}
	}

	/// <summary>
	/// Simplifies both sides and, when the line changed, keeps it for undo.
	/// </summary>
	public void Settle()
	{
		string Text = m_EqtLine.ToString();
		if (Text.Contains("Gauffre") || Text.Contains("InterMult"))
		{
			return;
		}
		Layout();
		MthCardFunc.DoAllSimplification(m_EqtLine.m_LeftSide);
		MthCardFunc.DoAllSimplification(m_EqtLine.m_RightSide);
		Layout();
		if (!m_EqtLineList.IsLastKept() && !IsWon())
		{
			// Rules leave new terms where old ones were and lifted terms may meet or leave their
			// half: the terms of such a side are put back in a row on its half of the board (not
			// on a won line, whose cards the win animation moves).
			PlaceInRowIfMeeting(m_EqtLine.m_LeftSide, m_Board.m_RectBoard1);
			PlaceInRowIfMeeting(m_EqtLine.m_RightSide, m_Board.m_RectBoard2);
		}
		m_EqtLineList.Keep(m_EqtLine);
	}

	private static void PlaceInRowIfMeeting(MthCardGroupBase _Side, Rect _Board)
	{
		List<MthCardBase> LTerm = Terms(_Side);
		for (int i = 0; i < LTerm.Count; i++)
		{
			Rect T = RootRect(LTerm[i]);
			if (T.x < _Board.x || T.x + T.width > _Board.x + _Board.width || T.y < _Board.y || T.y + T.height > _Board.y + _Board.height)
			{
				MthBoard.PlaceInRow(LTerm, _Board, MthBoard.TERM_SPACE);
				return;
			}
			for (int j = i + 1; j < LTerm.Count; j++)
			{
				Rect A = RootRect(LTerm[i]);
				Rect B = RootRect(LTerm[j]);
				if (A.x < B.x + B.width && B.x < A.x + A.width && A.y < B.y + B.height && B.y < A.y + A.height)
				{
					MthBoard.PlaceInRow(LTerm, _Board, MthBoard.TERM_SPACE);
					return;
				}
			}
		}
	}

	private static Rect RootRect(MthCardBase _Term)
	{
		return new Rect(_Term.m_WhereLocal.x, _Term.m_WhereLocal.y, _Term.m_WhereGlobal.width, _Term.m_WhereGlobal.height);
	}

	/// <summary>
	/// Draws both sides, the equals sign, the deck and what the rules show over them.
	/// </summary>
	public void OnGUI()
	{
		Layout();
		m_EqtLine.m_LeftSide.DrawCardOnly(new Vector2(0, 0), Vector2.one);
		m_EqtLine.m_RightSide.DrawCardOnly(new Vector2(0, 0), Vector2.one);
		if (MthCardLineList.m_ShowEqual)
		{
			Rect B1 = m_Board.m_RectBoard1;
			float X = (B1.x + B1.width + m_Board.m_RectBoard2.x) / 2;
			GUIStyle Style = new GUIStyle(GUI.skin.label);
			Style.alignment = TextAnchor.MiddleCenter;
			GUI.Label(GUIUtil.AdaptToScreenR(new Rect(X - 20, B1.center.y - 20, 40, 40)), "=", Style);
		}
		foreach (MthCardBase Card in m_LDeck)
		{
			Card.DrawCardOnly(new Vector2(0, 0), Vector2.one);
		}
		RlRuleMgr.m_Inst.OnGUI();
	}

	/// <summary>
	/// One side is the box alone and the other holds no box.
	/// </summary>
	public bool IsWon()
	{
		return (IsBoxAlone(m_EqtLine.m_LeftSide) && FindBox(m_EqtLine.m_RightSide) == null) ||
			(IsBoxAlone(m_EqtLine.m_RightSide) && FindBox(m_EqtLine.m_LeftSide) == null);
	}

	public static bool IsBoxAlone(MthCardGroupBase _Side)
	{
		return _Side.Count() == 1 && _Side.m_LEqtGroupElt[0].m_Positiv && _Side.Get(0) is MthCardCapsule;
	}

	/// <summary>
	/// The box card in the card or under it, null when none.
	/// </summary>
	public static MthCardBase FindBox(MthCardBase _Card)
	{
		if (_Card is MthCardCapsule)
		{
			return _Card;
		}
		if (_Card is MthCardGroupBase)
		{
			foreach (MthCardGroupBase.EqtGroupElt E in ((MthCardGroupBase)_Card).m_LEqtGroupElt)
			{
				MthCardBase Box = FindBox(E.m_Value);
				if (Box != null)
				{
					return Box;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The box card, null when none.
	/// </summary>
	public MthCardBase FindX()
	{
		MthCardBase Box = FindBox(m_EqtLine.m_LeftSide);
		return Box != null ? Box : FindBox(m_EqtLine.m_RightSide);
	}

	/// <summary>
	/// Stops the box's particles.
	/// </summary>
	public void XParticleHide()
	{
		GameObject Particle = GameObject.Find("ParticleCaisse");
		if (Particle != null)
		{
			Particle.particleEmitter.emit = false;
		}
	}

	public bool CardIsOnDeck(MthCardBase _Card)
	{
		return m_LDeck.Contains(_Card);
	}

	public bool CardIsOnLeftBoard(MthCardBase _Card)
	{
		return _Card != null && Side(_Card) == m_EqtLine.m_LeftSide;
	}

	public bool CardIsOnRightBoard(MthCardBase _Card)
	{
		return _Card != null && Side(_Card) == m_EqtLine.m_RightSide;
	}

	private static MthCardBase Side(MthCardBase _Card)
	{
		while (_Card.m_Parent != null)
		{
			_Card = _Card.m_Parent;
		}
		return _Card;
	}

	/// <summary>
	/// Counts a move of the level being played.
	/// </summary>
	public static void AddAMove()
	{
		if (m_Instance != null)
		{
			m_Instance.m_NbMove++;
		}
	}
}
