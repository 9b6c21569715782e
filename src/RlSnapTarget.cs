using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A place where a snap rule accepts the dragged card: a rect, the rule, the card it is tied to.
/// </summary>
public class RlSnapTarget
{
	public enum Orientation
	{
		Complete,
		Reducable,
		Reducable_Switched,
		Reducable_Under
	}

	public Rect m_Rect;

	public RlRuleBase m_Rule;

	public MthCardBase m_AssociatedCard;

	public Orientation m_Orientation;

	/// <summary>
	/// The card shown as snapped; the associated card until told otherwise.
	/// </summary>
	public MthCardBase m_SnapToSee;

	/// <summary>
	/// A clone of the dragged card that previews the drop here.
	/// </summary>
	public MthCardBase m_MirrorCard;

	public Rect m_FinalTarget;

	public bool m_IsGauffre;

	public bool m_IsActive = true;

	public RlSnapTarget(Rect _Rect, RlRuleBase _Rule, MthCardBase _Card, Orientation _Orientation)
	{
		m_Rect = _Rect;
		m_Rule = _Rule;
		m_AssociatedCard = _Card;
		m_Orientation = _Orientation;
		m_SnapToSee = _Card;
		m_FinalTarget = _Rect;
	}

	public void SetFinalTarget(Rect _Rect)
	{
		m_FinalTarget = _Rect;
	}

	/// <summary>
	/// _Dst becomes a list of the same targets as _Src.
	/// </summary>
	public static void CopyList(ref List<RlSnapTarget> _Dst, List<RlSnapTarget> _Src)
	{
		_Dst = new List<RlSnapTarget>(_Src);
	}
}
