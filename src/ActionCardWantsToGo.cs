using UnityEngine;

/// <summary>
/// Shows that a deck card wants to go somewhere, until EndAction: each DoAction beats the card's
/// zoom up and down around its zoom at the start (BEATS a second, BEAT_ZOOM wider at most);
/// EndAction, or a drag of the card, gives the card its zoom back. StartAction changes nothing, so an action that is
/// never stepped needs no EndAction.
/// </summary>
public class ActionCardWantsToGo : ActionCardBase
{
	/// <summary> Beats a second. </summary>
	const float BEATS = 2f;

	/// <summary> Part added to the zoom at the top of a beat. </summary>
	const float BEAT_ZOOM = 0.1f;

	private Vector2 m_StartZoom;

	private bool m_IsRunning;

	public ActionCardWantsToGo(MthCardBase _Card, RlRuleBase.WantsToGoArg _Arg)
	{
		m_Card = _Card;
	}

	public override void StartAction()
	{
		base.StartAction();
		m_StartZoom = m_Card.m_ZoomLocal;
		m_IsRunning = true;
	}

	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		if (!m_IsRunning)
		{
			return false;
		}
		// While the card is dragged (a phantom) it rests, so a copy made at the drop has its zoom.
		if (m_Card.m_IsPhantom)
		{
			m_Card.m_ZoomLocal = m_StartZoom;
			return true;
		}
		float beat = 0.5f - 0.5f * Mathf.Cos(2f * Mathf.PI * BEATS * (Time.time - m_StartTime));
		m_Card.m_ZoomLocal = m_StartZoom * (1f + BEAT_ZOOM * beat);
		return true;
	}

	public override void EndAction()
	{
		if (m_IsRunning)
		{
			m_Card.m_ZoomLocal = m_StartZoom;
			m_IsRunning = false;
		}
	}
}
