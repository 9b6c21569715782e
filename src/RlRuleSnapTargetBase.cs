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

	public void StartSnapTarget()
	{
	}

	public void RegisterSnapTarget(RlSnapTarget _Target)
	{
	}

	public RlSnapTarget FindSnapTargetAtPos(Vector2 _Pos, bool _Flag)
	{
		return null;
	}

	public bool IsOneActivTarget()
	{
		return false;
	}

	public static Rect LeftOf(MthCardBase _Card, int _Side)
	{
		return default(Rect);
	}

	public static Rect RightOf(MthCardBase _Card, int _Side)
	{
		return default(Rect);
	}

	public static Rect Under(MthCardBase _Card)
	{
		return default(Rect);
	}

	public static Rect On(MthCardBase _Card)
	{
		return default(Rect);
	}

	public virtual void ExecuteDragMove(MouseUtil.Evt _Evt, ref int _PriorityFound)
	{
	}

	public virtual void ExecuteSnappingDragMove(MouseUtil.Evt _Evt)
	{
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

	public virtual void Abort()
	{
	}
}
