using UnityEngine;

/// <summary>
/// Takes a card's m_ZoomLocal to a zoom, and its m_WhereLocal (x, y) to a position when one is
/// given, evenly over a duration.
/// </summary>
public class ActionCardZoom : ActionCardBase
{
	private bool m_HasPos;

	private Vector2 m_Pos;

	private Vector2 m_Zoom;

	private float m_Duration;

	private Vector2 m_StartPos;

	public ActionCardZoom(MthCardBase _Card, Vector2 _Zoom, float _Duration)
	{
		m_Card = _Card;
		m_Zoom = _Zoom;
		m_Duration = _Duration;
	}

	public ActionCardZoom(MthCardBase _Card, Vector2 _Pos, Vector2 _Zoom, float _Duration)
		: this(_Card, _Zoom, _Duration)
	{
		m_HasPos = true;
		m_Pos = _Pos;
	}

	public override void StartAction()
	{
		base.StartAction();
		if (m_Card != null)
		{
			m_StartPos = new Vector2(m_Card.m_WhereLocal.x, m_Card.m_WhereLocal.y);
		}
	}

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
		float T = Progress(m_Duration);
		m_Card.m_ZoomLocal = new Vector2(Mathf.Lerp(m_StartZoom.x, m_Zoom.x, T), Mathf.Lerp(m_StartZoom.y, m_Zoom.y, T));
		if (m_HasPos)
		{
			m_Card.m_WhereLocal.x = Mathf.Lerp(m_StartPos.x, m_Pos.x, T);
			m_Card.m_WhereLocal.y = Mathf.Lerp(m_StartPos.y, m_Pos.y, T);
		}
		return T < 1f;
	}
}
