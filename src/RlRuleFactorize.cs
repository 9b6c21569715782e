using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// This rule factorizes a card shared by two terms of a sum: a*b + a*c becomes a*(b + c)
/// </summary>
public class RlRuleFactorize : RlRuleSnapTargetBase
{
	/// <summary>
	/// Set by ParentAddContainsSameCard during CanExecute and reused by ExecuteSnappingDragEnd, so
	/// a drag end must follow its own CanExecute.
	/// </summary>
	public MthCardGroupAdd m_ParentAdd;
	private bool m_IsAbove = true;

	public RlRuleFactorize()
	{
		m_Name = "Factorize";
	}

	/// <summary>
	/// Returns the sum holding the card, either directly or one level up through a product; any
	/// deeper nesting yields null.
	/// </summary>
	private MthCardGroupAdd FindParentAdd(MthCardBase _Card)
	{
		MthCardGroupAdd CurrentAdd = null;

		if(_Card.m_Parent == null)
		{
			return null;
		}

		MthCardBase Parent = _Card.m_Parent;

		// Exact type comparison, so subclasses of the group types never match here.
		if(Parent.GetType().Equals(typeof(MthCardGroupAdd)))
		{
			CurrentAdd = (MthCardGroupAdd)Parent;
		}
		else if(Parent.GetType().Equals(typeof(MthCardGroupMult)) &&
				Parent.m_Parent != null &&
				Parent.m_Parent.GetType().Equals(typeof(MthCardGroupAdd)))
		{
			//This test is usefull if the child is in a multiplication
			CurrentAdd = (MthCardGroupAdd)Parent.m_Parent;
		}
		
		return CurrentAdd;
	}

	/**
	 * Return true if the card is on a positiv branch
	 */
	private bool CardIsAbove(MthCardBase _Card)
	{
		// Callers only reach this with a card whose parent is a group; a null parent would throw
		// on the next line.
		MthCardGroupBase Curgp = (MthCardGroupBase)_Card.m_Parent;

		if(Curgp.GetType().Equals(typeof(MthCardGroupMult)))
		{
			return Curgp.CardIsPositiv(_Card);
		}

		//If the Card is isolated, it's positiv and above
		return true;
	}

	/**
	 * Find if the parent add contains child that's the same as _Card
	 */
	private List<MthCardBase> ParentAddContainsSameCard(MthCardBase _Card)
	{
		List<MthCardBase> LCardSnapTarget = new List<MthCardBase>();

		m_ParentAdd = FindParentAdd(_Card);

		if(m_ParentAdd == null)
		{
			//The card isn't in add or its parent mult isn't in add
			return LCardSnapTarget;
		}

		// Cached for ExecuteSnappingDragEnd, which puts the dragged card back on the same side of
		// the new product.
		m_IsAbove = CardIsAbove(_Card);
		
		foreach(MthCardGroupAdd.EqtGroupElt CurEqtGroupElt in m_ParentAdd.m_LEqtGroupElt)
		{
			MthCardBase CurCard = CurEqtGroupElt.m_Value;

			if((_Card == CurCard))
			{
				continue;
			}

			// A bare twin in the sum is only a target when the dragged card sits on the upper
			// side, since a bare card counts as above.
			if(m_IsAbove && _Card.IsSameValue(CurCard))
			{
				LCardSnapTarget.Add(CurCard);
			}
			
			// Skips the dragged card's own product so a card is never factored with a sibling from
			// the same term.
			if(CurCard.GetType().Equals(typeof(MthCardGroupMult)) && _Card.m_Parent != CurCard)
			{
				MthCardGroupMult ParentMult = (MthCardGroupMult)(CurCard);
				
				foreach(MthCardGroupMult.EqtGroupElt CurMultEqtGroupElt in ParentMult.m_LEqtGroupElt)
				{
					MthCardBase CardInMult = CurMultEqtGroupElt.m_Value;
					
					// Both cards must sit on the same side of their products, so a numerator is
					// never factored against a denominator.
					if((_Card != CardInMult) && _Card.IsSameValue(CardInMult) && m_IsAbove == CardIsAbove(CardInMult))
					{
						LCardSnapTarget.Add(CardInMult);
					}
				}
			}
		}
		
		return LCardSnapTarget;
	}

