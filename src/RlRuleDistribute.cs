using System;
using UnityEngine;

/// <summary>
/// Distributes a factor over a sum: a card dragged onto a term of a sibling Add group in the same
/// Mult is multiplied into every term of that group.
/// </summary>
public class RlRuleDistribute : RlRuleSnapTargetBase
{
    public MthCardGroupAdd m_ParentAdd;

    public RlRuleDistribute() 
    {

    }

    /// <summary>
    /// Only a plain card directly in a Mult group qualifies; the targets go to the right of each
    /// term of each sibling Add group.
    /// </summary>
    public void FindSnapTargetForDistribution(MthCardBase mcb)
    {   
        // If no more parent, it means that the top of level is reached and there is no more
        // groups.
        if (mcb.m_Parent == null) return;
        // When a card is cliched, the first parent is of the group kind
        if (!mcb.m_Parent.GetType().Equals(typeof(MthCardGroupMult))) return;
        // After the first parent, it should be group of another kind, so if we don't have 
        // one card but a group, it is a problem
        if (mcb.IsAGroup()) return;

        MthCardGroupMult    parent = (MthCardGroupMult) mcb.m_Parent;
        // We search the right of the cliched Card. Note that some Add group can just be a Card.
        for (int i = 0; i < parent.Count (); i++)
        {
            // Is m_Value a group or a card
            MthCardBase mcb2 = parent.Get (i);
            if (mcb2 != mcb)
            {
                // If it is an add group , we just have to test one card, because
                // if it has more, it is a group of add group and is not allowed
                if (mcb2.GetType().Equals (typeof(MthCardGroupAdd)))
                {
                    MthCardGroupAdd group = (MthCardGroupAdd) mcb2;
                    for (int j = 0; j < group.Count (); j++)
                    {
                        MthCardBase mcb3 = group.Get (j);
                        RegisterSnapTarget (new RlSnapTarget (RlRuleSnapTargetBase.RightOf (mcb3, 1), this, mcb3, RlSnapTarget.Orientation.Complete));
                    }
                }
            }
        }
    } 

    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card) 
    {
        // The old snap state is cleared before the null check, so a failed call still leaves no
        // targets behind.
        m_CardStart = null;
        StartSnapTarget();

        if (_Card == null) return false;

        FindSnapTargetForDistribution (_Card);
        return (m_LSnapTarget.Count > 0);
    }

    public void SetCardPosToNull (MthCardBase _mcb)
    {
        _mcb.m_WhereLocal.x = 0;
        _mcb.m_WhereLocal.y = 0;
    }

    public void SetChildPosToNull (MthCardGroupBase _mcgb)
    {
        foreach (MthCardGroupBase.EqtGroupElt eqt in _mcgb.m_LEqtGroupElt)
        {
            SetCardPosToNull(eqt.m_Value);
        }
    }

    public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card) 
    {
        m_CardStart.m_IsPhantom = false;
        MthCardGroupBase    mcgbParent  = (MthCardGroupBase) m_CardStart.m_Parent;
        // Assumes the target card's parent is an Add group; the cast throws if it is not.
        MthCardGroupAdd     mcgaChild   = (MthCardGroupAdd) m_RSTFound.m_AssociatedCard.m_Parent;

        // The sign has to be read before RemoveChild, since once the card is removed its place in
        // the parent is lost.
        bool        cardIsPositiv   = mcgbParent.CardIsPositiv(m_CardStart);

        mcgbParent.RemoveChild(m_CardStart);

        // Each term t becomes the Mult group t·card, with a clone of the card carrying the
        // original sign, for example a(b+c) becomes ab+ac.
        foreach (MthCardGroupBase.EqtGroupElt eqt in mcgaChild.m_LEqtGroupElt)
        {
            MthCardGroupMult    newMultElt = new MthCardGroupMult();
            newMultElt.Add (eqt.m_Value.Clone());
            newMultElt.Add (m_CardStart.Clone(), cardIsPositiv, false);
            eqt.m_Value     = newMultElt;
        }

        // The parent has just lost a factor and may hold a Mult of one item, so it is simplified
        // before the general pass.
        MthCardFunc.SimplifyOnlyMult(mcgbParent);
        MthCardFunc.DoAllSimplification(mcgbParent);
        MthCardFunc.DoAllSimplification(mcgaChild);

        StartAction(new ActionWait(0.02f));

        return true;
    }
}
