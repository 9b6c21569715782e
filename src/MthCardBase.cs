using UnityEngine;

/// <summary>
/// A card of the equation tree: a number, a name, the box, or a group of cards.
///
/// Layout contract:
/// - m_WhereLocal: x, y = the card's top left in its parent group's units, from the group's origin;
///   width, height = the card's own size in its own units (a plain card is SIZE x SIZE, a group
///   the size its children need). Terms at a side's root and deck cards have no group laying them
///   out: their x, y are layout coordinates (1024x768, y down) that only actions and rules change.
///   Children of a product or a bracket are placed by their group (MthCardGroupBase.Layout).
/// - m_ZoomLocal: the card's zoom in its parent's units (plain cards start at the card zoom
///   PrefMgr.GetCardZoomVector(), groups at 1). m_ZoomGlobal = parent's m_ZoomGlobal x m_ZoomLocal,
///   set by the parent's layout (a side's own zoom is its m_ZoomLocal).
/// - m_WhereGlobal: where the card was last drawn, layout coordinates: x, y = parent's global
///   position + (m_WhereLocal + m_DecalCard) x parent's zoom, size = m_WhereLocal size x m_ZoomGlobal.
/// - m_DecalCardX, m_DecalCardY: a shift of the drawn card that no layout resets; animations of a
///   card inside a group (a shake, a slide) move it through them.
/// - m_ShowCard: drawn or not; a hidden group hides its children.
/// </summary>
public class MthCardBase
{
	/// <summary>
	/// Size of a plain card in its own units.
	/// </summary>
	public const float SIZE = 72f;

	// Fields, not properties: callers assign their members.
	public Rect m_WhereLocal = new Rect(0, 0, SIZE, SIZE);
	public Rect m_WhereGlobal;
	public Vector2 m_ZoomLocal = new Vector2(1, 1);
	public Vector2 m_ZoomGlobal = new Vector2(1, 1);
	public float m_DecalCardX;
	public float m_DecalCardY;
	public Texture2D m_Tex;
	public bool m_ShowCard = true;
	public bool m_IsSnapSelected;
	public bool m_IsPhantom;
	public MthCardGroupBase m_Parent;

	public MthCardBase()
	{
	}

	/// <summary>
	/// Sets m_WhereGlobal from the parent's global position and zoom, then draws m_Tex while shown.
	/// </summary>
	public virtual void DrawCardOnly(Vector2 _where, Vector2 _zoom)
	{
		m_WhereGlobal = new Rect(_where.x + (m_WhereLocal.x + m_DecalCardX) * _zoom.x, _where.y + (m_WhereLocal.y + m_DecalCardY) * _zoom.y,
									m_WhereLocal.width * m_ZoomGlobal.x, m_WhereLocal.height * m_ZoomGlobal.y);

		if (m_ShowCard && m_Tex != null)
		{
			// A card being dragged stays in place faded (its copy follows the pointer).
			Color Old = GUI.color;
			if (m_IsPhantom)
			{
				GUI.color = new Color(Old.r, Old.g, Old.b, 0.5f);
			}
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_WhereGlobal), m_Tex);
			GUI.color = Old;
		}
	}

	/// <summary>
	/// Sets m_ZoomGlobal from the parent's zoom; groups also place their children.
	/// </summary>
	public virtual void Layout(Vector2 _ParentZoom)
	{
		m_ZoomGlobal = new Vector2(_ParentZoom.x * m_ZoomLocal.x, _ParentZoom.y * m_ZoomLocal.y);
		m_WhereGlobal.width = m_WhereLocal.width * m_ZoomGlobal.x;
		m_WhereGlobal.height = m_WhereLocal.height * m_ZoomGlobal.y;
	}

	/// <summary>
	/// A copy without parent, with the same value, place, zoom and picture.
	/// </summary>
	public virtual MthCardBase Clone()
	{
		MthCardBase Card = new MthCardBase();
		Card.CopyGraphicInfo(this);
		return Card;
	}

	/// <summary>
	/// The card under a point (layout coordinates) as last drawn, the deepest one; null when none.
	/// </summary>
	public virtual MthCardBase FindCardAt(Vector2 _Pos)
	{
		return (m_ShowCard && m_WhereGlobal.Contains(_Pos)) ? this : null;
	}

	/// <summary>
	/// The value as text, e.g. "3", "a", "x", "2*a/b", "(a + b)"; equal values give equal text
	/// when the order of terms is the same.
	/// </summary>
	public virtual string GetText()
	{
		return "?";
	}

	/// <summary>
	/// Like GetText, but terms of sums and products sorted: a*b and b*a give the same key.
	/// </summary>
	public virtual string GetKey()
	{
		return GetText();
	}

	public override string ToString()
	{
		return GetText();
	}

	public Vector2 GetGlobalPos()
	{
		return new Vector2(m_WhereGlobal.x, m_WhereGlobal.y);
	}

	public Vector2 GetGlobalSize()
	{
		return new Vector2(m_WhereGlobal.width, m_WhereGlobal.height);
	}

	public Rect GetVisibleCardRect()
	{
		return m_WhereGlobal;
	}

	public float GetLocalWidth()
	{
		return m_WhereLocal.width;
	}

	/// <summary>
	/// Depth of the card in the tree, counting the equation line as 1: a side is 2, a term at a
	/// side's root 3, a card in such a term 4. A card with no parent is 2.
	/// </summary>
	public int CountLevel()
	{
		int Level = 2;
		for (MthCardBase C = m_Parent; C != null; C = C.m_Parent)
		{
			Level++;
		}
		return Level;
	}

	/// <summary>
	/// Ancestor _Depth levels up: 0 is the card itself, 1 its parent; null above the side.
	/// </summary>
	public MthCardBase GetParent(int _Depth)
	{
		MthCardBase C = this;
		for (int i = 0; i < _Depth && C != null; i++)
		{
			C = C.m_Parent;
		}
		return C;
	}

	public virtual bool IsAGroup()
	{
		return false;
	}

	public bool IsSameValue(MthCardBase _Card)
	{
		return _Card != null && GetKey() == _Card.GetKey();
	}

	/// <summary>
	/// True when the card cancels the other one in a product: the same value on the other side of
	/// the bar.
	/// </summary>
	public bool IsOppositeValue(MthCardBase _Card)
	{
		return IsSameValue(_Card) && IsAboveBar() != _Card.IsAboveBar();
	}

	/// <summary>
	/// False only for a card below the bar of a product.
	/// </summary>
	public bool IsAboveBar()
	{
		return !(m_Parent is MthCardGroupMult) || m_Parent.CardIsPositiv(this);
	}

	/// <summary>
	/// Copies place, size, zoom, offsets, picture and visibility.
	/// </summary>
	public void CopyGraphicInfo(MthCardBase _Card)
	{
		m_WhereLocal = _Card.m_WhereLocal;
		m_WhereGlobal = _Card.m_WhereGlobal;
		m_ZoomLocal = _Card.m_ZoomLocal;
		m_ZoomGlobal = _Card.m_ZoomGlobal;
		m_DecalCardX = _Card.m_DecalCardX;
		m_DecalCardY = _Card.m_DecalCardY;
		m_Tex = _Card.m_Tex;
		m_ShowCard = _Card.m_ShowCard;
	}
}
