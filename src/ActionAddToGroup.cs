/// <summary>
/// Adds a card to a Mult group, above (positive) or below the bar.
/// </summary>
public class ActionAddToGroup : ActionCardBase
{
	private bool m_Positiv;

	private MthCardGroupMult m_Group;

	public ActionAddToGroup(MthCardBase _Card, bool _Positiv, MthCardGroupMult _Group)
	{
		m_Card = _Card;
		m_Positiv = _Positiv;
		m_Group = _Group;
	}
}
