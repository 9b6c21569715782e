/*
 * Builds card animations as ActionSerie chains, shared by the sub-level win subclasses. They are a
 * straight move to the screen centre, a curved flight that ends by destroying the card, a
 * squash-and-stretch blurp, and a parabola to any destination. Nothing runs here; callers start
 * and step the returned actions. ActionAnimWinSousLevel1 steps a state machine from OnGUI. The
 * winning card moves to the centre and waits 0.5 s, then every other card of the equation line
 * flies into it with staggered starts, and finally it plays the blurp.
 */
using UnityEngine;

public class ActionAnimWinSousLevel : ActionCardBase
{
    public ActionAnimWinSousLevel()
    {

    }

    public ActionCardGoTo CreateAnimGoToCenter(MthCardBase mcb)
    {
        Vector2 Where = new Vector2();
        Where.x = GUIUtil.IpadScreen.x / 2 - mcb.m_WhereGlobal.width / 2 + mcb.m_DecalCardX / 2;
        // Same centring as the card's size and offsets give, but 100 units higher.
        Where.y = GUIUtil.IpadScreen.y / 2 - mcb.m_WhereGlobal.height / 2 + mcb.m_DecalCardY / 2 - 100;


        ActionCardGoTo act = new ActionCardGoTo(mcb, Where, 800f);
        return act;
    }

    public ActionSerie CreateAnimGoToCenterCurb(MthCardBase mcb)
    {
        Vector2 Where = new Vector2();
        Where.x = GUIUtil.IpadScreen.x / 2 - mcb.m_WhereGlobal.width / 2 + mcb.m_DecalCardX / 2;
        Where.y = GUIUtil.IpadScreen.y / 2 - mcb.m_WhereGlobal.height / 2 + mcb.m_DecalCardY / 2 - 100;
        // The start point is the card's current global position; the curve is made of three lifted
        // control points between it and the centre.
        Vector2 p0 = mcb.GetGlobalPos();
        ActionSerie actControlPoint; 

        actControlPoint = new ActionSerie();
        ActionPlaySound sndBreak = ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_CardsToBox");
        actControlPoint.AddAction(sndBreak);


        float fDeltaX;
        float fDeltaY;
        Vector2 WhereP;

        float FirstFloat = 0.25f;
        //first
        fDeltaX = (1-FirstFloat) * p0.x + FirstFloat* Where.x;
        fDeltaY = (1-FirstFloat) * p0.y + FirstFloat* Where.y;
        WhereP.x = fDeltaX;
        WhereP.y = fDeltaY-25; 
        actControlPoint.AddAction(new ActionCardGoTo(mcb, WhereP, 400f));
        //2nd
        float fSecondFloat = 0.5f;
        fDeltaX = (1 - fSecondFloat) * p0.x + fSecondFloat * Where.x;
        fDeltaY = (1 - fSecondFloat) * p0.y + fSecondFloat * Where.y;
        WhereP.x = fDeltaX;
        WhereP.y = fDeltaY-40;        
        actControlPoint.AddAction(new ActionCardGoTo(mcb, WhereP, 500f));

        //3rd
        float fThirdFloat = 0.75f;
        fDeltaX = (1 - fThirdFloat) * p0.x + fThirdFloat * Where.x;
        fDeltaY = (1 - fThirdFloat) * p0.y + fThirdFloat * Where.y;
        WhereP.x = fDeltaX;
        WhereP.y = fDeltaY-25;        
        actControlPoint.AddAction(new ActionCardGoTo(mcb, WhereP, 600f));

        // The card is destroyed once it reaches the centre, so this serie consumes it.
        actControlPoint.AddAction(new ActionCardGoTo(mcb, Where, 700f));
        actControlPoint.AddAction(new ActionCardDestroy(mcb));
        return actControlPoint;         
    }

