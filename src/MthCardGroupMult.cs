using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A product: positive terms above the bar (numerator row), negative ones below (denominator
/// row). The rows are centred on the wider one; the bar is drawn between them when there is a
/// denominator.
/// </summary>
public class MthCardGroupMult : MthCardGroupBase
{
	/// <summary>
	/// Space between two cards of a row, and height of the band holding the bar, in the group's
	/// units.
	/// </summary>
	public const float GAP = 4f;
	public const float BAR = 10f;

	// Numerator and denominator rows, in the group's units.
	public Rect m_RNum;
	public Rect m_RDen;
	// Gaps before, between and after the cards of a row, [0] above the bar, [1] below, in layout
	// coordinates (ComputeLRectInter); m_LRInterIdx holds where a card dropped in each gap goes in
	// m_LEqtGroupElt.
	public List<Rect>[] m_LRInter = new List<Rect>[] { new List<Rect>(), new List<Rect>() };
	public List<int>[] m_LRInterIdx = new List<int>[] { new List<int>(), new List<int>() };

	private static Texture2D m_TexBar;

	public MthCardGroupMult()
	{
	}

	public override MthCardGroupBase NewEmpty()
	{
		return new MthCardGroupMult();
	}

	protected override void LayoutChildren()
	{
		m_RNum = LayoutRow(true, 0);
		float H = m_RNum.height;
		if (CountNegativ() > 0)
		{
			m_RDen = LayoutRow(false, m_RNum.height + BAR);
			H = m_RDen.y + m_RDen.height;
		}
		else
		{
			m_RDen = new Rect(0, H, 0, 0);
		}
		float W = Mathf.Max(m_RNum.width, m_RDen.width);
		// Centres both rows on the wider one.
		foreach (EqtGroupElt E in m_LEqtGroupElt)
		{
			E.m_Value.m_WhereLocal.x += (W - (E.m_Positiv ? m_RNum.width : m_RDen.width)) / 2;
		}
		m_RNum.x = (W - m_RNum.width) / 2;
		m_RDen.x = (W - m_RDen.width) / 2;
		m_WhereLocal.width = W;
		m_WhereLocal.height = H;
	}

	/// <summary>
	/// Places the cards of one row from x = 0 at height _Y, centred vertically in the row.
	/// </summary>
	private Rect LayoutRow(bool _Positiv, float _Y)
	{
		float X = 0;
		float H = 0;
		foreach (EqtGroupElt E in m_LEqtGroupElt)
		{
			if (E.m_Positiv == _Positiv)
			{
				Vector2 Size = SizeInParent(E.m_Value);
				X += (X > 0 ? GAP : 0);
				E.m_Value.m_WhereLocal.x = X;
				X += Size.x;
				H = Mathf.Max(H, Size.y);
			}
		}
		foreach (EqtGroupElt E in m_LEqtGroupElt)
		{
			if (E.m_Positiv == _Positiv)
			{
				E.m_Value.m_WhereLocal.y = _Y + (H - SizeInParent(E.m_Value).y) / 2;
			}
		}
		return new Rect(0, _Y, X, H);
	}

	/// <summary>
	/// The bar, under the numerator row, across the group.
	/// </summary>
	protected override void DrawSigns(bool _Before)
	{
		if (_Before || CountNegativ() == 0)
		{
			return;
		}
		if (m_TexBar == null)
		{
			m_TexBar = (Texture2D)Resources.Load("Cards/Bar");
		}
		Rect G = m_WhereGlobal;
		float Y = G.y + (m_RNum.height + BAR / 2) * m_ZoomGlobal.y;
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(new Rect(G.x, Y - 2, G.width, 4)), m_TexBar);
	}

	/// <summary>
	/// The gaps of both rows (each card's width, centred where a card would go), in layout
	/// coordinates as last drawn.
	/// </summary>
	public void ComputeLRectInter()
	{
		for (int Side = 0; Side < 2; Side++)
		{
			m_LRInter[Side].Clear();
			m_LRInterIdx[Side].Clear();
			Rect Row = Side == 0 ? m_RNum : m_RDen;
			float RowY = m_WhereGlobal.y + Row.y * m_ZoomGlobal.y;
			float RowH = Mathf.Max(Row.height, SIZE) * m_ZoomGlobal.y;
			float W = SIZE * PrefMgr.m_CardZoomFactor * m_ZoomGlobal.x;
			List<int> LIdx = new List<int>();
			for (int i = 0; i < m_LEqtGroupElt.Count; i++)
			{
				if (m_LEqtGroupElt[i].m_Positiv == (Side == 0))
				{
					LIdx.Add(i);
				}
			}
			if (LIdx.Count == 0)
			{
				m_LRInter[Side].Add(new Rect(m_WhereGlobal.x + m_WhereGlobal.width / 2 - W / 2, RowY, W, RowH));
				m_LRInterIdx[Side].Add(m_LEqtGroupElt.Count);
				continue;
			}
			for (int j = 0; j <= LIdx.Count; j++)
			{
				Rect Prev = j > 0 ? m_LEqtGroupElt[LIdx[j - 1]].m_Value.m_WhereGlobal : new Rect();
				Rect Next = j < LIdx.Count ? m_LEqtGroupElt[LIdx[j]].m_Value.m_WhereGlobal : new Rect();
				float X = j == 0 ? Next.x : (j == LIdx.Count ? Prev.x + Prev.width : (Prev.x + Prev.width + Next.x) / 2);
				m_LRInter[Side].Add(new Rect(X - W / 2, RowY, W, RowH));
				m_LRInterIdx[Side].Add(j < LIdx.Count ? LIdx[j] : LIdx[j - 1] + 1);
			}
		}
	}

	/// <summary>
	/// Where in m_LEqtGroupElt a card goes when dropped in the gap of the given row under the
	/// centre of the rect, negative when none.
	/// </summary>
	public int FindRectInter(int _Side, Rect _R)
	{
		int j = FindGap(_Side, _R);
		return j < 0 ? -1 : m_LRInterIdx[_Side][j];
	}

	/// <summary>
	/// Whether the gap under the centre of the rect is the first or the last of its row.
	/// </summary>
	public bool InterIsOnBorder(int _Side, Rect _R)
	{
		int j = FindGap(_Side, _R);
		return j == 0 || (j > 0 && j == m_LRInter[_Side].Count - 1);
	}

	private int FindGap(int _Side, Rect _R)
	{
		for (int j = 0; j < m_LRInter[_Side].Count; j++)
		{
			if (m_LRInter[_Side][j].Contains(_R.center))
			{
				return j;
			}
		}
		return -1;
	}

	/// <summary>
	/// "2*a/b/c": the numerator's cards joined by "*", each denominator card after a "/".
	/// </summary>
	public override string GetText()
	{
		return Text(false);
	}

	public override string GetKey()
	{
		return Text(true);
	}

	private string Text(bool _Sorted)
	{
		string S = string.Join("*", ChildTexts(true, _Sorted).ToArray());
		foreach (string Den in ChildTexts(false, _Sorted))
		{
			S += "/" + Den;
		}
		return S;
	}
}
