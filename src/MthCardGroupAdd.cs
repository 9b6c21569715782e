using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sum: a side of the equation (no parent; its terms keep their own positions) or a bracket
/// (its terms in a row between "(" and ")", with their signs between them).
/// </summary>
public class MthCardGroupAdd : MthCardGroupBase
{
	/// <summary>
	/// Width of a bracket and of a sign, in the group's units.
	/// </summary>
	public const float BRACKET = 16f;
	public const float SIGN = 24f;

	public MthCardGroupAdd()
	{
	}

	public override MthCardGroupBase NewEmpty()
	{
		return new MthCardGroupAdd();
	}

	/// <summary>
	/// A bracket: ( t1 + t2 - t3 ), the terms centred on one line.
	/// </summary>
	protected override void LayoutChildren()
	{
		float X = BRACKET;
		float H = 0;
		for (int i = 0; i < m_LEqtGroupElt.Count; i++)
		{
			if (i > 0 || !m_LEqtGroupElt[i].m_Positiv)
			{
				X += SIGN;
			}
			Vector2 Size = SizeInParent(m_LEqtGroupElt[i].m_Value);
			m_LEqtGroupElt[i].m_Value.m_WhereLocal.x = X;
			X += Size.x;
			H = Mathf.Max(H, Size.y);
		}
		foreach (EqtGroupElt E in m_LEqtGroupElt)
		{
			E.m_Value.m_WhereLocal.y = (H - SizeInParent(E.m_Value).y) / 2;
		}
		m_WhereLocal.width = X + BRACKET;
		m_WhereLocal.height = H;
	}

	/// <summary>
	/// The brackets and the signs of a bracket; on a side, "+" or "-" left of each term but a
	/// leading positive one.
	/// </summary>
	protected override void DrawSigns(bool _Before)
	{
		if (_Before)
		{
			return;
		}
		Rect G = m_WhereGlobal;
		for (int i = 0; i < m_LEqtGroupElt.Count; i++)
		{
			EqtGroupElt E = m_LEqtGroupElt[i];
			if ((i > 0 || !E.m_Positiv) && E.m_Value.m_ShowCard)
			{
				Rect R = E.m_Value.m_WhereGlobal;
				float W = SIGN * m_ZoomGlobal.x;
				DrawLabel(new Rect(R.x - W, R.y, W, R.height), E.m_Positiv ? "+" : "-");
			}
		}
		if (!IsSide())
		{
			DrawLabel(new Rect(G.x, G.y, BRACKET * m_ZoomGlobal.x, G.height), "(");
			DrawLabel(new Rect(G.x + G.width - BRACKET * m_ZoomGlobal.x, G.y, BRACKET * m_ZoomGlobal.x, G.height), ")");
		}
	}

	/// <summary>
	/// "a + b - c"; in brackets inside another group.
	/// </summary>
	public override string GetText()
	{
		System.Text.StringBuilder S = new System.Text.StringBuilder();
		for (int i = 0; i < m_LEqtGroupElt.Count; i++)
		{
			EqtGroupElt E = m_LEqtGroupElt[i];
			S.Append(i == 0 ? (E.m_Positiv ? "" : "-") : (E.m_Positiv ? " + " : " - "));
			S.Append(E.m_Value.GetText());
		}
		return IsSide() ? S.ToString() : "(" + S + ")";
	}

	public override string GetKey()
	{
		List<string> L = ChildTexts(true, true);
		foreach (string Neg in ChildTexts(false, true))
		{
			L.Add("-" + Neg);
		}
		return "(" + string.Join(" + ", L.ToArray()) + ")";
	}
}
