/// <summary>
/// Shows or hides a card (m_ShowCard), in one step.
/// </summary>
public class ActionCardShow : ActionCardBase
{
	private bool m_Show;

	public ActionCardShow(MthCardBase _Card, bool _Show)
	{
		m_Card = _Card;
		m_Show = _Show;
	}

	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		if (m_Card != null)
		{
			m_Card.m_ShowCard = m_Show;
		}
		return false;
	}
}
