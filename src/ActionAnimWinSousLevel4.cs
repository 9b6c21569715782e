/*
 * Plays a win animation in three timed phases, all advanced from OnGUI. First, the card's visible
 * rect is interpolated over 0.3 s into a closed box placed left or right of a base point. Next,
 * the closed box stays on screen while every wrong answer is removed in turn, with a sound and a
 * rising "-3000". Last, the box is drawn open for 2.5 s with the current dragon texture bouncing
 * inside it. StartAction must run before OnGUI, because OnGUI reads the timer and box rect that
 * StartAction sets up.
 */
using System;
using UnityEngine;

public class ActionAnimWinSousLevel4 : ActionAnimWinSousLevel
{
	/// <summary>
	/// Current phase. It starts at Expansion in StartAction and moves forward only inside OnGUI.
	/// </summary>
	private ActionAnimWinSousLevel4.State		m_State;
	/// <summary>
	/// Timer for the current phase. It is replaced at each phase change, so the progress value t in
	/// OnGUI restarts from 0 in every phase.
	/// </summary>
	private ActionWait							m_ActionWait;
	private ActionParallel						m_ActionBadAnswers;
	/// <summary>
	/// Shared level result captured at construction. It supplies which answers were wrong and on
	/// which side the box sits.
	/// </summary>
	private MthLevelResult						m_LevRes;
	private Texture2D							m_TexCaisse;
	private Texture2D							m_TexCaisseOpenBack;
	private Texture2D							m_TexCaisseTop;
	private Texture2D							m_TexCaisseOpenFront;
	private Texture2D							m_TexDragon;
	private Rect								m_RStart;
	/// <summary>
	/// Closed-box rect in reference coordinates, set in StartAction. The Open phase subtracts
	/// m_DecalCaisse from it to get back an anchor, then adds each piece's offset.
	/// </summary>
	private Rect								m_RBox;
	private Vector2								m_DecalCaisse = new Vector2(204f, 0f);
	private Vector2								m_DecalCaisseOpenBack = new Vector2(-3f, 0f);
	/// <summary>
	/// Worked example for the box on the left: m_RBox.x is 100+204-256 = 48. The front piece then
	/// sits at x = 48-204+204 = 48, y = 100+68 = 168. The top piece sits at x = 48-204-2 = -158, y
	/// = 100-148 = -48.
	/// </summary>
	private Vector2								m_Decal2 = new Vector2(204f, 68f);
	private Vector2								m_Decal4 = new Vector2(-2f, -148f);
	private Vector2								m_InitPos = new Vector2(100f, 100f);

	
	private enum State
	{
		Expansion,
		FirstWait,
		Open
	}
	
	public ActionAnimWinSousLevel4()
	{
		this.m_LevRes = MthLevelResult.m_Inst;
		// The texture sizes are used directly as rect sizes, so all four textures must load.
		this.m_TexCaisse = (Texture2D)Resources.Load("Anims/ouvertureCaisse/Ca03");
		this.m_TexCaisseOpenBack = (Texture2D)Resources.Load("Anims/ouvertureCaisse/Ca01");
		this.m_TexCaisseTop = (Texture2D)Resources.Load("Anims/ouvertureCaisse/Ca04");
		this.m_TexCaisseOpenFront = (Texture2D)Resources.Load("Anims/ouvertureCaisse/Ca02");
	}
	
	public override void StartAction()
	{
		this.m_State = ActionAnimWinSousLevel4.State.Expansion;
		// Static flag shared with MthCardLineList. It is cleared here and not restored by this
		// class.
		MthCardLineList.m_ShowEqual = false;
		this.m_ActionWait = new ActionWait(0.3f);
		this.m_ActionWait.StartAction();
		// The card's on-screen rect is read before the card is hidden. The expansion starts from
		// this rect.
		this.m_RStart = this.m_Card.GetVisibleCardRect();
		this.m_Card.m_ShowCard = false;
		this.m_TexDragon = ScInfoMgr.GetCurrentDragonTex(false);
		this.m_RBox.x = this.m_InitPos.x + this.m_DecalCaisse.x;
		this.m_RBox.y = this.m_InitPos.y + this.m_DecalCaisse.y;
		this.m_RBox.width = (float)this.m_TexCaisse.width;
		this.m_RBox.height = (float)this.m_TexCaisse.height;
		// The box is shifted 256 units from the base point: x = 304 becomes 48 on the left side,
		// or 560 on the right.
		if (this.m_LevRes.m_CaisseIsOnLeftSide)
		{
			this.m_RBox.x = this.m_RBox.x - 256f;
		}
		else
		{
			this.m_RBox.x = this.m_RBox.x + 256f;
		}
		GOMusicMgr.PlayClip2D("Sons/SndEff_A_Victory-SHORT", 1f);
	}
	
