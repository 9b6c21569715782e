using UnityEngine;

/// <summary>
/// Adds a card as a positive term of the left or right side, at a position (layout
/// coordinates), in one step.
/// </summary>
public class ActionCardAddToBoard : ActionCardBase
{
	private Vector2 m_Pos;

	private bool m_IsLeft;

	/// <summary>
	/// The card goes first on its side, else last (RlRuleKill0).
	/// </summary>
	private bool m_AtStart;

	public ActionCardAddToBoard(MthCardBase _Card, Vector2 _Pos, bool _IsLeft, bool _AtStart)
	{
		m_Card = _Card;
		m_Pos = _Pos;
		m_IsLeft = _IsLeft;
		m_AtStart = _AtStart;
	}

	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		MthCardLine Line = MthLevelInst.m_Instance.GetEqtLine();
		MthCardGroupBase Side = m_IsLeft ? Line.m_LeftSide : Line.m_RightSide;
		m_Card.m_WhereLocal.x = m_Pos.x;
		m_Card.m_WhereLocal.y = m_Pos.y;
		Side.Add(m_Card, true, m_AtStart);
		return false;
	}
}
