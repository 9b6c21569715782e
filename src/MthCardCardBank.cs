/// <summary>
/// Deck card pictures, loaded once and kept: the numbers, names and placeholders a level of the
/// preferred card type can show.
/// </summary>
public static class MthCardCardBank
{
	public static readonly string[] m_AValue = { "0", "1", "2", "3", "4", "5", "a", "b", "c", MthCardCapsule.NAME, "Gauffre", "InterMult" };

	public static void Start()
	{
		foreach (string Value in m_AValue)
		{
			MthCardBk.GetCardTex(RlRuleMgr.GetPreferedCardType(), Value);
		}
	}
}