	/// <summary>
	/// Builds one serial action per false entry in m_LIsGood, taking the card at the same index in
	/// m_LEqtGroupElt, so the two lists must line up. Each series waits count*0.3+1 s: the first
	/// wrong answer goes at 1.3 s, the second at 1.6 s, and so on. It then plays the sound,
	/// destroys the card, and shows text that rises 100 units and fades to alpha 0. If every answer
	/// is good, the parallel action is empty.
	/// </summary>
	private ActionParallel CreateActionBadAnswers()
	{
		ActionParallel actionParallel = new ActionParallel();
		int count = 0;
		for (int i = 0; i < this.m_LevRes.m_LIsGood.Length; i++)
		{
			if (!this.m_LevRes.m_LIsGood[i])
			{
				var keyValuePair = this.m_LevRes.m_PlayerSolution.m_LEqtGroupElt[i];
				MthCardBase value = keyValuePair.m_Value;
				// Centre of the card's local rect. The text starts here.
				Vector2 vector = new Vector2(value.m_WhereLocal.x + value.m_WhereLocal.width / 2f, value.m_WhereLocal.y + value.m_WhereLocal.height / 2f);
				ActionSerie actionSerie = new ActionSerie();
				count++;
				actionSerie.AddAction(new ActionWait((float)count * 0.3f + 1f));
				actionSerie.AddAction(ActionPlaySound.CreatePlaySoundDefault("Sons/SndEff_A_WrongSolution-3000"));
				actionSerie.AddAction(new ActionCardDestroy(value));
				ActionShowText actionShowText = new ActionShowText(vector, vector + new Vector2(0f, -100f), FontMgr.Type.Title, 3, "-3000", 0.6f);
				actionShowText.m_UseTextMgr = false;
				actionShowText.m_LPosTarget[1].m_Alpha = 0f;
				actionSerie.AddAction(actionShowText);
				actionParallel.AddAction(actionSerie);
			}
		}
		return actionParallel;
	}
	
	public override bool OnGUI()
	{
		Rect aR = default(Rect);
		Rect zero = default(Rect);
		Rect dragonR = default(Rect);
		// Fraction of the current wait that has elapsed. It is not clamped, but Mathf.Lerp clamps
		// it in Expansion; the bounce formula in Open uses it raw.
		float t = (Time.time - this.m_ActionWait.m_StartTime) / this.m_ActionWait.m_WaitLength;
		switch (this.m_State)
		{
		case ActionAnimWinSousLevel4.State.Expansion:
			zero.x = Mathf.Lerp(this.m_RStart.x, this.m_RBox.x, t);
			zero.y = Mathf.Lerp(this.m_RStart.y, this.m_RBox.y, t);
			zero.width = Mathf.Lerp(this.m_RStart.width, this.m_RBox.width, t);
			zero.height = Mathf.Lerp(this.m_RStart.height, this.m_RBox.height, t);
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(zero), this.m_TexCaisse);
			// When the 0.3 s wait ends, the 0.5 s minimum wait and the bad-answer removals start
			// in the same frame.
			if (!this.m_ActionWait.DoAction())
			{
				this.m_State = ActionAnimWinSousLevel4.State.FirstWait;
				this.m_ActionWait = new ActionWait(0.5f);
				this.m_ActionWait.StartAction();
				this.m_ActionBadAnswers = this.CreateActionBadAnswers();
				this.m_ActionBadAnswers.StartAction();
			}
			break;
		case ActionAnimWinSousLevel4.State.FirstWait:
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(this.m_RBox), this.m_TexCaisse);
			this.m_ActionBadAnswers.OnGUI();
			// Because && short-circuits, the wait is polled only once the removals have finished.
			// The box opens only when both have ended.
			if (!this.m_ActionBadAnswers.DoAction() && !this.m_ActionWait.DoAction())
			{
				this.m_State = ActionAnimWinSousLevel4.State.Open;
				this.m_ActionWait = new ActionWait(2.5f);
				this.m_ActionWait.StartAction();
			}
			break;
		case ActionAnimWinSousLevel4.State.Open:
			// The back piece is placed from the same anchor as the other pieces.
			aR.x = this.m_RBox.x - this.m_DecalCaisse.x + this.m_DecalCaisseOpenBack.x;
			aR.y = this.m_RBox.y - this.m_DecalCaisse.y + this.m_DecalCaisseOpenBack.y;
			aR.width = (float)this.m_TexCaisseOpenBack.width;
			aR.height = (float)this.m_TexCaisseOpenBack.height;
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(aR), this.m_TexCaisseOpenBack);
			aR.x = this.m_RBox.x - this.m_DecalCaisse.x + this.m_Decal2.x;
			aR.y = this.m_RBox.y - this.m_DecalCaisse.y + this.m_Decal2.y;
			aR.width = (float)this.m_TexCaisseOpenFront.width;
			aR.height = (float)this.m_TexCaisseOpenFront.height;
			float num = (float)this.m_TexDragon.width;
			float num2 = (float)this.m_TexDragon.height;
			// The dragon is half as wide as the front piece, and its height keeps the texture's
			// aspect ratio. For example, a 200-wide front piece and a 300x150 texture give a
			// 100x50 dragon.
			dragonR.width = aR.width / 2f;
			dragonR.height = num2 * dragonR.width / num;
			dragonR.x = aR.x + aR.width / 2f - dragonR.width / 2f;
			// Damped bounce. At t=0, num3 is 0, so the dragon's centre sits at half the piece
			// height. As t grows, num3 oscillates and settles at 1, leaving the centre a quarter
			// of the height below the piece's top.
			float num3 = 1f - Mathf.Cos(t * 12f) / (1f + 20f * t);
			dragonR.y = aR.y + aR.height / 4f * (2f - num3) - dragonR.height / 2f;
			// Draw order is back, dragon, front, top, so the front and top pieces cover the
			// dragon.
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(dragonR), this.m_TexDragon);
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(aR), this.m_TexCaisseOpenFront);
			aR.x = this.m_RBox.x - this.m_DecalCaisse.x + this.m_Decal4.x;
			aR.y = this.m_RBox.y - this.m_DecalCaisse.y + this.m_Decal4.y;
			aR.width = (float)this.m_TexCaisseTop.width;
			aR.height = (float)this.m_TexCaisseTop.height;
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(aR), this.m_TexCaisseTop);
			// The whole action ends when the 2.5 s open wait ends.
			return this.m_ActionWait.DoAction();
		}
		return true;
	}
}
