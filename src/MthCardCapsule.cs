using UnityEngine;

/// <summary>
/// The box card, the unknown to isolate: "x" in the level data, picture Cards/&lt;CardType&gt;/x.
/// </summary>
public class MthCardCapsule : MthCardBase
{
	public const string NAME = "x";

	public MthCardPto.CardType m_CardType;

	public MthCardCapsule(MthCardPto.CardType _CardType)
	{
		m_CardType = _CardType;
		m_ZoomLocal = PrefMgr.GetCardZoomVector();
		m_Tex = MthCardBk.GetCardTex(_CardType, NAME);
	}

	public override MthCardBase Clone()
	{
		MthCardCapsule Card = new MthCardCapsule(m_CardType);
		Card.CopyGraphicInfo(this);
		return Card;
	}

	public override string GetText()
	{
		return NAME;
	}
}
