using UnityEngine;

/// <summary>
/// Zooms a card, and moves it when a position is given, over a duration.
/// </summary>
public class ActionCardZoom : ActionCardBase
{
	private bool m_HasPos;

	private Vector2 m_Pos;

	private Vector2 m_Zoom;

	private float m_Duration;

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
}
