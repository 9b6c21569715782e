using UnityEngine;

/// <summary>
/// A card holding a whole number.
/// </summary>
public class MthCardEltNum : MthCardBase
{
	public int m_Value;
	public MthCardPto.CardType m_CardType;

	public MthCardEltNum(int _Value, MthCardPto.CardType _CardType)
	{
		m_Value = _Value;
		m_CardType = _CardType;
	}
}
