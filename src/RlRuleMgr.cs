using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the rules and hands them the mouse events on cards.
/// A tap goes to the first rule that takes taps (AcceptEvt(Clic)) and can execute on the card.
/// A drag is offered to every rule at its start (CanExecute); the snap rules among them have
/// registered their targets, and a copy of the card follows the pointer (m_CardDrag) while the
/// card stays in place as a phantom. During the drag the snap rules look for their target under
/// the pointer; at the drop the rule holding a target (SnappedRule) executes, else the rules are
/// told the drag ended (a short drag on a 1 is a tap) and the copy flies back to the card.
/// In guided mode (SetNonAutoMode) only the guiding rule is asked, and taps do nothing.
/// </summary>
public class RlRuleMgr
{
	/// <summary>
	/// How many actions want the hand shown (ActionCounter).
	/// </summary>
	public class HandCounter
	{
		public int m_Count;
	}

	public static RlRuleMgr m_Inst = new RlRuleMgr();

	/// <summary>
	/// The copy of the dragged card that follows the pointer (no parent: m_WhereLocal in layout
	/// coordinates), null when none.
	/// </summary>
	public MthCardBase m_CardDrag;

	public Texture2D m_NonAutoHand;

	/// <summary>
	/// Where the hand waits: over the card the last drag started on.
	/// </summary>
	public Vector2 m_PosHandWaiting;

	public HandCounter m_ShowHandCounter = new HandCounter();

	/// <summary>
	/// The rule whose target the dragged card is snapped to.
	/// </summary>
	public RlRuleBase SnappedRule { get; set; }

	/// <summary>
	/// The rule that takes every drag until it ends; null when none.
	/// </summary>
	private RlRuleBase m_NonAutoRule;

	/// <summary>
	/// The rules, in the order they are asked.
	/// </summary>
	private List<RlRuleBase> m_LRule = new List<RlRuleBase>();

	/// <summary>
	/// The rules that can execute on the card of the drag going on.
	/// </summary>
	private List<RlRuleBase> m_LDragRule = new List<RlRuleBase>();

	/// <summary>
	/// The card the drag started on, and the pointer's offset from its top left.
	/// </summary>
	private MthCardBase m_CardTaken;
	private Vector2 m_GrabOffset;

	/// <summary>
	/// A dragged copy dropped on no target, on its way back to its card.
	/// </summary>
	private MthCardBase m_CardBack;

	private Texture2D m_TexTarget;

	/// <summary> Speed of a copy going back, layout units a second. </summary>
	const float BACK_SPEED = 2000f;

	public RlRuleMgr()
	{
		m_LRule.Add(new RlRuleKill0());
		m_LRule.Add(new RlRuleKill1());
		m_LRule.Add(new RlRuleFactorize());
		m_LRule.Add(new RlRuleDistribute());
		m_LRule.Add(new RlRuleDeckToMult());
		m_LRule.Add(new RlRuleDeckToDiv());
		m_NonAutoHand = (Texture2D)Resources.Load("Images/Fx/Hand");
		m_TexTarget = (Texture2D)Resources.Load("Images/Fx/SnapTarget");
	}

	/// <summary>
	/// The level's entry: each frame's mouse event (not None) with the deepest card under the
	/// pointer (at the press for a DragStart; null when none), from MthLevelInst.Update.
	/// </summary>
	public void HandleEvt(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		switch (_Evt.m_Type)
		{
			case MouseUtil.Type.Clic:
				if (m_NonAutoRule != null)
				{
					return;
				}
				foreach (RlRuleBase Rule in m_LRule)
				{
					if (Rule.AcceptEvt(MouseUtil.Type.Clic) && Rule.CanExecute(_Evt, _Card))
					{
						Rule.ExecuteClic(_Evt, _Card);
						return;
					}
				}
				break;
			case MouseUtil.Type.DragStart:
				DragStart(_Evt, _Card);
				break;
			case MouseUtil.Type.DragMove:
				DragMove(_Evt);
				break;
			case MouseUtil.Type.DragEnd:
				DragEnd(_Evt, _Card);
				break;
		}
	}

