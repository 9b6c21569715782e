using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A card holding other cards, each with a sign (sum) or a side of the bar (product).
/// </summary>
public class MthCardGroupBase : MthCardBase
{
	/// <summary>
	/// One term of the group.
	/// </summary>
	public class EqtGroupElt
	{
		public bool m_Positiv;
		public MthCardBase m_Value;

		public EqtGroupElt(bool _Positiv, MthCardBase _Value)
		{
			m_Positiv = _Positiv;
			m_Value = _Value;
		}
	}

	public List<EqtGroupElt> m_LEqtGroupElt = new List<EqtGroupElt>();

	public void Add(MthCardBase _Card)
	{
	}

	public void Add(MthCardBase _Card, bool _Positiv, bool _AtStart)
	{
	}

	public int Count()
	{
		return m_LEqtGroupElt.Count;
	}

	public MthCardBase Get(int _Idx)
	{
		return m_LEqtGroupElt[_Idx].m_Value;
	}

	public void ReplaceChild(MthCardBase _Old, MthCardBase _New)
	{
	}

	public void RemoveChild(MthCardBase _Card)
	{
	}

	public bool CardIsPositiv(MthCardBase _Card)
	{
		return false;
	}

	public int CountPositiv()
	{
		return 0;
	}

	public int CountNegativ()
	{
		return 0;
	}
}
