using UnityEngine;

/// <summary>
/// A card holding a name (a letter, or the rules' placeholders "InterMult" and "Gauffre"); its
/// picture is Cards/&lt;CardType&gt;/&lt;name&gt;.
/// </summary>
public class MthCardEltStr : MthCardBase
{
	public string m_Value;
	public MthCardPto.CardType m_CardType;

	public MthCardEltStr(string _Value, MthCardPto.CardType _CardType)
	{
		m_Value = _Value;
		m_CardType = _CardType;
		m_ZoomLocal = PrefMgr.GetCardZoomVector();
		m_Tex = MthCardBk.GetCardTex(_CardType, _Value);
	}

	public override MthCardBase Clone()
	{
		MthCardEltStr Card = new MthCardEltStr(m_Value, m_CardType);
		Card.CopyGraphicInfo(this);
		return Card;
	}

	public override string GetText()
	{
		return m_Value;
	}
}
