using UnityEngine;

/// <summary>
/// Adds a card to the left or right side of the board at a position.
/// </summary>
public class ActionCardAddToBoard : ActionCardBase
{
	private Vector2 m_Pos;

	private bool m_IsLeft;

	/// <summary>
	/// The fourth argument (false in RlRuleKill0).
	/// </summary>
	private bool m_Flag;

	public ActionCardAddToBoard(MthCardBase _Card, Vector2 _Pos, bool _IsLeft, bool _Flag)
	{
		m_Card = _Card;
		m_Pos = _Pos;
		m_IsLeft = _IsLeft;
		m_Flag = _Flag;
	}
}
