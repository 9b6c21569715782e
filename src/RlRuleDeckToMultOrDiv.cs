using System;
using System.Collections.Generic;
using UnityEngine;

/* This Rule is only to handle MULT or DIV, because the two have a differnce of one version
 * in the way to handle some cases. The first version (V1) is fantastic, but the MULT has some
 * difficulties in the V2 version, because of the way it is made.
 * 
 * So the class has all functions that are equals for MULT and DIV,
 * and we have only to derivate this class to have two profile (one MULT and one DIV). Others classes
 * are the canonical functions to define a behaviour.
 */
public class RlRuleDeckToMultOrDiv : RlRuleSnapTargetBase
{
    public int                  m_KSide = 0;          // LEFT (0) or RIGHT (1)
    public bool                 m_IsPositiv = true;

    /// <summary>
    /// Counts placements still needed in guided mode; once m_NbNonAutoDone reaches m_NbNonAutoToDo,
    /// m_IsNonAutoFinished turns true and the move is counted.
    /// </summary>
    public int                  m_NbNonAutoToDo = 0;
    public int                  m_NbNonAutoDone = 0;
    public MthCardBase          m_LastSelected = null;
    public int                  m_LastPosition = -1;
    public float                m_LastStartTime = 0.0f;
    public float                m_LastStartPosX = 0;
    public float                m_LastGoalPosX = 0;
    public float                m_LastMoveLength = 0.0f;
    /// <summary>
    /// Time in seconds for the empty slot to open to full width; a placement on a group border uses
    /// 0.01 instead, so the slot opens almost at once.
    /// </summary>
    public float                m_LastMoveLengthMax = 0.25f;

    internal readonly Logger    m_Logger;

    /// <summary>
    /// A single placeholder card inserted into a Mult group while dragging; RemoveInter,
    /// ResizeInter and ReplaceInter find it by reference, so it must never be replaced by a copy.
    /// </summary>
    private MthCardBase         m_EmptySlot = null;
    public Vector2              m_EmptySlotTarget;

    public MthCardBase          m_NonAutoCardStart = new MthCardBase();
    public List <MthCardBase>   m_LNonAutoCardDone = new List <MthCardBase>();
    public List <RlSnapTarget>  m_LNonAutoSnapTarget = new List<RlSnapTarget>();

    internal MthMultDivResources m_MultDivResources = new MthMultDivResources();

    private ActionCardWantsToGo m_DeckCardWantsToGo;

    private bool                m_FirstDrawOf_RSTFound = false;

    public RlRuleDeckToMultOrDiv()
    {
        m_Logger = LogManager.getLogger(GetType(), Level.Error);

        m_Name = "DeckToMultOrDiv";
        m_EmptySlot = new MthCardEltStr ("InterMult", MthCardPto.CardType.Pokemon);
    }

    private bool IsCardAlreadyDone(MthCardBase _CardToCheck)
    {
        return m_LNonAutoCardDone.Contains(_CardToCheck);
    }

    /// <summary>
    /// True when the found target is a plain card no more than three levels deep rather than a Mult
    /// group.
    /// </summary>
    internal bool IsSnapOnAloneCardOnDeck()
    {
        if (m_RSTFound == null) return false;
        if (m_RSTFound.m_AssociatedCard == null) return false;

        int     level = m_RSTFound.m_AssociatedCard.CountLevel();
        if (level > 3) return false;

        return !m_RSTFound.m_AssociatedCard.GetType().Equals(typeof(MthCardGroupMult));
    }

