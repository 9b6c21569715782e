using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the rules that drop a dragged card on a target: targets are registered when the drag
/// starts, followed during it, and the one under the drop executes.
/// </summary>
public class RlRuleSnapTargetBase : RlRuleBase
{
	public List<RlSnapTarget> m_LSnapTarget = new List<RlSnapTarget>();

	public RlSnapTarget m_RSTFound;

	public MthCardBase m_CardStart;

	public bool m_IsNonAutoFinished = true;

	public bool m_IsAutomatic;

	public bool m_GauffreFromLeft = true;

	public RlRuleSnapTargetBase()
	{
	}

	/// <summary>
	/// A snap rule takes drags, not taps.
	/// </summary>
	public override bool AcceptEvt(MouseUtil.Type _Type)
	{
		return _Type == MouseUtil.Type.DragStart || _Type == MouseUtil.Type.DragMove || _Type == MouseUtil.Type.DragEnd;
	}

	/// <summary>
	/// The dragged card is the one the rule works on; it stays in place as a phantom.
	/// </summary>
	public override void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		m_CardStart = _Card;
		m_CardStart.m_IsPhantom = true;
	}

	/// <summary>
	/// Forgets the targets of an earlier drag.
	/// </summary>
	public void StartSnapTarget()
	{
		m_LSnapTarget.Clear();
		m_RSTFound = null;
	}

	public void RegisterSnapTarget(RlSnapTarget _Target)
	{
		m_LSnapTarget.Add(_Target);
	}

	/// <summary>
	/// The first target (only an active one when _OnlyActive) whose rect holds the point, or whose
	/// placeholder card does; null when none.
	/// </summary>
	public RlSnapTarget FindSnapTargetAtPos(Vector2 _Pos, bool _OnlyActive)
	{
		foreach (RlSnapTarget Target in m_LSnapTarget)
		{
			if ((Target.m_IsActive || !_OnlyActive) &&
				(Target.m_Rect.Contains(_Pos) || (Target.m_IsGauffre && Target.m_SnapToSee.m_WhereGlobal.Contains(_Pos))))
			{
				return Target;
			}
		}
		return null;
	}

	public bool IsOneActivTarget()
	{
		return m_LSnapTarget.Exists(delegate(RlSnapTarget T) { return T.m_IsActive; });
	}

	/// <summary>
	/// A card wide rect left of the card as last drawn, as high as it; _Overlap 1 also covers the
	/// card itself.
	/// </summary>
	public static Rect LeftOf(MthCardBase _Card, int _Overlap)
	{
		Rect R = _Card.m_WhereGlobal;
		float W = CardWidth();
		return new Rect(R.x - W, R.y, W + _Overlap * R.width, R.height);
	}

	/// <summary>
	/// As LeftOf, on the right of the card.
	/// </summary>
	public static Rect RightOf(MthCardBase _Card, int _Overlap)
	{
		Rect R = _Card.m_WhereGlobal;
		float W = CardWidth();
		return new Rect(R.x + R.width - _Overlap * R.width, R.y, W + _Overlap * R.width, R.height);
	}

	/// <summary>
	/// A card high rect under the card, as wide as it.
	/// </summary>
	public static Rect Under(MthCardBase _Card)
	{
		Rect R = _Card.m_WhereGlobal;
		return new Rect(R.x, R.y + R.height, R.width, CardWidth());
	}

	/// <summary>
	/// The card itself, as last drawn.
	/// </summary>
	public static Rect On(MthCardBase _Card)
	{
		return _Card.m_WhereGlobal;
	}

	static float CardWidth()
	{
		return MthCardBase.SIZE * PrefMgr.m_CardZoomFactor;
	}

	/// <summary>
	/// Each move of the drag: a target under the pointer is held (m_RSTFound, SnappedRule) unless
	/// a rule before took the pointer (_PriorityFound raised); while one is held the snapping
	/// hook runs.
	/// </summary>
	public virtual void ExecuteDragMove(MouseUtil.Evt _Evt, ref int _PriorityFound)
	{
		RlSnapTarget Target = _PriorityFound > PRIORITY_SNAP ? null : FindSnapTargetAtPos((Vector2)_Evt.m_Pos, true);
		if (Target != null)
		{
			if (m_RSTFound != null && m_RSTFound != Target)
			{
				m_RSTFound.m_SnapToSee.m_IsSnapSelected = false;
			}
			m_RSTFound = Target;
			m_RSTFound.m_SnapToSee.m_IsSnapSelected = true;
			RlRuleMgr.m_Inst.SnappedRule = this;
			_PriorityFound = PRIORITY_SNAP + 1;
		}
		if (m_RSTFound != null)
		{
			ExecuteSnappingDragMove(_Evt);
		}
	}

	/// <summary> Above it, a target was found by a rule before. </summary>
	const int PRIORITY_SNAP = 5;

	/// <summary>
	/// While a target is held: when the pointer has left it, it is let go.
	/// </summary>
	public virtual void ExecuteSnappingDragMove(MouseUtil.Evt _Evt)
	{
		if (FindSnapTargetAtPos((Vector2)_Evt.m_Pos, true) != m_RSTFound)
		{
			m_RSTFound.m_SnapToSee.m_IsSnapSelected = false;
			if (RlRuleMgr.m_Inst.SnappedRule == this)
			{
				RlRuleMgr.m_Inst.SnappedRule = null;
			}
			m_RSTFound = null;
		}
	}

	/// <summary>
	/// The drag is over (RlRuleMgr): no target stays selected, no preview shown.
	/// </summary>
	public void EndDrag()
	{
		foreach (RlSnapTarget Target in m_LSnapTarget)
		{
			Target.m_SnapToSee.m_IsSnapSelected = false;
			if (Target.m_MirrorCard != null)
			{
				Target.m_MirrorCard.m_ShowCard = false;
			}
		}
	}

	public virtual bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		return false;
	}

	public virtual bool ExecuteNonAutoDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		return false;
	}

	public virtual bool ExecuteNonAutoSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		return false;
	}

	public virtual void ShowSolution()
	{
	}

	/// <summary>
	/// Leaves the guided mode: no target left, and the rule manager no longer hands this rule
	/// every drag.
	/// </summary>
	public virtual void Abort()
	{
		StartSnapTarget();
		RlRuleMgr.m_Inst.SetNonAutoMode(null);
	}
}
