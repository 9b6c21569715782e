/// <summary>
/// The DIV profile of RlRuleDeckToMultOrDiv: the deck card goes under the terms (below the bar of
/// a product).
/// </summary>
public class RlRuleDeckToDiv : RlRuleDeckToMultOrDiv
{
	public RlRuleDeckToDiv()
	{
		m_Name = "DeckToDiv";
		m_IsPositiv = false;
		m_KSide = 1;
	}
}
