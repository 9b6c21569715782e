using UnityEngine;

/// <summary>
/// Holds the rules and hands them the mouse events on cards.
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
	/// The card being dragged, null when none.
	/// </summary>
	public MthCardBase m_CardDrag;

	public Texture2D m_NonAutoHand;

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

	public RlRuleMgr()
	{
	}

	/// <summary>
	/// The level's entry: each frame's mouse event (not None) with the deepest card under the
	/// pointer (at the press for a DragStart; null when none), from MthLevelInst.Update. The
	/// dispatch to the rules is not written yet.
	/// </summary>
	public void HandleEvt(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
	}

	public void SetNonAutoMode(RlRuleBase _Rule)
	{
		m_NonAutoRule = _Rule;
	}

	public static MthCardPto.CardType GetPreferedCardType()
	{
		return MthCardPto.CardType.Pokemon;
	}
}
