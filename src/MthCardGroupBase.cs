using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A card holding other cards, each with a sign (sum) or a side of the bar (product).
/// A group lays out its children (Layout), except a side of the line, whose terms keep their own
/// positions; it draws them from its own global position and zoom.
/// </summary>
public class MthCardGroupBase : MthCardBase
{
	/// <summary>
	/// One term of the group: in a sum its sign, in a product true above the bar.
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

	public MthCardGroupBase()
	{
		m_WhereLocal = new Rect(0, 0, 0, 0);
	}

	/// <summary>
	/// A side of the line: a group without parent, whose terms keep their own positions.
	/// </summary>
	public bool IsSide()
	{
		return m_Parent == null;
	}

	public override bool IsAGroup()
	{
		return true;
	}

	public void Add(MthCardBase _Card)
	{
		Add(_Card, true, false);
	}

	/// <summary>
	/// Adds a card, positive or not, at the end or at the start.
	/// </summary>
	public void Add(MthCardBase _Card, bool _Positiv, bool _AtStart)
	{
		EqtGroupElt Elt = new EqtGroupElt(_Positiv, _Card);
		if (_AtStart)
		{
			m_LEqtGroupElt.Insert(0, Elt);
		}
		else
		{
			m_LEqtGroupElt.Add(Elt);
		}
		_Card.m_Parent = this;
	}

	public int Count()
	{
		return m_LEqtGroupElt.Count;
	}

	public MthCardBase Get(int _Idx)
	{
		return m_LEqtGroupElt[_Idx].m_Value;
	}

	public int IndexOf(MthCardBase _Card)
	{
		return m_LEqtGroupElt.FindIndex(delegate(EqtGroupElt E) { return E.m_Value == _Card; });
	}

	/// <summary>
	/// Puts _New in _Old's place, with its sign; a term of a side keeps the old one's position.
	/// </summary>
	public void ReplaceChild(MthCardBase _Old, MthCardBase _New)
	{
		int Idx = IndexOf(_Old);
		if (Idx < 0)
		{
			return;
		}
		if (IsSide())
		{
			_New.m_WhereLocal.x = _Old.m_WhereLocal.x;
			_New.m_WhereLocal.y = _Old.m_WhereLocal.y;
		}
		m_LEqtGroupElt[Idx].m_Value = _New;
		_New.m_Parent = this;
		_Old.m_Parent = null;
	}

	public void RemoveChild(MthCardBase _Card)
	{
		int Idx = IndexOf(_Card);
		if (Idx >= 0)
		{
			m_LEqtGroupElt.RemoveAt(Idx);
			_Card.m_Parent = null;
		}
	}

	public bool CardIsPositiv(MthCardBase _Card)
	{
		int Idx = IndexOf(_Card);
		return Idx >= 0 && m_LEqtGroupElt[Idx].m_Positiv;
	}

	public int CountPositiv()
	{
		return m_LEqtGroupElt.FindAll(delegate(EqtGroupElt E) { return E.m_Positiv; }).Count;
	}

	public int CountNegativ()
	{
		return m_LEqtGroupElt.Count - CountPositiv();
	}

	/// <summary>
	/// Sets the children's parent and zoom, then places them (LayoutChildren) and takes the size
	/// they need. Rules may put a card straight into m_LEqtGroupElt: its parent is set here.
	/// </summary>
	public override void Layout(Vector2 _ParentZoom)
	{
		base.Layout(_ParentZoom);
		foreach (EqtGroupElt E in m_LEqtGroupElt)
		{
			E.m_Value.m_Parent = this;
			E.m_Value.Layout(m_ZoomGlobal);
		}
		if (!IsSide())
		{
			LayoutChildren();
			m_WhereGlobal.width = m_WhereLocal.width * m_ZoomGlobal.x;
			m_WhereGlobal.height = m_WhereLocal.height * m_ZoomGlobal.y;
		}
	}

	/// <summary>
	/// Places the children (their m_WhereLocal x, y in this group's units) and sets this group's
	/// m_WhereLocal width and height.
	/// </summary>
	protected virtual void LayoutChildren()
	{
	}

