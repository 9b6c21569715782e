/*
 * Ends a sub-level by feeding the player's correct cards into the winning card and removing the
 * wrong ones, each with a rising text. OnGUI moves the card to the centre, then runs one parallel
 * action from CreateActionAttractAndEatFood, stepping both its OnGUI and its DoAction every frame.
 * A short victory clip plays when that action completes. MthLevelResult.m_Inst tells which player
 * cards were right.
 */
using System;
using UnityEngine;

public class ActionAnimWinSousLevel3 : ActionAnimWinSousLevel
{
    private enum State
    {
        Goto,
        FirstWait,
        AttractFood,
        Eat,
        Wait
    }

    private ActionAnimWinSousLevel3.State m_State;
    private ActionCardGoTo m_ActionGoto;
    private ActionParallel m_ActionAttractFood;
    private ActionWait m_ActionEat;
    private ActionWait m_ActionWait;
    private ActionSerie m_ActionBlurp;
    private MthLevelResult m_LevRes;


    public ActionAnimWinSousLevel3()
    {
        m_LevRes = MthLevelResult.m_Inst;
    }

    private ActionParallel CreateActionAttractAndEatFood(MthCardBase _Card)
    {
        ActionParallel ActAllAttract = new ActionParallel();
        float CountTime = 0f;
        int CountBad = 0;
        int i;
        bool OneBluped = false;
        // Both loops stop at the shorter of m_LIsGood and the player's element list, so the two
        // stay index-aligned; null elements are skipped.
        for (i=0; i<m_LevRes.m_LIsGood.Length && i < m_LevRes.m_PlayerSolution.m_LEqtGroupElt.Count; ++i)
        {
            if (m_LevRes.m_LIsGood[i] == true)
            {
                MthCardGroupBase.EqtGroupElt E = m_LevRes.m_PlayerSolution.m_LEqtGroupElt[i];
                if (E == null)
                {
                    continue;
                }
                ActionSerie ActAttract = new ActionSerie();
                // Good cards start their curves 0.1 s apart. The single blurp on _Card is added as
                // its own parallel branch alongside the first good card, so it begins at once.
                CountTime += 1f;
                ActAttract.AddAction(new ActionWait(CountTime / 10));
                ActAttract.AddAction(CreateAnimGoToCenterCurb(E.m_Value));
                ActAllAttract.AddAction(ActAttract);

                if (!OneBluped)
                {
                    ActAllAttract.AddAction(CreateActionBlurp(_Card));
                    OneBluped = true;
                }
            }
        }



        // Wrong cards come after all good ones because CountTime now holds the good count. With 3
        // good cards, the first wrong card waits 0.3 + 1 + 0.3 = 1.6 s and the next waits 1.9 s.
        for (i = 0; i < m_LevRes.m_LIsGood.Length && i < m_LevRes.m_PlayerSolution.m_LEqtGroupElt.Count; ++i)
        {
            if (m_LevRes.m_LIsGood[i] == false)
            {
                MthCardGroupBase.EqtGroupElt E = m_LevRes.m_PlayerSolution.m_LEqtGroupElt[i];
                if (E == null)
                {
                    continue;
                }
                MthCardBase card = E.m_Value;
                Vector2 p0 = new Vector2(card.m_WhereLocal.x + card.m_WhereLocal.width / 2, card.m_WhereLocal.y + card.m_WhereLocal.height / 2);

                int SizeFont = 3;
                String str = TextMgr.Get("Play.UselessCard");
                Vector2 DMove = FontMgr.GetFontTitle(SizeFont).label.CalcSize(new GUIContent(str));
                // The text starts with its bottom-right corner at the card's centre, measured with
                // the size-3 title font.
                Vector2 DMove2 = p0 - DMove;

                ActionSerie ActAttract = new ActionSerie();
                CountBad += 1;
                ActAttract.AddAction(new ActionWait(CountBad * 0.3f + 1f + CountTime / 10));
                ActAttract.AddAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_WrongSolution-3000"));
                ActAttract.AddAction(new ActionCardDestroy(card));
                // Floats 100 units up with 1 passed as its time; the second target's alpha is 0,
                // so the text fades as it rises. str is already the text from TextMgr.Get, and
                // m_UseTextMgr is off.
                ActionShowText txtSoluceBad = new ActionShowText(DMove2, DMove2 + new Vector2(0f, -100f), FontMgr.Type.Title, SizeFont, str, 1f);
                txtSoluceBad.m_UseTextMgr = false;
                txtSoluceBad.m_LPosTarget[1].m_Alpha = 0f;
                ActAttract.AddAction(txtSoluceBad);
                ActAllAttract.AddAction(ActAttract);
            }
        }

        return ActAllAttract;
    }

    public override void StartAction()
    {
        m_ActionGoto = CreateAnimGoToCenter(m_Card);
        m_State = ActionAnimWinSousLevel3.State.Goto;
        MthCardLineList.m_ShowEqual = false;
    }


    public override bool OnGUI()
    {
        switch (m_State)
        {
            case ActionAnimWinSousLevel3.State.Goto:
                    if (!m_ActionGoto.DoAction())
                    {
                        m_State = ActionAnimWinSousLevel3.State.FirstWait;
                        m_ActionWait = new ActionWait(0f);
                    }
                break;
            case ActionAnimWinSousLevel3.State.FirstWait:
                if (!m_ActionWait.DoAction())
                {
                    m_State = ActionAnimWinSousLevel3.State.Eat;
                    m_ActionAttractFood = CreateActionAttractAndEatFood(m_Card);
                    m_ActionAttractFood.StartAction();
                }
                break;
            case ActionAnimWinSousLevel3.State.Eat:
                // Stepped through both OnGUI and DoAction each frame, so nested actions that draw
                // get their GUI pass.
                m_ActionAttractFood.OnGUI();
                if (!m_ActionAttractFood.DoAction())
                {
                    m_State = ActionAnimWinSousLevel3.State.Wait;
                    m_ActionWait = new ActionWait(0f);
                    m_ActionWait.StartAction();
                    // The victory clip plays once, on the frame the feeding finishes, before the
                    // final wait.
                    AudioClip Vicloop = (AudioClip)Resources.Load("Sons/SndEff_A_Victory-SHORT");
                    GOMusicMgr.PlayClip2D(Vicloop, 1f); 
                }
                break;
            case ActionAnimWinSousLevel3.State.Wait:
                return m_ActionWait.DoAction();
        }
        return true;
    }
}
