/*
 * Removes a number card equal to 1 from a product, animating it out and playing a sound.
 * CanExecute stores the card and two flags describing where it sits: m_IsOnUpperSide is set when
 * the card is positive in the product, and m_IsOnRightSide stays set only when an element of the
 * same sign comes before it in the list. ExecuteClic reads these flags, so CanExecute must have
 * run for the same card first. Removing the last positive element is refused with a warning
 * animation and sound instead.
 */
using UnityEngine;

/// <summary>
/// Tant quil y a une div a la racine ne pas le tuer.
/// </summary>
public class RlRuleKill1 : RlRuleBase
{
	public MthCardBase m_Card;
	public bool m_IsOnUpperSide = true;
	public bool m_IsOnRightSide = true;

	public RlRuleKill1()
	{
		m_Name = "Kill1";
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

		//we can't kill 1 if it's not 1
		if( Card.m_Value != 1 )
		{
			return false;
		}

		m_Card = _Card;
		
		MthCardBase Parent = _Card.m_Parent;
		if(Parent != null)
		{
			System.Type parentType = Parent.GetType();
			
			if(parentType.Equals(typeof(MthCardGroupMult)))
			{
				MthCardGroupMult parentMult = (MthCardGroupMult) Parent;

				if(parentMult.CardIsPositiv(_Card))
				{
					m_IsOnUpperSide = true;
				}
				else
				{
					m_IsOnUpperSide = false;
				}

				m_IsOnRightSide = true;

				bool foundPositiv = false;
				bool foundNegatiV = false;
				// For example, with [2(+), 1(+)] a positive is seen before the 1, so
				// m_IsOnRightSide stays true. With [1(+), 2(+)] the 1 is the first positive, so it
				// becomes false.
				for(int EqtIndex = 0; EqtIndex < parentMult.Count(); EqtIndex++)
				{
					if(parentMult.m_LEqtGroupElt[EqtIndex].m_Value == _Card)
					{
						if(parentMult.m_LEqtGroupElt[EqtIndex].m_Positiv && !foundPositiv)
						{
							m_IsOnRightSide = false;
						}
						if(!parentMult.m_LEqtGroupElt[EqtIndex].m_Positiv && !foundNegatiV)
						{
							m_IsOnRightSide = false;
						}

						break;
					}

					if(parentMult.m_LEqtGroupElt[EqtIndex].m_Positiv)
					{
						foundPositiv = true;
					}
					else
					{
						foundNegatiV = true;
					}
				}

				return true;
			}
		}
		
		return false;
	}

	public override bool ExecuteDragEnd(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		// La fonction fonctionnait sur des clics avant, or les clics sur des 1 ne fonctionnais pas lorsque le 1 etait sur le bord
		//du coup on a fait un pseudo clic sur le drag end
		if(_Card == null)
		{
			Debug.Log("Card Null in Kill1 DragEnd");
			return false;
		}

		Vector3 Dist = (Vector3)(_Evt.m_MousePos - _Evt.m_MouseStartPos);
		
		// A drag shorter than 200 on each axis that ends on a sibling of m_Card, or on its parent,
		// acts as a click on the card stored by CanExecute rather than on _Card.
		if(Mathf.Abs(Dist.x) < 200 && Mathf.Abs (Dist.y) < 200 )
		{
			if(_Card.m_Parent == m_Card.m_Parent || _Card == m_Card.m_Parent)
			{
				ExecuteClic(_Evt, m_Card);
				return true;
			}
		}
		return false;
	}
	
	public override void ExecuteClic(MouseUtil.Evt _Evt, MthCardBase _Card)
	{
		// The move is counted even when the kill is refused below.
		MthLevelInst.AddAMove();

		MthCardBase Parent = _Card.m_Parent;

		//On interdit de tuer un 1 positiv d'une multiplication si c'est le seul elt positiv
		if(Parent != null && Parent.GetType().Equals(typeof(MthCardGroupMult)) && 
		   ((MthCardGroupMult)Parent).CardIsPositiv(_Card) && ((MthCardGroupMult)Parent).CountPositiv() == 1)
		{
			StartAction(new ActionAnimKill1Forbidden(_Card)); // On avertit l'utilisateur qu'il commet une faute
			StartAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_WrongSolution_tuer1"));
			return;
		}

		ActionSerie Action = new ActionSerie();

		Vector2 Where;
		Where.x = _Card.m_WhereGlobal.x;
		Where.y = _Card.m_WhereGlobal.y;

		ActionAnimKill1.Direction animationWay;
		// A card that is not first of its sign slides left. A first positive card slides right,
		// and a first negative card slides up.
		if(m_IsOnRightSide)
		{
			animationWay = ActionAnimKill1.Direction.Left;
		}
		else if(m_IsOnUpperSide)
		{
			animationWay = ActionAnimKill1.Direction.Right;
		}
		else
		{
			animationWay = ActionAnimKill1.Direction.Up;
		}

		ActionAnimKill1 anim = new ActionAnimKill1(_Card, animationWay);

		Action.AddAction(anim);
		
		ActionCardDestroy Destroy = new ActionCardDestroy(_Card);

		MthCardGroupBase ParentGp = (MthCardGroupBase)(_Card.m_Parent);

		// When the first card of its sign is removed and the positives outnumber the negatives,
		// the parent group is shifted right by the card's zoomed width. Only half that width is
		// used when there is exactly one more positive than negative, e.g. 2 positive and 1
		// negative gives a half shift, while 3 and 1 gives the full width.
		if(!m_IsOnRightSide && ParentGp.CountPositiv() > ParentGp.CountNegativ())
		{
			float scaleXinPix = _Card.GetLocalWidth() * _Card.m_ZoomGlobal.x;

			if(ParentGp.CountPositiv() == ParentGp.CountNegativ() + 1)
			{
				scaleXinPix /= 2;
			}

			ActionParallel Move = new ActionParallel();
			
			Move.AddAction(Destroy);
			
			Vector2 Changement_De_Repère = new Vector2(_Card.m_WhereGlobal.x + scaleXinPix, _Card.m_WhereGlobal.y);
			ActionCardGoTo Translation = new ActionCardGoTo(ParentGp, Changement_De_Repère, 1000000f);
			Move.AddAction(Translation);
			
			Action.AddAction(Move);
		}
		else
		{
			Action.AddAction(Destroy);
		}

		
		
		ActionBlockInput Ban = new ActionBlockInput(m_Name);

		// Input is blocked at the end of the series, after the animation and the destroy.
		Action.AddAction(Ban);

		StartAction(Action);
		StartAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_Kill1"));
	}
}
