/// <summary>
/// The DIV profile of RlRuleDeckToMultOrDiv: the deck card goes under the terms.
/// </summary>
public class RlRuleDeckToDiv : RlRuleDeckToMultOrDiv
{
	public RlRuleDeckToDiv()
	{
		m_Name = "DeckToDiv";
		m_IsPositiv = false;
	}
}
