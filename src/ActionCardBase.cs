/// <summary>
/// An action on one card.
/// </summary>
public class ActionCardBase : ActionBase
{
	public MthCardBase m_Card;

	public ActionCardBase()
	{
	}

	public void SetCard(MthCardBase _Card)
	{
		m_Card = _Card;
	}
}
