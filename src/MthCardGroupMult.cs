using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A product: positive terms above the bar, negative ones below.
/// </summary>
public class MthCardGroupMult : MthCardGroupBase
{
	// Numerator and denominator rows.
	public Rect m_RNum;
	public Rect m_RDen;
	// Gaps between cards, [0] above the bar, [1] below.
	public List<Rect>[] m_LRInter = new List<Rect>[] { new List<Rect>(), new List<Rect>() };

	public MthCardGroupMult()
	{
	}

	public void ComputeLRectInter()
	{
	}

	/// <summary>
	/// Index of the gap of the given row that the rect covers, negative when none.
	/// </summary>
	public int FindRectInter(int _Side, Rect _R)
	{
		return -1;
	}

	public bool InterIsOnBorder(int _Side, Rect _R)
	{
		return false;
	}
}