    /// <summary>
    /// Registers targets for every term of one side, which must be a MthCardGroupAdd or the cast
    /// throws. Each term counts toward the placements to do, including terms skipped as already
    /// done.
    /// </summary>
    private void AddSnapTargetSide(MthCardBase mcb, MthCardBase _CardMoving)
    {
        MthCardGroupAdd     mcga = (MthCardGroupAdd)mcb;
        m_NbNonAutoToDo += mcga.Count();

        for (int i = 0; i < mcga.Count(); i++)
        {
            MthCardBase mcb2 = mcga.Get(i);

            // Is card already used ?
            if (IsCardAlreadyDone(mcb2)) continue;

            if (mcb2.GetType().Equals(typeof(MthCardGroupMult)))
            {
                MthCardGroupMult    group = (MthCardGroupMult) mcb2;
                group.ComputeLRectInter();

                // A Mult group offers one target per gap on the chosen side, as computed by
                // ComputeLRectInter just above.
                for (int j=0 ; j<group.m_LRInter[m_KSide].Count; j++)
                {
                    RegisterSnapTarget(new RlSnapTarget(group.m_LRInter[m_KSide][j], this, group, RlSnapTarget.Orientation.Complete));
                }
            }
            else
            {
                bool    isReducable = false;
                // A card that cancels the moving one gets a Reducable orientation, so its target
                // shows that a reduction is possible.
                if (mcb2.IsOppositeValue(_CardMoving))
                {
                    isReducable = true;
                }

                // Mult places the new card left or right of the term, so two targets per term; Div
                // places it under the term, so only one.
                if (m_IsPositiv)
                {
                    // A card is over or under another one. When you are over, you know if there is reductable cards
                    RlSnapTarget    rst = new RlSnapTarget(RlRuleSnapTargetBase.LeftOf(mcb2, 0), this, mcb2, (isReducable ? RlSnapTarget.Orientation.Reducable : RlSnapTarget.Orientation.Complete));
                    rst.SetFinalTarget (RlRuleSnapTargetBase.LeftOf(mcb2, 0));
                    RegisterSnapTarget(rst);

                    rst = new RlSnapTarget(RlRuleSnapTargetBase.RightOf(mcb2, 0), this, mcb2, (isReducable ? RlSnapTarget.Orientation.Reducable_Switched : RlSnapTarget.Orientation.Complete));
                    rst.SetFinalTarget (RlRuleSnapTargetBase.RightOf(mcb2, 0));
                    RegisterSnapTarget(rst);
                }
                else
                {
                    // A card is over or under another one. When you are over, you know if there is reductable cards
                    RegisterSnapTarget(new RlSnapTarget(RlRuleSnapTargetBase.Under (mcb2), this, mcb2, (isReducable ? RlSnapTarget.Orientation.Reducable_Under : RlSnapTarget.Orientation.Complete)));
                }
            }
        }
    }

