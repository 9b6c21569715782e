/// <summary>
/// Shows that a deck card wants to go somewhere, until EndAction.
/// </summary>
public class ActionCardWantsToGo : ActionCardBase
{
	private RlRuleBase.WantsToGoArg m_Arg;

	public ActionCardWantsToGo(MthCardBase _Card, RlRuleBase.WantsToGoArg _Arg)
	{
		m_Card = _Card;
		m_Arg = _Arg;
	}
}
