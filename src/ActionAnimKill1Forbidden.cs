/// <summary>
/// Warns that a 1 may not be killed here.
/// </summary>
public class ActionAnimKill1Forbidden : ActionCardBase
{
	public ActionAnimKill1Forbidden(MthCardBase _Card)
	{
		m_Card = _Card;
	}
}
