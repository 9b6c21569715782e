using UnityEngine;

/// <summary>
/// A card holding a name.
/// </summary>
public class MthCardEltStr : MthCardBase
{
	public string m_Value;
	public MthCardPto.CardType m_CardType;

	public MthCardEltStr(string _Value, MthCardPto.CardType _CardType)
	{
		m_Value = _Value;
		m_CardType = _CardType;
	}
}
