/// <summary>
/// Removes a card from the tree and simplifies it.
/// </summary>
public class ActionCardDestroy : ActionCardBase
{
	public ActionCardDestroy(MthCardBase _Card)
	{
		m_Card = _Card;
	}
}
