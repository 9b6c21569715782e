using UnityEngine;

/// <summary>
/// Moves a card's m_WhereLocal (x, y) in a straight line to a position at a speed (units a
/// second); finished once there.
/// </summary>
public class ActionCardGoTo : ActionCardBase
{
	private Vector2 m_Target;

	private float m_Speed;

	private float m_LastTime;

	public ActionCardGoTo(MthCardBase _Card, Vector2 _Target, float _Speed)
	{
		m_Card = _Card;
		m_Target = _Target;
		m_Speed = _Speed;
	}

	public override void StartAction()
	{
		base.StartAction();
		m_LastTime = m_StartTime;
	}

	/// <summary>
	/// Moves by speed x the time since the last call (nothing when called twice in a frame).
	/// </summary>
	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		if (m_Card == null)
		{
			return false;
		}
		float Step = m_Speed * (Time.time - m_LastTime);
		m_LastTime = Time.time;
		Vector2 D = m_Target - new Vector2(m_Card.m_WhereLocal.x, m_Card.m_WhereLocal.y);
		float Dist = (float)System.Math.Sqrt(D.x * D.x + D.y * D.y);
		if (Dist <= Step)
		{
			m_Card.m_WhereLocal.x = m_Target.x;
			m_Card.m_WhereLocal.y = m_Target.y;
			return false;
		}
		m_Card.m_WhereLocal.x += D.x * Step / Dist;
		m_Card.m_WhereLocal.y += D.y * Step / Dist;
		return true;
	}
}