	private void DragStart(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		m_LDragRule.Clear();
		m_CardDrag = null;
		m_CardTaken = null;
		SnappedRule = null;
		List<RlRuleBase> LRule = m_NonAutoRule != null ? new List<RlRuleBase> { m_NonAutoRule } : m_LRule;
		bool Snap = false;
		foreach (RlRuleBase Rule in LRule)
		{
			if (Rule.CanExecute(_Evt, _Card))
			{
				m_LDragRule.Add(Rule);
				// Only the rules that take drags act now: a 0 dragged is not killed.
				if (Rule.AcceptEvt(MouseUtil.Type.DragStart))
				{
					Rule.ExecuteDragStart(_Evt, _Card);
					Snap |= Rule is RlRuleSnapTargetBase;
				}
			}
		}
		if (_Card == null)
		{
			return;
		}
		m_PosHandWaiting = _Card.GetGlobalPos() + _Card.GetGlobalSize() * 0.5f;
		if (Snap)
		{
			m_CardTaken = _Card;
			m_CardDrag = _Card.Clone();
			m_CardDrag.m_ZoomLocal = _Card.m_ZoomGlobal;
			m_CardDrag.m_ShowCard = true;
			m_CardDrag.m_IsPhantom = false;
			m_GrabOffset = (Vector2)_Evt.m_MouseStartPos - _Card.GetGlobalPos();
			DragMove(_Evt);
		}
	}

	private void DragMove(MouseUtil.Evt _Evt)
	{
		if (m_CardDrag == null)
		{
			return;
		}
		m_CardDrag.m_WhereLocal.x = _Evt.m_Pos.x - m_GrabOffset.x;
		m_CardDrag.m_WhereLocal.y = _Evt.m_Pos.y - m_GrabOffset.y;
		int PriorityFound = 0;
		foreach (RlRuleBase Rule in m_LDragRule)
		{
			if (Rule is RlRuleSnapTargetBase)
			{
				((RlRuleSnapTargetBase)Rule).ExecuteDragMove(_Evt, ref PriorityFound);
			}
		}
	}

