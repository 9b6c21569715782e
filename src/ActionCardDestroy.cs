using UnityEngine;

/// <summary>
/// Shrinks a card to nothing over a short time, then removes it from the tree and simplifies
/// what holds it (MthCardFunc.DoAllSimplification).
/// </summary>
public class ActionCardDestroy : ActionCardBase
{
	public const float DURATION = 0.15f;

	public ActionCardDestroy(MthCardBase _Card)
	{
		m_Card = _Card;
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
		float T = Progress(DURATION);
		SetZoomKeepCentre(m_Card, m_StartZoom * (1f - T));
		if (T < 1f)
		{
			return true;
		}
		MthCardGroupBase Parent = m_Card.m_Parent;
		if (Parent != null)
		{
			Parent.RemoveChild(m_Card);
			MthCardFunc.DoAllSimplification(Parent);
		}
		m_Card.m_ShowCard = false;
		m_Card = null;
		return false;
	}
}
