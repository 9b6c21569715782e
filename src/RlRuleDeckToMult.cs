/// <summary>
/// The MULT profile of RlRuleDeckToMultOrDiv: the deck card goes beside the terms (above the bar
/// of a product).
/// </summary>
public class RlRuleDeckToMult : RlRuleDeckToMultOrDiv
{
	public RlRuleDeckToMult()
	{
		m_Name = "DeckToMult";
		m_IsPositiv = true;
		m_KSide = 0;
	}
}
