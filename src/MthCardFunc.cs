using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Structural simplifications of the card tree; nothing is cancelled:
/// - a group of one term (positive: above the bar, or with a + sign) becomes that term;
/// - a group inside a group of the same kind is merged into it (signs multiplied).
/// A card lifted to a side's root gets its place there in layout coordinates, so it stays where
/// it was drawn.
/// </summary>
public static class MthCardFunc
{
	/// <summary>
	/// The group alone: a product of one positive card becomes that card in its parent.
	/// </summary>
	public static void SimplifyOnlyMult(MthCardGroupBase _Group)
	{
		if (_Group is MthCardGroupMult)
		{
			SimplifyInParent(_Group);
		}
	}

	/// <summary>
	/// Simplifies every group under _Group, then _Group itself in its parent.
	/// </summary>
	public static void DoAllSimplification(MthCardGroupBase _Group)
	{
		foreach (MthCardGroupBase.EqtGroupElt E in new List<MthCardGroupBase.EqtGroupElt>(_Group.m_LEqtGroupElt))
		{
			E.m_Value.m_Parent = _Group;
			if (E.m_Value is MthCardGroupBase)
			{
				DoAllSimplification((MthCardGroupBase)E.m_Value);
			}
		}
		SimplifyInParent(_Group);
	}

	/// <summary>
	/// Replaces the group in its parent by its only term, or merges it into a parent of the same
	/// kind. A side (no parent) stays.
	/// </summary>
	private static void SimplifyInParent(MthCardGroupBase _Group)
	{
		MthCardGroupBase Parent = _Group.m_Parent;
		if (Parent == null)
		{
			return;
		}
		int Idx = Parent.IndexOf(_Group);
		if (Idx < 0)
		{
			return;
		}
		bool SameKind = Parent.GetType() == _Group.GetType();
		if (!SameKind && !(_Group.Count() == 1 && _Group.m_LEqtGroupElt[0].m_Positiv))
		{
			return;
		}
		bool Positiv = Parent.m_LEqtGroupElt[Idx].m_Positiv;
		Parent.m_LEqtGroupElt.RemoveAt(Idx);
		foreach (MthCardGroupBase.EqtGroupElt E in _Group.m_LEqtGroupElt)
		{
			MthCardBase Card = E.m_Value;
			if (Parent.IsSide())
			{
				// The term takes its drawn place at the root: the group's place plus its own.
				Card.m_WhereLocal.x = _Group.m_WhereLocal.x + Card.m_WhereLocal.x * _Group.m_ZoomLocal.x;
				Card.m_WhereLocal.y = _Group.m_WhereLocal.y + Card.m_WhereLocal.y * _Group.m_ZoomLocal.y;
			}
			Card.m_ZoomLocal = new Vector2(Card.m_ZoomLocal.x * _Group.m_ZoomLocal.x, Card.m_ZoomLocal.y * _Group.m_ZoomLocal.y);
			Card.m_Parent = Parent;
			Parent.m_LEqtGroupElt.Insert(Idx++, new MthCardGroupBase.EqtGroupElt(E.m_Positiv == Positiv, Card));
		}
		List<MthCardGroupBase.EqtGroupElt> LMoved = new List<MthCardGroupBase.EqtGroupElt>(_Group.m_LEqtGroupElt);
		_Group.m_LEqtGroupElt.Clear();
		_Group.m_Parent = null;
		// A group lifted into its new parent may now be of the same kind.
		foreach (MthCardGroupBase.EqtGroupElt E in LMoved)
		{
			if (E.m_Value is MthCardGroupBase)
			{
				SimplifyInParent((MthCardGroupBase)E.m_Value);
			}
		}
	}
}