    public ActionSerie CreateActionBlurp(MthCardBase mcb)
    {
        ActionSerie actBlurp = new ActionSerie();
        ActionPlaySound act = ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_DragonEats");
        actBlurp.AddAction(act); 

        // Eight zooms, each passed 0.1, alternating wide, squashed and tall shapes, all multiplied
        // by the global card zoom. The last one restores 1 x 1, so the card ends at its normal
        // zoom.
        float flEat = 0.1f;
        actBlurp.AddAction(new ActionCardZoom(mcb, new Vector2(1.22f, 1f) * PrefMgr.m_CardZoomFactor, flEat));
        actBlurp.AddAction(new ActionCardZoom(mcb, new Vector2(0.9f, 0.9f) * PrefMgr.m_CardZoomFactor, flEat));
        actBlurp.AddAction(new ActionCardZoom(mcb, new Vector2(1f, 1.22f) * PrefMgr.m_CardZoomFactor, flEat));
        actBlurp.AddAction(new ActionCardZoom(mcb, new Vector2(1f, 1f) * PrefMgr.m_CardZoomFactor, flEat));
        actBlurp.AddAction(new ActionCardZoom(mcb, new Vector2(1.22f, 1f) * PrefMgr.m_CardZoomFactor, flEat));
        actBlurp.AddAction(new ActionCardZoom(mcb, new Vector2(0.9f, 0.9f) * PrefMgr.m_CardZoomFactor, flEat));
        actBlurp.AddAction(new ActionCardZoom(mcb, new Vector2(1f, 1.22f) * PrefMgr.m_CardZoomFactor, flEat));
        actBlurp.AddAction(new ActionCardZoom(mcb, new Vector2(1f, 1f) * PrefMgr.m_CardZoomFactor, flEat));

        return actBlurp;
    }


    public  ActionSerie CreateAnimGoToPosParabola(MthCardBase mcb, Vector2 _PosDst, float _Height, float _SpeedStart, float _SpeedEnd)
    { 
        Vector2 p0 ;
        // Starts from the top-left of m_WhereGlobal, whereas CreateAnimGoToCenterCurb starts from
        // GetGlobalPos.
        p0.x = mcb.m_WhereGlobal.x;
        p0.y = mcb.m_WhereGlobal.y;
        ActionSerie act;
        Vector2 WhereP;

        act = new ActionSerie();
        ActionPlaySound sndBreak = ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_CardsToBox");
        act.AddAction(sndBreak);


        float fDeltaX;
        float fDeltaY;

        float FirstFloat = 0.25f;
        //first
        fDeltaX = (1 - FirstFloat) * p0.x + FirstFloat * _PosDst.x;
        fDeltaY = (1 - FirstFloat) * p0.y + FirstFloat * _PosDst.y;
        WhereP.x = fDeltaX;
        // The lift follows 5/8, 1 and 5/8 of _Height at the 25/50/75% points; with _Height 40 that
        // is 25, 40 and 25 units.
        WhereP.y = fDeltaY - _Height * 5/8;
        act.AddAction(new ActionCardGoTo(mcb, WhereP, _SpeedStart));
        //2nd
        float fSecondFloat = 0.5f;
        fDeltaX = (1 - fSecondFloat) * p0.x + fSecondFloat * _PosDst.x;
        fDeltaY = (1 - fSecondFloat) * p0.y + fSecondFloat * _PosDst.y;
        WhereP.x = fDeltaX;
        WhereP.y = fDeltaY - _Height;
        // Leg speeds blend linearly from _SpeedStart to _SpeedEnd: with 400 and 600, the four legs
        // run at 400, about 467, about 533 and 600.
        act.AddAction(new ActionCardGoTo(mcb, WhereP, _SpeedEnd / 3f + _SpeedStart * 2 / 3));

        //3rd
        float fThirdFloat = 0.75f;
        fDeltaX = (1 - fThirdFloat) * p0.x + fThirdFloat * _PosDst.x;
        fDeltaY = (1 - fThirdFloat) * p0.y + fThirdFloat * _PosDst.y;
        WhereP.x = fDeltaX;
        WhereP.y = fDeltaY - _Height * 5 / 8;
        act.AddAction(new ActionCardGoTo(mcb, WhereP, _SpeedEnd * 2 / 3 + _SpeedStart / 3));

        // Unlike the curve to the centre, the card is left in place at _PosDst.
        act.AddAction(new ActionCardGoTo(mcb, _PosDst, _SpeedEnd));
        return act; 
    }


}





