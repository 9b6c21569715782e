/*
 * Loops a bounce-and-squash animation on a card until EndAction runs. Each step starts a new
 * ActionCardZoom or wait, and the next step starts only when that one finishes. The cycle is:
 * pause 2 s, squash, lift 20, lift 30, return, squash with a click and a 2-pixel background nudge,
 * return, and repeat. If a "ParticleCaisse" object exists, a particle swirl and a radar effect are
 * centred on the card at start. The swirl is stepped in DoAction, and the radar is stepped in
 * DoAction and drawn in OnGUI.
 */
using UnityEngine;

public class ActionAnimX : ActionCardBase
{
	private GameObject				TheFond;
	
	
	/// <summary>
	/// Current zoom or wait step. It is null until the first DoAction call.
	/// </summary>
	private ActionBase				m_ActZoom;
	
	private bool					m_DoAction;
	
	private Vector2					m_PosEcrasement;
	
	private Vector2					m_PosMontee;
	
	private Rect					R;
	
	private Rect					RFond;
	
	private Vector2					StartPosKey = default(Vector2);
	
	private ActionParticleWizz		m_ActionParticleWizz;
	
	private ActionRadar				m_ActionRadar;
	
	/// <summary>
	/// True means the radar is not running. It stays true when no "ParticleCaisse" object exists,
	/// so OnGUI skips the radar.
	/// </summary>
	private bool					m_ActionRadarIsFinished = true;

	private Vector2					m_ZoomEcrasement = new Vector2(1.2f, 0.75f);
	
	private int						m_Step;
	
	public ActionAnimX()
	{
		this.m_ActionRadar = new ActionRadar();
	}
	
	public override void StartAction()
	{
		this.m_DoAction = true;
		this.TheFond = GameObject.Find("Fond");
		// Original background inset, kept so step 4 can undo the nudge made in step 3.
		this.RFond = this.TheFond.guiTexture.pixelInset;
		this.StartPosKey.x = this.m_Card.m_WhereLocal.x;
		this.StartPosKey.y = this.m_Card.m_WhereLocal.y;
		this.m_PosEcrasement = this.StartPosKey;
		// Squash target. For a 100x100 card, x moves left by 0.2*0.5*100 = 10 and y moves by
		// (1-0.75)*100 = 25, so the 1.2x0.75 scaled card is offset by half its extra width and by
		// its lost height.
		this.m_PosEcrasement.x = this.m_PosEcrasement.x - (this.m_ZoomEcrasement.x - 1f) * 0.5f * this.m_Card.m_WhereLocal.width;
		this.m_PosEcrasement.y = this.m_PosEcrasement.y + (1f - this.m_ZoomEcrasement.y) * this.m_Card.m_WhereLocal.height;
		GameObject gameObject = GameObject.Find("ParticleCaisse");
		if (gameObject != null)
		{
			Vector3 vector = (Vector3)this.m_Card.GetVisibleCardRect().center;
			this.m_ActionParticleWizz = new ActionParticleWizz(gameObject, 1.5f, (Vector2)vector);
			this.m_ActionParticleWizz.StartAction();
			if (this.m_ActionRadar != null)
			{
				this.m_ActionRadar.SetCenter((Vector2)vector);
				this.m_ActionRadar.StartAction();
				this.m_ActionRadarIsFinished = false;
			}
		}
		// The cycle begins at step 5, so the card first rests for 2 s.
		this.m_Step = 5;
	}
	
	public override bool DoAction()
	{
		if (!this.m_DoAction)
		{
			return false;
		}
		if (this.m_ActionParticleWizz != null && !this.m_ActionParticleWizz.DoAction())
		{
			// Dropped once the swirl's time runs out, so EndAction only ends a swirl that was
			// never finished.
			this.m_ActionParticleWizz = null;
		}
		// The radar is stepped and drawn until it finishes.
		if (!this.m_ActionRadarIsFinished && this.m_ActionRadar != null)
		{
			this.m_ActionRadarIsFinished = !this.m_ActionRadar.DoAction();
		}
		// While the current step is running, the method returns here and the switch does not
		// advance.
		if (this.m_ActZoom != null && this.m_ActZoom.DoAction())
		{
			return true;
		}
		switch (this.m_Step)
		{
		case 0:
			this.m_PosMontee = this.StartPosKey;
			this.m_PosMontee.y = this.m_PosMontee.y - 20f;
			this.m_ActZoom = new ActionCardZoom(this.m_Card, this.m_PosMontee, new Vector2(1f, 1f) * PrefMgr.m_CardZoomFactor, 0.16f);
			this.m_ActZoom.StartAction();
			this.m_Step = 1;
			break;
		case 1:
			this.m_PosMontee = this.StartPosKey;
			this.m_PosMontee.y = this.m_PosMontee.y - 30f;
			this.m_ActZoom = new ActionCardZoom(this.m_Card, this.m_PosMontee, new Vector2(1f, 1f) * PrefMgr.m_CardZoomFactor, 0.16f);
			this.m_ActZoom.StartAction();
			this.m_Step = 2;
			break;
		case 2:
			this.m_ActZoom = new ActionCardZoom(this.m_Card, this.StartPosKey, new Vector2(1f, 1f) * PrefMgr.m_CardZoomFactor, 0.08f);
			this.m_ActZoom.StartAction();
			this.m_Step = 3;
			break;
		case 3:
		{
			AudioClip clip = (AudioClip)Resources.Load("Sons/SndEff_A_ClickBox");
			GOMusicMgr.PlayClip2D(clip, 1f);
			this.m_ActZoom = new ActionCardZoom(this.m_Card, this.m_PosEcrasement, this.m_ZoomEcrasement * PrefMgr.m_CardZoomFactor, 0.08f);
			this.m_ActZoom.StartAction();
			this.m_Step = 4;
			// The background inset y moves by -2 for the duration of the squash.
			this.R = this.RFond;
			this.R.y = this.R.y - 2f;
			this.TheFond.guiTexture.pixelInset = this.R;
			break;
		}
		case 4:
			this.m_ActZoom = new ActionCardZoom(this.m_Card, this.StartPosKey, new Vector2(1f, 1f) * PrefMgr.m_CardZoomFactor, 0.08f);
			this.m_ActZoom.StartAction();
			this.m_Step = 5;
			this.TheFond.guiTexture.pixelInset = this.RFond;
			break;
		case 5:
			this.m_ActZoom = new ActionWait(2f);
			this.m_ActZoom.StartAction();
			this.m_Step = 6;
			break;
		case 6:
			this.m_ActZoom = new ActionCardZoom(this.m_Card, this.m_PosEcrasement, this.m_ZoomEcrasement * PrefMgr.m_CardZoomFactor, 0.08f);
			this.m_ActZoom.StartAction();
			this.m_Step = 0;
			break;
		}
		return true;
	}
	
	public override bool OnGUI()
	{
		if (this.m_ActionRadar != null && !this.m_ActionRadarIsFinished)
		{
			this.m_ActionRadar.OnGUI();
		}
		return true;
	}
	
	public override void EndAction()
	{
		if (this.m_ActionParticleWizz != null)
		{
			this.m_ActionParticleWizz.EndAction();
		}
		// After EndAction, DoAction returns false at once. The radar is not ended; it is only
		// marked finished, so it stops being drawn.
		this.m_Card = null;
		this.m_ActionRadarIsFinished = true;
		this.m_DoAction = false;
	}
}
