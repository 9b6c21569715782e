/*
 * Removes a zero number card on a click or at drag start, with a kill animation. When the card
 * sits in a product, the whole product is destroyed, since the term is zero. If the zero was the
 * only top-level element on its side of the equation, a hidden zero is placed at the same spot and
 * revealed after a respawn animation, so that side never ends up empty.
 */
using UnityEngine;

/// <summary>
/// Tant quil y a une div a la racine ne pas le tuer.
/// </summary>
public class RlRuleKill0 : RlRuleBase
{
	public RlRuleKill0()
	{
		m_Name = "Kill0";
	}

	public override bool AcceptEvt(MouseUtil.Type _Type)
	{
		return ( _Type == MouseUtil.Type.Clic );
	}

	public override bool CanExecute(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		if(_Card == null)
		{
			return false;
		}

		if(!_Card.GetType().Equals(typeof(MthCardEltNum)))
		{
			return false;
		}

		MthCardEltNum Card = (MthCardEltNum) _Card;

		// Only a card whose value is exactly 0 qualifies; any other number falls through to false
		// here.
		if( Card.m_Value != 0 )
		{
			return false;
		}

		MthCardBase Parent = _Card.m_Parent;
		//we don't kill if the parent is a division ( the card can respawn 0, 0/a , 0/b )
		if(Parent != null)
		{
			System.Type parentType = Parent.GetType();

			// A zero directly under a sum or product qualifies. Any other parent, such as a
			// division, and a card with no parent both fall through to false.
			if(parentType.Equals(typeof(MthCardGroupAdd)) || parentType.Equals(typeof(MthCardGroupMult)))
			{
				return true;			
			}
		}

		return false;
	}

	private bool ShouldRespawnZero(MthCardBase _Card)
	{
		//Respawn 0 if this card is alone on its side
		MthCardLine Equation = MthLevelInst.m_Instance.GetEqtLine();

		// The count is of the side's top-level elements, so a zero inside a product that is alone
		// on its side also triggers the respawn.
		if(MthLevelInst.m_Instance.CardIsOnLeftBoard(_Card) && Equation.m_LeftSide.m_LEqtGroupElt.Count == 1)
		{
			return true;
		}
		else if(MthLevelInst.m_Instance.CardIsOnRightBoard(_Card) && Equation.m_RightSide.m_LEqtGroupElt.Count == 1)
		{
			return true;
		}

		return false;
	}

	public override void ExecuteDragStart(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		DestroyOrRespawn(_Card);
	}
	public override void ExecuteClic(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		DestroyOrRespawn(_Card);
	}

	private void DestroyOrRespawn(MthCardBase _Card)
	{
		// The move is counted before anything is destroyed, so it is counted whether or not a zero
		// respawns.
		MthLevelInst.AddAMove();

		bool isLastCard = ShouldRespawnZero(_Card);
		
		MthCardBase CardToDestroy = _Card;
		MthCardBase Parent = _Card.m_Parent;
		if(Parent != null && Parent.GetType().Equals(typeof(MthCardGroupMult)))
		{
			CardToDestroy = Parent;
		}

		Vector2 Where;
		Where.x = _Card.m_WhereGlobal.x;
		Where.y = _Card.m_WhereGlobal.y;

		ActionAnimKill0 anim = new ActionAnimKill0(Where, PrefMgr.GetCardZoomVector());
		ActionCardDestroy Destroy = new ActionCardDestroy(CardToDestroy);
		ActionParallel Action = new ActionParallel();
		Action.AddAction(Destroy);
		Action.AddAction(anim);

		if(isLastCard)
		{
			MthCardEltNum NewCard = new MthCardEltNum(0, RlRuleMgr.GetPreferedCardType());
			NewCard.m_ShowCard = false;

			// The side is read from the original card before any action runs, so the new zero
			// lands on the same board.
			bool IsLeft = MthLevelInst.m_Instance.CardIsOnLeftBoard(_Card);
			ActionCardAddToBoard AddCard = new ActionCardAddToBoard(NewCard, Where, IsLeft, false);

			// The order is: add the hidden zero, destroy and animate the old card in parallel,
			// play the respawn effect, then reveal the zero.
			ActionSerie Serie = new ActionSerie();
			Serie.AddAction(AddCard);
			Serie.AddAction(Action);
			Serie.AddAction(new ActionAnimRespawn0(Where, Vector2.one));
			Serie.AddAction(new ActionCardShow(NewCard, true));
			StartAction(Serie);
		}
		else
		{
			StartAction(Action);
		}
	}
}
