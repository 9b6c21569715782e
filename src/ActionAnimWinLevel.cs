/*
 * Moves the action's card to the middle of the reference screen at speed 800, then holds for 1.5
 * s. DoAction returns true while either phase is running and false once the hold is over.
 */
using UnityEngine;

public class ActionAnimWinLevel : ActionCardBase
{
    private enum State
    {
        Goto,
        Explose
    }

    private GameObject TheFond;
    private float m_StartExplosion;
    private ActionAnimWinLevel.State m_State;
    private ActionCardGoTo m_ActionGoto;

    
    public ActionAnimWinLevel()
    {
    }

    public override void StartAction()
    {
        Vector2 Where = new Vector2();
        // Top-left corner that centres the card, shifted by half of its m_DecalCardX and
        // m_DecalCardY offsets.
        Where.x = GUIUtil.IpadScreen.x / 2 - m_Card.m_WhereGlobal.width / 2 + m_Card.m_DecalCardX / 2;
        Where.y = GUIUtil.IpadScreen.y / 2 - m_Card.m_WhereGlobal.height / 2 + m_Card.m_DecalCardY / 2;

        m_ActionGoto = new ActionCardGoTo(m_Card, Where, 800f);
        m_State = ActionAnimWinLevel.State.Goto;
    }

    public override bool DoAction()
    {
        switch (m_State)
        { 
            case ActionAnimWinLevel.State.Goto:
                // When the move reports done, the hold timer starts counting from now.
                if (!m_ActionGoto.DoAction())
                {
                    m_State = ActionAnimWinLevel.State.Explose;
                    m_StartExplosion = Time.time;
                }
                break;
            case ActionAnimWinLevel.State.Explose:
                float tim = Time.time - m_StartExplosion;
                if (tim > 1.5f)
                {
                    return false;
                }
                break;
        }
        return true;
    }
}