	/// <summary>
	/// Size of a child in this group's units.
	/// </summary>
	protected static Vector2 SizeInParent(MthCardBase _Card)
	{
		return new Vector2(_Card.m_WhereLocal.width * _Card.m_ZoomLocal.x, _Card.m_WhereLocal.height * _Card.m_ZoomLocal.y);
	}

	/// <summary>
	/// Draws the children from this group's global position and zoom; a side's global rect is
	/// the union of its terms.
	/// </summary>
	public override void DrawCardOnly(Vector2 _where, Vector2 _zoom)
	{
		m_WhereGlobal = new Rect(_where.x + (m_WhereLocal.x + m_DecalCardX) * _zoom.x, _where.y + (m_WhereLocal.y + m_DecalCardY) * _zoom.y,
									m_WhereLocal.width * m_ZoomGlobal.x, m_WhereLocal.height * m_ZoomGlobal.y);
		if (!m_ShowCard)
		{
			return;
		}
		DrawSigns(true);
		Vector2 Where = GetGlobalPos();
		bool First = true;
		foreach (EqtGroupElt E in m_LEqtGroupElt)
		{
			E.m_Value.DrawCardOnly(Where, m_ZoomGlobal);
			if (IsSide())
			{
				m_WhereGlobal = First ? E.m_Value.m_WhereGlobal : Union(m_WhereGlobal, E.m_Value.m_WhereGlobal);
				First = false;
			}
		}
		DrawSigns(false);
	}

	/// <summary>
	/// Draws what goes with the cards (signs, bar), before them or after them.
	/// </summary>
	protected virtual void DrawSigns(bool _Before)
	{
	}

	protected void DrawLabel(Rect _R, string _Text)
	{
		GUIStyle Style = new GUIStyle(GUI.skin.label);
		Style.alignment = TextAnchor.MiddleCenter;
		GUI.Label(GUIUtil.AdaptToScreenR(_R), _Text, Style);
	}

	static Rect Union(Rect _A, Rect _B)
	{
		float X = System.Math.Min(_A.x, _B.x);
		float Y = System.Math.Min(_A.y, _B.y);
		return new Rect(X, Y, Mathf.Max(_A.x + _A.width, _B.x + _B.width) - X, Mathf.Max(_A.y + _A.height, _B.y + _B.height) - Y);
	}

	/// <summary>
	/// The deepest shown card under the point; the group itself when no child is, a side never.
	/// </summary>
	public override MthCardBase FindCardAt(Vector2 _Pos)
	{
		if (!m_ShowCard)
		{
			return null;
		}
		for (int i = m_LEqtGroupElt.Count - 1; i >= 0; i--)
		{
			MthCardBase Found = m_LEqtGroupElt[i].m_Value.FindCardAt(_Pos);
			if (Found != null)
			{
				return Found;
			}
		}
		return (!IsSide() && m_WhereGlobal.Contains(_Pos)) ? this : null;
	}

	/// <summary>
	/// A copy of the group and all its cards, without parent.
	/// </summary>
	public override MthCardBase Clone()
	{
		MthCardGroupBase Group = NewEmpty();
		Group.CopyGraphicInfo(this);
		foreach (EqtGroupElt E in m_LEqtGroupElt)
		{
			Group.Add(E.m_Value.Clone(), E.m_Positiv, false);
		}
		return Group;
	}

	/// <summary>
	/// An empty group of the same kind.
	/// </summary>
	public virtual MthCardGroupBase NewEmpty()
	{
		return new MthCardGroupBase();
	}

	protected List<string> ChildTexts(bool _Positiv, bool _Sorted)
	{
		List<string> L = new List<string>();
		foreach (EqtGroupElt E in m_LEqtGroupElt)
		{
			if (E.m_Positiv == _Positiv)
			{
				L.Add(_Sorted ? E.m_Value.GetKey() : E.m_Value.GetText());
			}
		}
		if (_Sorted)
		{
			L.Sort(System.StringComparer.Ordinal);
		}
		return L;
	}
}