	private void DragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		// The snap state follows the pointer up to the drop.
		DragMove(_Evt);
		RlRuleSnapTargetBase Snapped = SnappedRule as RlRuleSnapTargetBase;
		bool Done = false;
		if (Snapped != null && m_LDragRule.Contains(Snapped))
		{
			Done = (Snapped == m_NonAutoRule) ? Snapped.ExecuteNonAutoSnappingDragEnd(_Evt, _Card) : Snapped.ExecuteSnappingDragEnd(_Evt, _Card);
		}
		else
		{
			foreach (RlRuleBase Rule in m_LDragRule)
			{
				Done = (Rule == m_NonAutoRule) ? ((RlRuleSnapTargetBase)Rule).ExecuteNonAutoDragEnd(_Evt, _Card) : Rule.ExecuteDragEnd(_Evt, _Card);
				if (Done)
				{
					break;
				}
			}
		}
		foreach (RlRuleBase Rule in m_LDragRule)
		{
			if (Rule is RlRuleSnapTargetBase)
			{
				((RlRuleSnapTargetBase)Rule).EndDrag();
			}
		}
		if (m_CardTaken != null)
		{
			m_CardTaken.m_IsPhantom = false;
			if (!Done)
			{
				// Dropped on no target: the copy goes back to the card, then hides.
				m_CardBack = m_CardDrag;
				ActionSerie Back = new ActionSerie();
				Back.AddAction(new ActionCardGoTo(m_CardBack, m_CardTaken.GetGlobalPos(), BACK_SPEED));
				Back.AddAction(new ActionCardShow(m_CardBack, false));
				MainScript.m_Instance.m_ActionMgr.AddAction(Back);
			}
		}
		m_CardDrag = null;
		m_CardTaken = null;
		SnappedRule = null;
		m_LDragRule.Clear();
	}

	/// <summary>
	/// Each frame: the deck card of a guided sequence keeps beating.
	/// </summary>
	public void Update()
	{
		if (m_NonAutoRule is RlRuleDeckToMultOrDiv)
		{
			((RlRuleDeckToMultOrDiv)m_NonAutoRule).UpdateDeckCardWantsToGo();
		}
	}

	/// <summary>
	/// Over the line: the targets of the drag or of the guided mode (the held one full, the others
	/// faded), the previews on them, the dragged copy, a copy going back, and the hand while guided
	/// or asked for, with the placements left.
	/// </summary>
	public void OnGUI()
	{
		Color Old = GUI.color;
		List<RlRuleBase> LRule = new List<RlRuleBase>(m_LDragRule);
		if (m_NonAutoRule != null && !LRule.Contains(m_NonAutoRule))
		{
			LRule.Add(m_NonAutoRule);
		}
		foreach (RlRuleBase Rule in LRule)
		{
			RlRuleSnapTargetBase SnapRule = Rule as RlRuleSnapTargetBase;
			if (SnapRule == null)
			{
				continue;
			}
			foreach (RlSnapTarget Target in SnapRule.m_LSnapTarget)
			{
				if (Target.m_IsActive && (m_CardDrag != null || Rule == m_NonAutoRule) && m_TexTarget != null)
				{
					GUI.color = new Color(1, 1, 1, Target == SnapRule.m_RSTFound && SnappedRule == Rule ? 1f : 0.5f);
					GUI.DrawTexture(GUIUtil.AdaptToScreenR(Target.m_Rect), m_TexTarget);
					GUI.color = Old;
				}
				if (Target.m_MirrorCard != null && Target.m_MirrorCard.m_ShowCard && m_CardDrag != null)
				{
					DrawFree(Target.m_MirrorCard);
				}
			}
		}
		if (m_CardBack != null && m_CardBack.m_ShowCard)
		{
			DrawFree(m_CardBack);
		}
		if (m_CardDrag != null)
		{
			DrawFree(m_CardDrag);
		}
		if ((m_NonAutoRule != null || m_ShowHandCounter.m_Count > 0) && m_NonAutoHand != null)
		{
			Rect R = new Rect(m_PosHandWaiting.x, m_PosHandWaiting.y, m_NonAutoHand.width, m_NonAutoHand.height);
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(R), m_NonAutoHand);
			RlRuleSnapTargetBase SnapRule = m_NonAutoRule as RlRuleSnapTargetBase;
			if (SnapRule != null)
			{
				int Left = SnapRule.m_LSnapTarget.FindAll(delegate(RlSnapTarget T) { return T.m_IsActive; }).Count;
				GUI.Label(GUIUtil.AdaptToScreenR(new Rect(R.x + R.width, R.y, 40, 40)), Left.ToString());
			}
		}
	}

	/// <summary>
	/// A card without parent drawn where its m_WhereLocal says, at its own zoom.
	/// </summary>
	private static void DrawFree(MthCardBase _Card)
	{
		_Card.Layout(Vector2.one);
		_Card.DrawCardOnly(new Vector2(0, 0), Vector2.one);
	}

	/// <summary>
	/// _Rule takes every drag until it ends; null aborts the rule in guided mode (its Abort comes
	/// back here with nothing left to abort).
	/// </summary>
	public void SetNonAutoMode(RlRuleBase _Rule)
	{
		RlRuleSnapTargetBase Old = m_NonAutoRule as RlRuleSnapTargetBase;
		m_NonAutoRule = _Rule;
		if (_Rule == null && Old != null)
		{
			Old.Abort();
		}
	}

	public static MthCardPto.CardType GetPreferedCardType()
	{
		return MthCardPto.CardType.Pokemon;
	}
}
