using UnityEngine;

/// <summary>
/// Moves a card to a position at a speed (units a second).
/// </summary>
public class ActionCardGoTo : ActionCardBase
{
	private Vector2 m_Target;

	private float m_Speed;

	public ActionCardGoTo(MthCardBase _Card, Vector2 _Target, float _Speed)
	{
		m_Card = _Card;
		m_Target = _Target;
		m_Speed = _Speed;
	}
}
