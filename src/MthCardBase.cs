using UnityEngine;

/// <summary>
/// A card of the equation tree: a number, a name, or a group of cards.
/// </summary>
public class MthCardBase
{
	// Fields, not properties: callers assign their members.
	public Rect m_WhereLocal;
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
	/// Sets m_WhereGlobal from the given position and zoom, then draws m_Tex.
	/// </summary>
	public virtual void DrawCardOnly(Vector2 _where, Vector2 _zoom)
	{
	}

	public virtual MthCardBase Clone()
	{
		return null;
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
	/// Depth of the card in the tree.
	/// </summary>
	public int CountLevel()
	{
		return 0;
	}

	/// <summary>
	/// Ancestor at the given depth.
	/// </summary>
	public MthCardBase GetParent(int _Depth)
	{
		return null;
	}

	public bool IsAGroup()
	{
		return false;
	}

	public bool IsSameValue(MthCardBase _Card)
	{
		return false;
	}

	public bool IsOppositeValue(MthCardBase _Card)
	{
		return false;
	}

	public void CopyGraphicInfo(MthCardBase _Card)
	{
	}
}
