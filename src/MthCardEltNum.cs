/*
 * Wraps a whole number as a card: the picture comes from the number's text, and Clone builds a new
 * card from value and type, then copies the drawn state.
 */
using UnityEngine;

/// <summary>
/// A card holding a whole number; its picture is Cards/&lt;CardType&gt;/&lt;value&gt;.
/// </summary>
public class MthCardEltNum : MthCardBase
{
	public int m_Value;
	public MthCardPto.CardType m_CardType;

	public MthCardEltNum(int _Value, MthCardPto.CardType _CardType)
	{
		m_Value = _Value;
		m_CardType = _CardType;
		m_ZoomLocal = PrefMgr.GetCardZoomVector();
		m_Tex = MthCardBk.GetCardTex(_CardType, _Value.ToString());
	}

	public override MthCardBase Clone()
	{
		MthCardEltNum Card = new MthCardEltNum(m_Value, m_CardType);
		Card.CopyGraphicInfo(this);
		return Card;
	}

	public override string GetText()
	{
		// The same text as the picture name, so the shown text and the texture always match.
		return m_Value.ToString();
	}
}