public class ActionAnimWinSousLevel1 : ActionAnimWinSousLevel
{
    private enum State
    {
        Goto,
        FirstWait,
        AttractFood,
        Eat,
        Wait
    }

    private ActionAnimWinSousLevel1.State m_State;
    private ActionCardGoTo m_ActionGoto;
    private ActionParallel m_ActionAttractFood;
    private ActionWait m_ActionEat;
    private ActionWait m_ActionWait;
    private ActionSerie m_ActionBlurp;
   
    public ActionAnimWinSousLevel1()
    {
    }

    private ActionParallel CreateActionAttractFood()
    { 
        ActionParallel ActAllAttract = new ActionParallel();
        ActionSerie ActAttract;

        float CountTime = 0f;

        MthCardLine mcl = MthLevelInst.m_Instance.GetEqtLine();

        // Every card on both sides of the current equation line except m_Card is pulled in. Each
        // gets its own serie, so the staggered waits of 0.1, 0.2, 0.3 s and so on run side by
        // side.
        foreach (MthCardGroupBase.EqtGroupElt E in mcl.m_LeftSide.m_LEqtGroupElt)
        {
            if (E.m_Value != m_Card)
            {
                CountTime += 1f;
                ActAttract = new ActionSerie();
                ActAttract.AddAction(new ActionWait(CountTime / 10));
                ActAttract.AddAction(CreateAnimGoToCenterCurb(E.m_Value));
                ActAllAttract.AddAction(ActAttract);
            }
        }
        foreach (MthCardGroupBase.EqtGroupElt E2 in mcl.m_RightSide.m_LEqtGroupElt)
        {
            if (E2.m_Value != m_Card)
            {
                CountTime += 1f;
                ActAttract = new ActionSerie();
                ActAttract.AddAction(new ActionWait(CountTime / 10));
                ActAttract.AddAction(CreateAnimGoToCenterCurb(E2.m_Value));
                ActAllAttract.AddAction(ActAttract);
            }
        }
        return ActAllAttract;
    }

    public override void StartAction()
    {
        m_ActionGoto = CreateAnimGoToCenter(m_Card);
        m_State = ActionAnimWinSousLevel1.State.Goto;
        // Static flag read through MthCardLineList; cleared here so the equal sign is hidden while
        // the animation plays.
        MthCardLineList.m_ShowEqual = false;
    }


    public override bool OnGUI()
    {
        switch (m_State)
        {
            // Each finished phase builds the next one; OnGUI returns true until the final wait
            // reports done.
            case ActionAnimWinSousLevel1.State.Goto:
                if (!m_ActionGoto.DoAction())
                {
                    m_State = ActionAnimWinSousLevel1.State.FirstWait;
                    m_ActionWait = new ActionWait(0.5f);
                }
                break;
            case ActionAnimWinSousLevel1.State.FirstWait:
                if (!m_ActionWait.DoAction())
                {
                    m_State = ActionAnimWinSousLevel1.State.AttractFood;
                    m_ActionAttractFood = CreateActionAttractFood();
                    m_ActionAttractFood.StartAction(); 
                }
                break;
            case ActionAnimWinSousLevel1.State.AttractFood:
                if (!m_ActionAttractFood.DoAction())
                {
                    m_State = ActionAnimWinSousLevel1.State.Eat;
                    // The blurp runs on m_Card, which stays at the centre while the other cards
                    // are destroyed on arrival.
                    m_ActionBlurp = CreateActionBlurp(m_Card);
                    m_ActionBlurp.StartAction();
                }
                break;
            case ActionAnimWinSousLevel1.State.Eat:
                if (!m_ActionBlurp.DoAction())
                {
                    m_State = ActionAnimWinSousLevel1.State.Wait;
                    m_ActionWait = new ActionWait(0f);
                    m_ActionWait.StartAction();
                }
                break;
            case ActionAnimWinSousLevel1.State.Wait:
                return m_ActionWait.DoAction();
        }
        return true;
    }
}
