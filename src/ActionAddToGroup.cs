using UnityEngine;

/// <summary>
/// Adds a card to a Mult group, above (positive) or below the bar, and grows it there from
/// nothing to its zoom over a short time.
/// </summary>
public class ActionAddToGroup : ActionCardBase
{
	public const float DURATION = 0.2f;

	private bool m_Positiv;

	private MthCardGroupMult m_Group;

	public ActionAddToGroup(MthCardBase _Card, bool _Positiv, MthCardGroupMult _Group)
	{
		m_Card = _Card;
		m_Positiv = _Positiv;
		m_Group = _Group;
	}

	public override void StartAction()
	{
		base.StartAction();
		m_Card.m_ZoomLocal = new Vector2(0, 0);
		m_Group.Add(m_Card, m_Positiv, false);
	}

	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		float T = Progress(DURATION);
		m_Card.m_ZoomLocal = m_StartZoom * T;
		return T < 1f;
	}
}