    public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card) 
    {
        if (_Card == null) return false;

        if (_Card.GetType().Equals(typeof(MthCardCapsule))) return false;

        // If non auto is on going, the only card that can be manipulated is
        // the one selected from the deck
        if (!m_IsNonAutoFinished)
            return (_Card == m_DeckCardWantsToGo.m_Card);

        // Everything below resets per-drag state, so it must stay after the guided-mode check
        // above, which would otherwise be wiped mid-sequence.
        m_LNonAutoCardDone.Clear();
        m_CardStart = null;
        m_NonAutoCardStart.CopyGraphicInfo(_Card);

        m_DeckCardWantsToGo = new ActionCardWantsToGo (_Card, RlRuleBase.OverWantsToGo(_Card));
        m_DeckCardWantsToGo.StartAction();

        StartSnapTarget();

        if (MthLevelInst.m_Instance.CardIsOnDeck(_Card))
        {
            m_NbNonAutoToDo = 0;
            // m_IsNonAutoFinished is always true here because of the early return, so the done
            // counter is reset on every fresh drag from the deck.
            if (m_IsNonAutoFinished) m_NbNonAutoDone = 0;

            AddSnapTargetSide(MthLevelInst.m_Instance.GetEqtLine().m_LeftSide, _Card);
            AddSnapTargetSide(MthLevelInst.m_Instance.GetEqtLine().m_RightSide, _Card);

            if (!m_IsNonAutoFinished)  MarkGauffre();

            // Fails when neither side offers a target, so the drag is not taken by this rule.
            return (m_LSnapTarget.Count > 0);
        }
        return false;
    }

    public override void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card)
    {
        base.ExecuteDragStart(_Evt, _Card);

        // Each target gets its own hidden clone of the dragged card, with no parent, so it can
        // preview the placement there without touching the tree.
        for (int i = 0; i < m_LSnapTarget.Count; i++)
        {
            MthCardBase mirrorCard = _Card.Clone();
            mirrorCard.m_Parent = null;
            mirrorCard.m_ShowCard = false;
            m_LSnapTarget[i].m_MirrorCard = mirrorCard;
        }
    }

    /// <summary>
    /// Takes the empty slot back out and restores the group to its X position from before the slot
    /// opened; it does nothing if no Mult group is selected.
    /// </summary>
    private void RemoveInter()
    {
        if ((m_LastSelected != null) && m_LastSelected.GetType().Equals(typeof(MthCardGroupMult)))
        {
            MthCardGroupMult group = (MthCardGroupMult) m_LastSelected;
            // Breaking straight after Remove is required, because going on with the foreach after
            // changing the list would throw.
            foreach (MthCardGroupBase.EqtGroupElt eqt in group.m_LEqtGroupElt)
            {
                if (eqt.m_Value == m_EmptySlot)
                {
                    group.m_LEqtGroupElt.Remove(eqt);
                    group.m_WhereLocal.x = m_LastStartPosX;

                    m_LastSelected = null;
                    m_LastPosition = -1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Opens the empty slot by the fraction _HowMuch, capped at 1. For example 0.5 gives a slot at
    /// half width and a group halfway between m_LastStartPosX and m_LastGoalPosX.
    /// </summary>
    private void ResizeInter(float _HowMuch)
    {
        if (_HowMuch >= 1.0f) _HowMuch = 1.0f;
        if ((m_LastSelected != null) && m_LastSelected.GetType().Equals(typeof(MthCardGroupMult)))
        {
            MthCardGroupMult group = (MthCardGroupMult) m_LastSelected;
            foreach (MthCardGroupBase.EqtGroupElt eqt in group.m_LEqtGroupElt)
            {
                if (eqt.m_Value == m_EmptySlot)
                {
                    eqt.m_Value.m_ZoomLocal.x = _HowMuch;
                    group.m_WhereLocal.x = (m_LastStartPosX * (1.0f - _HowMuch)) + (_HowMuch * m_LastGoalPosX);

                    float   diffX   = m_LastGoalPosX - group.m_WhereLocal.x;
                    // The preview target follows the slot, shifted by however far the group still
                    // has to slide to reach its goal.
                    m_EmptySlotTarget.x = eqt.m_Value.m_WhereGlobal.x + diffX;
                    m_EmptySlotTarget.y = eqt.m_Value.m_WhereGlobal.y;


                    break;
                }
            }
        }
    }

    /// <summary>
    /// Puts the real card into the slot and returns where the slot was. The off-screen rect is
    /// returned when there is no Mult group or no slot.
    /// </summary>
    private Rect ReplaceInter(MthCardBase _mcb)
    {
        if ((m_LastSelected != null) && m_LastSelected.GetType().Equals(typeof(MthCardGroupMult)))
        {
            MthCardGroupMult group = (MthCardGroupMult) m_LastSelected;
            foreach (MthCardGroupBase.EqtGroupElt eqt in group.m_LEqtGroupElt)
            {
                if (eqt.m_Value == m_EmptySlot)
                {
                    Rect        previousPlace = eqt.m_Value.m_WhereGlobal;
                    eqt.m_Value = _mcb;

                    m_LastSelected = null;
                    m_LastPosition = -1;

                    return previousPlace;
                }
            }
        }
        return new Rect(-100.0f, -100.0f, 100.0f, 100.0f);
    }

    /// <summary>
    /// Wraps the Add element that holds _Target inside a new Mult group, placed at the same spot,
    /// so a dropped card multiplies the whole fraction rather than a single card inside it.
    /// </summary>
    private MthCardGroupMult TransformCardIntoGroupMult(MthCardBase _Target, MthCardBase _CardToAdd, bool _PutOnLeft)
    {
        // Target has been cliked, so we have to find the MthCardGroupMult we want to modify
        // but it can be some problems because of all the possible variants. The most general
        // case is something like a/b or c/d or e/f and if we drop a new card, we don't want
        // to have a group made of something like : [.../... , .../... , .../... , .../... ]
        // It is better to have : [..../.. , .../.. , .../..]. To do that, we have to find
        // the Mult group linked with the Target, not the Add linked with Target
        // Yeah, it is complicate and eg. m_LNonAutoCardDone is the list of the cards we are
        // doing, so we have to record MthCardGroupMult and not MthCardGroupAdd in the function
        // that is called to record the cards.

        MthCardGroupMult    res = null;

        // In fact, the card touch is on CardGroupElt. We have to go up of two levels
        // to have the real Mult group

        int                 level = _Target.CountLevel();
        // Assumes _Target lies at least three levels deep, so that level - 2 is a group and level
        // - 3 is its Add child; a shallower card would fail here.
        MthCardGroupBase    grandparent  = (MthCardGroupBase) _Target.GetParent(level - 2);
        MthCardBase         parentAdd           = _Target.GetParent(level - 3);

        foreach (MthCardGroupBase.EqtGroupElt eqt in grandparent.m_LEqtGroupElt)
        {
            if (eqt.m_Value == parentAdd)
            {
                res = new MthCardGroupMult();
                res.m_WhereLocal.x   = parentAdd.m_WhereLocal.x;
                res.m_WhereLocal.y   = parentAdd.m_WhereLocal.y;
                // The new group keeps the old zoom once it is divided by the card zoom factor, and
                // the inner Add is reset to the default card zoom, so the size on screen stays the
                // same.
                res.m_ZoomLocal.x    = parentAdd.m_ZoomLocal.x / PrefMgr.m_CardZoomFactor;
                res.m_ZoomLocal.y    = parentAdd.m_ZoomLocal.y / PrefMgr.m_CardZoomFactor;

                parentAdd.m_WhereLocal.x = 0;
                parentAdd.m_WhereLocal.y = 0;
                parentAdd.m_ZoomLocal = PrefMgr.GetCardZoomVector();

                // _PutOnLeft decides whether the new card goes before or after the wrapped term. A
                // null card, as when showing the solution, only wraps the term.
                if (_PutOnLeft && _CardToAdd != null) res.Add (_CardToAdd, m_IsPositiv, false);
                res.Add (parentAdd, true, false);
                if ((!_PutOnLeft) && _CardToAdd != null) res.Add (_CardToAdd, m_IsPositiv, false);
                eqt.m_Value = res;
            }
        }
        return res;
    }

    public override void ExecuteDragMove(MouseUtil.Evt _Evt, ref int _PriorityFound)
    {
        // Cards have to be managed only if there is no action on going (for example a too big zoom on the group of cards)
        if (_PriorityFound > 5) return;

        // The slot is taken out before the base drag runs, so base code never sees the placeholder
        // card in a group.
        RemoveInter();
        base.ExecuteDragMove(_Evt, ref _PriorityFound);
    }

    public override void ExecuteSnappingDragMove(MouseUtil.Evt _Evt)
    {
        // While the solution is not shown, we don't have to manage the SnapTarget (it is not done with
        // the ExecuteDragMove, so we can handle it here)
        if (!m_IsNonAutoFinished)
        {
            base.ExecuteSnappingDragMove(_Evt);
            return;
        }

        Vector2     Pos = (Vector2) _Evt.m_Pos;
        RlSnapTarget    SnapTarget = FindSnapTargetAtPos(Pos, true);

        // If there is a target close to the card move and this card is a Mult group,
        // we have to find an empty slot to see the insertion of a new card in the group.
        if (SnapTarget != null)
        {
            if (SnapTarget.m_MirrorCard == null)
            {
                throw new System.InvalidOperationException("Target found at pos :" + Pos + " but Mirror card is null : " + SnapTarget);
            }

            if (SnapTarget.m_AssociatedCard.GetType().Equals(typeof(MthCardGroupMult)))
            {
                MthCardGroupMult    mcgm = (MthCardGroupMult) SnapTarget.m_AssociatedCard;
                // rectInter is the index of the gap under the pointer; it is negative when no gap
                // matches, and then no slot is inserted.
                int                 rectInter = mcgm.FindRectInter(m_KSide, SnapTarget.m_SnapToSee.m_WhereLocal);

                if (m_LastSelected != mcgm)
                {
                    // In case the last selected is not NULL
                    // if the last selection was empty, it is not really removed, but this
                    // case must have been handle at the end of the function
                    RemoveInter();

                    // We can put the Empty Card and all is right
                    if (rectInter >= 0)
                    {
                        MthCardGroupBase.EqtGroupElt    eqt = new MthCardGroupBase.EqtGroupElt (m_IsPositiv, m_EmptySlot);
                        mcgm.m_LEqtGroupElt.Insert (rectInter, eqt);

                        Rect        whoIsInRect = m_EmptySlot.GetVisibleCardRect();

                        m_LastStartPosX = mcgm.m_WhereLocal.x;

                        // When the growing row is already the wider one, the group shifts left by
                        // half the slot width (scaled by zoom) so it stays centred; otherwise the
                        // wider row absorbs the slot and the group stays where it is.
                        if ((m_IsPositiv && (mcgm.m_RNum.width >= mcgm.m_RDen.width)) || (!m_IsPositiv && (mcgm.m_RNum.width <= mcgm.m_RDen.width)))
                        {
                            // It is the case where you have to move the Div cards to left or Mult cards to right,
                            // because the cards grow up.
                            m_LastGoalPosX = mcgm.m_WhereLocal.x - (whoIsInRect.width / 2.0f) * mcgm.m_ZoomGlobal.x;
                        }
                        else
                        {
                            // The case where the group stays where it is.
                            m_LastGoalPosX = mcgm.m_WhereLocal.x;
                        }
                        m_LastStartTime = Time.time;
                        m_LastSelected  = mcgm;
                        m_LastPosition  = rectInter;
                        // What we want to have here is the right distance under the finger. If we move to fast, we have
                        // to keep up with the cards. To do that, we move to fast with a small move, and less fast with
                        // a bigger move
                        if (mcgm.InterIsOnBorder (m_KSide, SnapTarget.m_SnapToSee.m_WhereLocal))
                            m_LastMoveLength = 0.01f;
                        else
                            m_LastMoveLength = m_LastMoveLengthMax;
                    }
                }
                else
                {
                    // If the last selection is not empty but someone has just moved the EmptyCard,
                    // we have to change the position in the list (where a gap matches).
                    if (rectInter >= 0 && m_LastPosition != rectInter)
                    {
                        // Moves the existing slot to the new gap instead of making another one, so
                        // there is only ever one placeholder in the group.
                        MthCardGroupBase.EqtGroupElt    eqt = mcgm.m_LEqtGroupElt[m_LastPosition];
                        mcgm.m_LEqtGroupElt.RemoveAt(m_LastPosition);
                        mcgm.m_LEqtGroupElt.Insert(rectInter, eqt);
                        m_LastPosition = rectInter;
                    }
                }
            }
        }

        // We may has change the target but not visit a group of Mult, so we have to manage the Empty Slot
        if ((SnapTarget == null) || ((m_RSTFound != null) && (SnapTarget.m_AssociatedCard != m_RSTFound.m_AssociatedCard)))
        {
            RemoveInter();
        }

        // Management of the cards around the finger position
        if ((SnapTarget != null) && (SnapTarget == m_RSTFound))
        {
            Vector2 SnapTargetPos;
            SnapTargetPos.x = m_RSTFound.m_FinalTarget.x;
            SnapTargetPos.y = m_RSTFound.m_FinalTarget.y;

            // If you have found a Mult card and the intersection is found
            // we have to set the Empty card area to the last move we computed before
            // At the beginning the empty card is not in the list of cards, and we don't
            // draw it but you can see the empty zone move to this new position
            if (m_LastSelected != null)
            {
                float   totTime = Time.time - m_LastStartTime;

                // The fraction time / duration goes above 1 after the duration ends; ResizeInter
                // caps it at full width.
                ResizeInter(totTime / m_LastMoveLength);
                SnapTargetPos = m_EmptySlotTarget;
            }

            if (RlRuleMgr.m_Inst.m_CardDrag != null)
            {
                float speed = 10.0f * Time.deltaTime;
                if (!m_FirstDrawOf_RSTFound)
                {
                    RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x * (1.0f - speed) + SnapTargetPos.x * speed;
                    RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y * (1.0f - speed) + SnapTargetPos.y * speed;
                    m_FirstDrawOf_RSTFound = false;
                }

                // Every other target's mirror card copies the offset of the dragged card from its
                // own snap point, so all the previews move together.
                float   diffX = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.x - SnapTargetPos.x;
                float   diffY = RlRuleMgr.m_Inst.m_CardDrag.m_WhereLocal.y - SnapTargetPos.y;

                foreach (RlSnapTarget snap in m_LSnapTarget)
                {
                    if (snap != SnapTarget)
                    {
                        snap.m_MirrorCard.m_WhereLocal.x = snap.m_SnapToSee.m_WhereLocal.x + diffX;
                        snap.m_MirrorCard.m_WhereLocal.y = snap.m_SnapToSee.m_WhereLocal.y + diffY;
                        snap.m_MirrorCard.m_ShowCard     = true;
                    }
                }
            }
        }
        else
        {
            // With no snap target we have to remove the empty area.
            RemoveInter();

            // We clear all the snap stuff by keeping the first layer of the snap state.
            // the only difference between this code and the code in RlRuleSnapTargetBase
            // is the Have... bool

            m_RSTFound.m_SnapToSee.m_IsSnapSelected = false;
            // m_RSTFound is used here with no null check.
            RlRuleMgr.m_Inst.SnappedRule = null;

            foreach (RlSnapTarget snap in m_LSnapTarget)
            {
                snap.m_MirrorCard.m_ShowCard = false;
            }
        }
    }

    public override bool ExecuteSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card) 
    {
        // In this version of DeckToMult, snap target are the result.
        m_CardStart.m_IsPhantom = false;
        // Done cards are cleared before the drop, so the first placement starts a fresh list.
        m_LNonAutoCardDone.Clear();

        AddTheCardToBoard();
        MarkGauffre();
        RlSnapTarget.CopyList(ref m_LNonAutoSnapTarget, m_LSnapTarget);

        // In automatic mode the remaining placements are animated straight away; otherwise the
        // rule manager is handed this rule, so the player can complete each remaining target by
        // hand.
        if (m_IsAutomatic)
        {
            ShowSolution();
            m_IsNonAutoFinished = true;
            m_DeckCardWantsToGo.EndAction();
        }
        else
        {
            RlRuleMgr.m_Inst.SetNonAutoMode(this);
            m_IsNonAutoFinished = false;
        }
        return true;
    }

    private void AddTheCardToBoard()
    {
        MthCardGroupMult    res = null;

        // When not in a guided sequence, the gauffre direction is reset to left, and the tests
        // below may then turn it to right.
        if (m_IsNonAutoFinished) m_GauffreFromLeft = true;

        // If it is an empty card, we only use the text
        if ((m_LastSelected != null) && m_LastSelected.GetType().Equals(typeof(MthCardGroupMult)))
        {
            // Because this is an automatic solution (eg. not manual) we have to clone the
            // card we are currently moving to have the clone position to move (it is even not
            // done because we are divide and cliched on an empty slot).
            if (m_IsNonAutoFinished && m_RSTFound != null)
            {
                // If the target lies to the left of its snap point, the card goes on the right, so
                // the gauffre direction is turned round.
                if (m_RSTFound.m_AssociatedCard.GetVisibleCardRect().x < m_RSTFound.m_SnapToSee.GetVisibleCardRect().x)
                {
                    m_GauffreFromLeft = false;
                }
            }

            m_LNonAutoCardDone.Add(m_LastSelected);

            MthCardBase         cardStart   = CloneWithResetLocalPos (m_CardStart);
            
            Rect    ResultPos = ReplaceInter (cardStart);
            ActionPlaySound     ac          = ActionPlaySound.CreatePlaySoundDefault ("Sons/SndEff_D_DeckToMult");
            StartAction (ac);

        }
        else if (m_RSTFound != null)
        {
            MthCardBase         cardStart   = CloneWithResetLocalPos (m_CardStart);

            if (m_IsNonAutoFinished)
            {
                if (m_RSTFound.m_AssociatedCard.GetVisibleCardRect().x < m_RSTFound.m_SnapToSee.GetVisibleCardRect().x)
                {
                    m_GauffreFromLeft = false;
                }
            }

            res = TransformCardIntoGroupMult (m_RSTFound.m_AssociatedCard, cardStart, m_GauffreFromLeft);
            m_LNonAutoCardDone.Add(res);
        }


        m_NbNonAutoDone ++;
        // Reaching the count of placements to do ends the guided mode; the move is counted once
        // and the floating deck card stops.
        m_IsNonAutoFinished = (m_NbNonAutoDone >= m_NbNonAutoToDo);

        if (m_IsNonAutoFinished) MthLevelInst.AddAMove();

        if (m_IsNonAutoFinished) m_DeckCardWantsToGo.EndAction();

        bool    continuation = true;
        // Removing items while looping over a foreach is not allowed, so each removal restarts the
        // scan until no target for the used card is left.
        while (continuation)
        {
            continuation = false;
            foreach (RlSnapTarget snap in m_LSnapTarget)
            {
                // m_RSTFound is used without a null check, although the branches above allow it to
                // be null.
                if ((snap.m_AssociatedCard == m_RSTFound.m_AssociatedCard) || 
                    (snap.m_AssociatedCard == m_LastSelected) || 
                    (snap.m_AssociatedCard == res))
                {
                    m_LSnapTarget.Remove(snap);
                    continuation = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Keeps one active target per associated card, the first met when scanning in the gauffre
    /// direction, and puts a "Gauffre" placeholder card into the board for each target that stays
    /// active.
    /// </summary>
    private void MarkGauffre()
    {
        List <MthCardBase> lmcb = new List<MthCardBase>();

        // If someone is a Gauffre and there is 2 targets for him, the left target 
        // (for m_KSide == LEFT) is inactive.
        int     index = m_LSnapTarget.Count - 1;
        int     limit = -1;
        int     step  = -1;

        if (m_GauffreFromLeft)
        {
            index = 0;
            limit = m_LSnapTarget.Count;
            step  = 1;
        }
     
        for (int i=index; i!=limit; i+= step)
        {
            RlSnapTarget    rst = m_LSnapTarget[i];
            rst.m_IsGauffre     = false;
            rst.m_IsActive      = false;
            if (lmcb.Find (delegate(MthCardBase mcb0) { return mcb0 == rst.m_AssociatedCard; }) == null)
            {
                lmcb.Add (rst.m_AssociatedCard);
                rst.m_IsGauffre = true;
                rst.m_IsActive = true;
            }
        }

        // For all targets that can be actives, we have to create a Gauffre
        foreach (RlSnapTarget rst in m_LSnapTarget)
        {
            if (rst.m_IsActive)
            {
                MthCardBase         mcb = rst.m_AssociatedCard;
                MthCardEltStr       egfe = new MthCardEltStr("Gauffre", MthCardPto.CardType.Pokemon);

                if (mcb.GetType().Equals(typeof(MthCardGroupMult)))
                {
                    MthCardGroupMult    res = (MthCardGroupMult) mcb;
                    // In a Mult case, after a card or before. It is easy to see which one is positiv or not
                    // see the CanIDDMagicCalculi for more informations.
                    if (GetType().Equals(typeof(RlRuleDeckToDiv)))
                    {
                        res.Add (egfe, false, m_GauffreFromLeft);
                    }
                    else
                    {
                        res.Add (egfe, true, m_GauffreFromLeft);
                    }
                }
                else
                {
                    // The Gauffre in a Div case, or a Mult case with just one on the branch
                    MthCardGroupMult res = TransformCardIntoGroupMult(mcb, egfe, m_GauffreFromLeft);
                }
                // From now on the target points at the placeholder, so a manual drop later
                // replaces that placeholder card.
                rst.m_AssociatedCard    = egfe;
                rst.m_SnapToSee         = egfe;
            }
        }
    }

    public override bool ExecuteNonAutoDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card) 
    {
        m_CardStart.m_IsPhantom = false;
        return false;
    }

    public override bool ExecuteNonAutoSnappingDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card) 
    {
        m_CardStart.m_IsPhantom = false;
        MthCardBase         res = null;
        if (m_RSTFound == null) return false;

        MthCardBase         cardStart   = m_CardStart.Clone();
        // Swaps the placeholder for a copy of the deck card directly in its parent.
        m_RSTFound.m_SnapToSee.m_Parent.ReplaceChild (m_RSTFound.m_SnapToSee, cardStart);

        ActionPlaySound     ac          = ActionPlaySound.CreatePlaySoundDefault ("Sons/SndEff_D_DeckToMult");
        StartAction (ac);

        m_RSTFound.m_IsActive = false;

        // Once no active target is left, the move is counted and the rule resets.
        if (!IsOneActivTarget())
        {
            MthLevelInst.AddAMove();
            Abort();
        }
        return true;
    }

    private static MthCardBase CloneWithResetLocalPos(MthCardBase _Card)
    {
        MthCardBase         cardStart   = _Card.Clone();
        cardStart.m_WhereLocal.x = 0;
        cardStart.m_WhereLocal.y = 0;
        return cardStart;
    }

    private ActionBase      CreateShowOneSolutionAction(RlSnapTarget rst, bool _PlaySound)
    {
        MthCardGroupMult    res = null;
        ActionSerie         asr = new ActionSerie();
        
        // Is card already used (by an Empty for example) ?
        if (IsCardAlreadyDone(rst.m_AssociatedCard)) return null;
        // If somone is showing the hand and the move to the exact location
        MthCardBase         cardStart   = CloneWithResetLocalPos(m_CardStart);

        Vector2     gotoTarg    = rst.m_SnapToSee.GetGlobalPos ();
        Vector2     whereCard   = m_CardStart.GetGlobalPos ();
        
        // A hand appears over the deck card, slides with a copy of the card to the target, and
        // then stays there for a moment before the card is added to the group.
        ActionShowTexture   asthand     = new ActionShowTexture (whereCard + new Vector2(PrefMgr.m_CardSize / 2.0f, PrefMgr.m_CardSize / 2.0f), PrefMgr.GetCardZoomVector(), RlRuleMgr.m_Inst.m_NonAutoHand, 0.3f);
        asthand.SetStartingPos(RlRuleMgr.m_Inst.m_PosHandWaiting);

        ActionParallel      par         = new ActionParallel();
        float               timeToAnim  = 0.5f;
        ActionShowTexture   asthand2    = new ActionShowTexture (gotoTarg + new Vector2(PrefMgr.m_CardSize / 2.0f, PrefMgr.m_CardSize / 2.0f), PrefMgr.GetCardZoomVector(), RlRuleMgr.m_Inst.m_NonAutoHand, timeToAnim);
        asthand2.SetStartingPos(whereCard + new Vector2(36, 36));
        ActionShowTexture   asc         = new ActionShowTexture (gotoTarg, PrefMgr.GetCardZoomVector(), cardStart.m_Tex, timeToAnim);
        asc.SetStartingPos(whereCard);
        par.AddAction (asc);
        par.AddAction (asthand2);

        ActionParallel      par2        = new ActionParallel();
        ActionShowTexture   asthand3    = new ActionShowTexture (gotoTarg + new Vector2(PrefMgr.m_CardSize / 2.0f, PrefMgr.m_CardSize / 2.0f), PrefMgr.GetCardZoomVector(), RlRuleMgr.m_Inst.m_NonAutoHand, 0.3f);
        ActionShowTexture   asc2        = new ActionShowTexture (gotoTarg, PrefMgr.GetCardZoomVector(), cardStart.m_Tex, 0.3f);
        par2.AddAction (asc2);
        par2.AddAction (asthand3);

        asr.AddAction (asthand);
        asr.AddAction (par);
        asr.AddAction (par2);
        if (_PlaySound) asr.AddAction (ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_D_DeckToMult"));

        // A plain term is first wrapped into a Mult group, with no card added, so ActionAddToGroup
        // always gets a group to add to.
        if (rst.m_AssociatedCard.GetType().Equals (typeof(MthCardGroupMult)))
        {
            res = (MthCardGroupMult) rst.m_AssociatedCard;
            m_LNonAutoCardDone.Add(res);
        }
        else
        {
            m_LNonAutoCardDone.Add(rst.m_AssociatedCard);
            res = TransformCardIntoGroupMult (rst.m_AssociatedCard, null, false);
        }

        ActionAddToGroup    aatg    = new ActionAddToGroup (cardStart, m_IsPositiv, res);
        asr.AddAction(aatg);

        return asr;
    }
    public override void       ShowSolution()
    {
        if (m_CardStart != null) m_CardStart.m_IsPhantom = false;
        ActionCounter       acstart = new ActionCounter(true, RlRuleMgr.m_Inst.m_ShowHandCounter);
        ActionCounter       acstop  = new ActionCounter(false, RlRuleMgr.m_Inst.m_ShowHandCounter);

        ActionSerie     asr = new ActionSerie ();
        ActionParallel  par = new ActionParallel ();

        #region Shows the two hands and the card dragged and dropped
        asr.AddAction (acstart);
        #endregion

        bool            playNote    = true;

        #region Some Rects where selected. Played in the reverse order to see field Mult first, then the Mult.
        // The targets are run in reverse so the field Mult groups are shown before the last Mult.
        for (int i=m_LNonAutoSnapTarget.Count - 1; i >= 0; i--)
        {
            RlSnapTarget    rst = m_LNonAutoSnapTarget[i];
            ActionBase      ab  = CreateShowOneSolutionAction (rst, playNote);

            // We don't play the first move. The hands or empty cards can cause problem with the first sound play.
            playNote = false;

            // If an ActionBase that is null has been added into an ActionParallel,
            // the time is to increase. To don't show too much nothing, don't add
            // if it is null.
            if (ab != null) par.AddAction (ab);
        }
        #endregion
        
        asr.AddAction (par);

        #region Remove the two hands
        asr.AddAction(acstop);
        #endregion

        #region Only one action that blocks the input stuff when all was played.
        // The input block sits last in the series, so it only acts once the hand animation has
        // finished.
        ActionBlockInput    ab2 = new ActionBlockInput (m_Name);
        asr.AddAction(ab2);
        #endregion

        StartAction(asr);
        m_IsNonAutoFinished = true;

        m_DeckCardWantsToGo.EndAction();
    }

    public void UpdateDeckCardWantsToGo()
    {
        if (!m_IsNonAutoFinished && m_DeckCardWantsToGo != null) m_DeckCardWantsToGo.DoAction();
    }

    public override void Abort()
    {
        if (!m_IsNonAutoFinished && m_DeckCardWantsToGo != null) m_DeckCardWantsToGo.EndAction();
        // Always ends out of guided mode, even when no guided action was running.
        m_IsNonAutoFinished = true;
        base.Abort();
    }
}
