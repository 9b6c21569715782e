/// <summary>
/// Shows or hides a card.
/// </summary>
public class ActionCardShow : ActionCardBase
{
	private bool m_Show;

	public ActionCardShow(MthCardBase _Card, bool _Show)
	{
		m_Card = _Card;
		m_Show = _Show;
	}
}
