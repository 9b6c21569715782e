using UnityEngine;

/// <summary>
/// The animation of a 1 being killed, leaving in a direction: over KILL_LENGTH seconds the card
/// slides KILL_DIST layout units that way while it shrinks to nothing. The card is destroyed
/// after it (ActionCardDestroy), so it is not put back.
/// </summary>
public class ActionAnimKill1 : ActionCardBase
{
	public enum Direction
	{
		Left,
		Right,
		Up
	}

	/// <summary> Seconds the card takes to leave. </summary>
	const float KILL_LENGTH = 0.4f;

	/// <summary> How far it goes, layout units. </summary>
	const float KILL_DIST = 60f;

	private Direction m_Direction;

	private Vector2 m_StartPos;

	private Vector2 m_StartZoom;

	public ActionAnimKill1(MthCardBase _Card, Direction _Direction)
	{
		m_Card = _Card;
		m_Direction = _Direction;
	}

	public override void StartAction()
	{
		base.StartAction();
		m_StartPos = new Vector2(m_Card.m_DecalCardX, m_Card.m_DecalCardY);
		m_StartZoom = m_Card.m_ZoomLocal;
	}

	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		float t = Mathf.Clamp01((Time.time - m_StartTime) / KILL_LENGTH);
		Vector2 Way = new Vector2(0f, -1f);
		if (m_Direction == Direction.Left)
		{
			Way = new Vector2(-1f, 0f);
		}
		else if (m_Direction == Direction.Right)
		{
			Way = new Vector2(1f, 0f);
		}
		m_Card.m_DecalCardX = m_StartPos.x + Way.x * KILL_DIST * t;
		m_Card.m_DecalCardY = m_StartPos.y + Way.y * KILL_DIST * t;
		m_Card.m_ZoomLocal = m_StartZoom * (1f - t);
		return t < 1f;
	}
}
