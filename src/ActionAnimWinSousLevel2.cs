/*
 * After a sub-level is solved, rebuilds the reference solution on the empty side of the board and
 * marks the player's wrong cards. OnGUI fades the "Fond" background while the winning card moves
 * to the centre and waits 1.5 s. It then runs one parallel action built by
 * CreateActionExpulseFood, and ends after another 1.5 s or on a tap anywhere. Found cards are
 * cloned and flown to mirrored positions with a win particle. Missed cards are cloned from the
 * best solution and flown to free spots, and wrong cards get a lose particle.
 * MthLevelResult.m_Inst supplies every list used.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActionAnimWinSousLevel2 : ActionAnimWinSousLevel
{
    private enum State
    {
        Goto,
        FirstWait,
        AttractFood,
        Eat,
        Wait
    }

    private ActionAnimWinSousLevel2.State m_State;
    private ActionCardGoTo m_ActionGoto;
    private ActionParallel m_ActionAttractFood;
    private ActionWait m_ActionEat;
    private ActionWait m_ActionWait;

    private GameObject TheFond;
    private MthLevelResult m_LevRes;

    /// <summary>
    /// Rects already claimed on the empty side; GetEmptyPos picks spots away from them, so the list
    /// is cleared and refilled on each build, and the order of filling matters.
    /// </summary>
    private List<Rect> m_LRect = new List<Rect>();

    
    public ActionAnimWinSousLevel2()
    {
        // Looked up once at construction, so the "Fond" object and the MthLevelResult instance
        // must exist when this action is created.
        TheFond = GameObject.Find("Fond");
        m_LevRes = MthLevelResult.m_Inst;
    }

    public override void StartAction()
    {       
        m_ActionGoto = CreateAnimGoToCenter(m_Card);
        m_State = ActionAnimWinSousLevel2.State.Goto;
    }

    private ActionParallel CreateActionExpulseAndWin()
    {
        ActionParallel ActAll = new ActionParallel();
        ActAll.AddAction(CreateActionExpulseFood());
        return ActAll;
    }

    private Vector2 GetEmptyPos()
    {
        Vector2 PowerPnt;
        // Searches the board rect selected by m_CaisseIsOnLeftSide for the point furthest from the
        // claimed rects.
        if (m_LevRes.m_CaisseIsOnLeftSide)
        {
            PowerPnt = DplMgr.FindFurtherPosition(MthBoard.m_Instance.m_RectBoard1, m_LRect);
        }
        else
        {
            PowerPnt = DplMgr.FindFurtherPosition(MthBoard.m_Instance.m_RectBoard2, m_LRect);
        }
        // With a zero-height first board, the chosen spot is raised by half a card.
        if (MthBoard.m_Instance.m_RectBoard1.height == 0)
        {
            PowerPnt.y -= PrefMgr.m_CardSize / 2;
        }
        return PowerPnt;
    }

    private ActionParallel CreateActionExpulseFood()
    {
        ActionParallel ActAllMove = new ActionParallel();
        ActionSerie ActMove;

        // One counter across all three loops, so each animated card starts half a second after the
        // previous one. For example, two found, one missed and one wrong card wait 0, 0.5, 1.0 and
        // 1.5 s.
        float CountTime = 0f;

        GameObject goWin = GameObject.Find("ParticleWin");

        GameObject goLoose = GameObject.Find("ParticleLoose");
        m_LRect.Clear();

        for (int i = 0; i < m_LevRes.m_LFound.Length; ++i)
        {
            if (m_LevRes.m_LFound[i] != null)
            {
                // Works on a clone; the player's card itself is left where it is.
                MthCardBase card = m_LevRes.m_LFound[i].Clone();
                // The target is the mirror of the card's top-right local corner. Its rect is
                // stored centred on that point so later GetEmptyPos calls avoid it.
                Vector2 WhereSymetry = MthBoard.m_Instance.GetMirrorPos(new Vector2(card.m_WhereLocal.x + card.m_WhereLocal.width, card.m_WhereLocal.y));
                Vector2 GlobalSize = card.GetGlobalSize(); 
                m_LRect.Add(new Rect(WhereSymetry.x - (GlobalSize.x/2), WhereSymetry.y - (GlobalSize.y/2), GlobalSize.x, GlobalSize.y));
                // The particle position is the original card's centre, taken before the clone is
                // moved.
                Vector2 p0 = new Vector2(card.m_WhereLocal.x + card.m_WhereLocal.width/2, card.m_WhereLocal.y + card.m_WhereLocal.height / 2);

                // The clone starts at the same spot CreateAnimGoToCenter uses, where the winning
                // card sits.
                card.m_WhereLocal.x = GUIUtil.IpadScreen.x / 2 - card.m_WhereGlobal.width / 2 + card.m_DecalCardX / 2;
                card.m_WhereGlobal.x = GUIUtil.IpadScreen.x / 2 - card.m_WhereGlobal.width / 2 + card.m_DecalCardX / 2;
                card.m_WhereLocal.y = GUIUtil.IpadScreen.y / 2 - card.m_WhereGlobal.height / 2 + card.m_DecalCardY / 2 - 100;
                card.m_WhereGlobal.y = GUIUtil.IpadScreen.y / 2 - card.m_WhereGlobal.height / 2 + card.m_DecalCardY / 2 - 100;

                // m_LFound and m_BestSolution.m_LEqtGroupElt are read at the same index, so the
                // sign comes from the matching best-solution element.
                m_LevRes.m_EmptySide.Add(card, m_LevRes.m_BestSolution.m_LEqtGroupElt[i].m_Positiv, false); 

                ActMove = new ActionSerie();
                ActMove.AddAction(new ActionWait(CountTime / 2f));
                ActMove.AddAction(CreateAnimGoToPosParabola(card, WhereSymetry, 40f, 400f, 600f));
                // effect win
                ActionParallel actParticle = new ActionParallel();
                // Prefab copies are made now, at build time, and ActionParticle shows them at p0
                // for 0.5 s once the flight is over.
                GameObject Instantiated = (GameObject)GameObject.Instantiate(goWin, Vector3.zero, Quaternion.identity);
                actParticle.AddAction(new ActionParticle(Instantiated, 0.5f, p0));
                ActMove.AddAction(actParticle);

                ActAllMove.AddAction(ActMove);
                CountTime++;
            }
        }
        for (int i = 0; i < m_LevRes.m_LFound.Length; ++i)
        {
            if (m_LevRes.m_LFound[i] == null)
            {
                // Missing entries are filled from the best solution and sent to a free spot, found
                // only after all found cards have claimed theirs.
                MthCardBase card = m_LevRes.m_BestSolution.m_LEqtGroupElt[i].m_Value.Clone();
                Vector2 WhereSymetry = GetEmptyPos();
                Vector2 GlobalSize = card.GetGlobalSize();
                m_LRect.Add(new Rect(WhereSymetry.x - (GlobalSize.x/2), WhereSymetry.y - (GlobalSize.y/2), GlobalSize.x, GlobalSize.y));

                card.m_WhereLocal.x = GUIUtil.IpadScreen.x / 2 - card.m_WhereGlobal.width / 2 + card.m_DecalCardX / 2;
                card.m_WhereGlobal.x = GUIUtil.IpadScreen.x / 2 - card.m_WhereGlobal.width / 2 + card.m_DecalCardX / 2;
                card.m_WhereLocal.y = GUIUtil.IpadScreen.y / 2 - card.m_WhereGlobal.height / 2 + card.m_DecalCardY / 2 - 100;
                card.m_WhereGlobal.y = GUIUtil.IpadScreen.y / 2 - card.m_WhereGlobal.height / 2 + card.m_DecalCardY / 2 - 100;


                m_LevRes.m_EmptySide.Add(card, m_LevRes.m_BestSolution.m_LEqtGroupElt[i].m_Positiv, false);

                ActMove = new ActionSerie();
                ActMove.AddAction(new ActionWait(CountTime / 2f));
                ActMove.AddAction(CreateAnimGoToPosParabola(card, WhereSymetry, 40f, 400f, 600f));

                ActAllMove.AddAction(ActMove);
                CountTime++;
            }
        }
        // m_LIsGood is indexed like m_PlayerSolution; each wrong card stays put and gets a 2.5 s
        // lose particle at its centre.
        for (int i = 0; i < m_LevRes.m_LIsGood.Length; ++i)
        {
            if (m_LevRes.m_LIsGood[i] == false)
            {
                MthCardBase card = m_LevRes.m_PlayerSolution.m_LEqtGroupElt[i].m_Value;
                Vector2 p0 = new Vector2(card.m_WhereLocal.x + card.m_WhereLocal.width / 2, card.m_WhereLocal.y + card.m_WhereLocal.height / 2);

                ActMove = new ActionSerie();
                ActMove.AddAction(new ActionWait(CountTime / 2f));

                GameObject Instantiated = (GameObject)GameObject.Instantiate(goLoose, Vector3.zero, Quaternion.identity);
                ActMove.AddAction(new ActionParticle(Instantiated, 2.5f, p0));

                ActAllMove.AddAction(ActMove);
                CountTime++;
            }
        }
        return ActAllMove;
    }


    public override bool OnGUI()
    {
        switch (m_State)
        {
            case ActionAnimWinSousLevel2.State.Goto:
                // Fades the background by 1 alpha per second while alpha is above 0.1, so it stops
                // near 0.1 rather than at 0.
                if (TheFond.guiTexture.color.a > 0.1f)
                {
                    Color c = TheFond.guiTexture.color;
                    c.a -= 1f*Time.deltaTime;
                    TheFond.guiTexture.color = c;
                }
                if (!m_ActionGoto.DoAction())
                {
                    m_State = ActionAnimWinSousLevel2.State.FirstWait;
                    m_ActionWait = new ActionWait(1.5f);
                }
                break;
            case ActionAnimWinSousLevel2.State.FirstWait:
                if (!m_ActionWait.DoAction())
                {
                    m_State = ActionAnimWinSousLevel2.State.AttractFood;
                    m_ActionAttractFood = CreateActionExpulseAndWin();
                    m_ActionAttractFood.StartAction();
                }
                break;
            case ActionAnimWinSousLevel2.State.AttractFood:
                if (!m_ActionAttractFood.DoAction())
                {
                    m_State = ActionAnimWinSousLevel2.State.Wait;
                    m_ActionWait = new ActionWait(1.5f);
                    m_ActionWait.StartAction();
                }
                break;
            case ActionAnimWinSousLevel2.State.Wait:
                // A tap anywhere ends the animation early; otherwise it ends when the 1.5 s wait
                // does.
                if (MouseFinger.TestButton(new Rect(0,0,Screen.width,Screen.height)))
                {
                    return false;
                }
                return m_ActionWait.DoAction();
        }
        return true;
    }
}