	public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		// Cleared before every check; any earlier snap targets are dropped by StartSnapTarget.
		m_CardStart = null;

		StartSnapTarget();

		if(_Card == null)
		{
			return false;
		}

		List<MthCardBase> LCardSnapTarget = ParentAddContainsSameCard(_Card);

		if(LCardSnapTarget.Count > 0)
		{
			foreach(MthCardBase CurCardSnapTarget in LCardSnapTarget)
			{
				//Orientation field is not used in Execute
				RegisterSnapTarget(new RlSnapTarget(On(CurCardSnapTarget), this, CurCardSnapTarget, RlSnapTarget.Orientation.Complete));
			}
		}

		return LCardSnapTarget.Count > 0;
	}

	public void SetCardPosToNull(MthCardBase _mcb)
	{
		_mcb.m_WhereLocal.x = 0;
		_mcb.m_WhereLocal.y = 0;
	}

	public void SetChildPosToNull(MthCardGroupBase _mcgb)
	{
		foreach (MthCardGroupBase.EqtGroupElt CurEqtGrElt in _mcgb.m_LEqtGroupElt)
		{
			SetCardPosToNull(CurEqtGrElt.m_Value);
		}
	}

	public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		// Expects m_CardStart and m_RSTFound to have been set by the snapping base once a target
		// was chosen.
		m_CardStart.m_IsPhantom = false;
		MthCardGroupMult NewMult = new MthCardGroupMult();
		MthCardGroupAdd AddInsideMult = new MthCardGroupAdd();
		
		SetCardPosToNull(m_CardStart);
		
		// For a*b the remaining product b goes into the sum; for a bare a a card of value 1 stands
		// in, so a + a*c becomes a*(1 + c).
		if(m_CardStart.m_Parent.GetType().Equals(typeof(MthCardGroupMult)))
		{
			MthCardGroupMult CurMult = (MthCardGroupMult)(m_CardStart.m_Parent);
			// The product leaves the sum before losing the card, so m_ParentAdd never holds a
			// half-built term.
			m_ParentAdd.RemoveChild(CurMult);
			CurMult.RemoveChild(m_CardStart);
			
			SetChildPosToNull(CurMult);
			SetCardPosToNull(CurMult);
			
			AddInsideMult.Add(CurMult);
		}
		else
		{
			m_ParentAdd.RemoveChild(m_CardStart);
			AddInsideMult.Add((MthCardBase)new MthCardEltNum(1, RlRuleMgr.GetPreferedCardType()));
		}

		if(m_RSTFound.m_AssociatedCard.m_Parent.GetType().Equals(typeof(MthCardGroupMult)))
		{
			MthCardGroupMult CurMult = (MthCardGroupMult)(m_RSTFound.m_AssociatedCard.m_Parent);
			m_ParentAdd.RemoveChild(CurMult);
			CurMult.RemoveChild(m_RSTFound.m_AssociatedCard);
			
			// The new product takes the target's place on the board, so the result appears where
			// the twin was.
			NewMult.m_WhereLocal.x = CurMult.m_WhereLocal.x;
			NewMult.m_WhereLocal.y = CurMult.m_WhereLocal.y;

			SetChildPosToNull(CurMult);
			SetCardPosToNull(CurMult);
			
			AddInsideMult.Add(CurMult);
		}
		else
		{
			NewMult.m_WhereLocal.x = m_RSTFound.m_AssociatedCard.m_WhereLocal.x;
			NewMult.m_WhereLocal.y = m_RSTFound.m_AssociatedCard.m_WhereLocal.y;

			m_ParentAdd.RemoveChild(m_RSTFound.m_AssociatedCard);
			AddInsideMult.Add((MthCardBase)new MthCardEltNum(1, RlRuleMgr.GetPreferedCardType()));
		}
		
		// Added first, so the shared card sits in front of the bracket: a*(b + c).
		NewMult.Add(m_CardStart, m_IsAbove, false);
		NewMult.Add(AddInsideMult);

		m_ParentAdd.Add(NewMult);

		//We wait for animation to end, because of the Rules Destroy cards at the end of the animation
		StartAction(new ActionWait(0.02f));
		
		return true;
	}
}
