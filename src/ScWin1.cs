/*
 * Shows the chapter-complete screen: the chapter's dragon image bounces into place on a damped
 * oscillation while a win sound plays. Rate and Share buttons, with text drawn under them, open
 * their dialogs only through an age-gate popup. Any other tap after the first 0.1 s returns to the
 * chapter menu. While the popup is open, the animation and input handling pause and the popup
 * takes its own Update and OnGUI calls. OnDestroy releases the loaded dragon texture.
 */
using UnityEngine;

public class ScWin1 : ScBase 
{
	public int m_NumChapter = 1;
	private GameObject m_Dragon = null;
	private GameObject m_Background = null;
	public Color m_TextColor = new Color(1.0f, 0.75f, 0.0f);
	private GUISkin m_TextSkin;
	private float m_StartTime;

	/// <summary>
	/// Starting inset for the dragon: a 2x2 rect centred on the GUITexture's position, replaced by
	/// the animation on the first Update.
	/// </summary>
	private Rect m_DragonRect = new Rect(-1,-1,2,2);
	private Rect m_DragonRectFinal;
	public GameObject m_ButRate;
	public GameObject m_ButFB;
	private Rect m_RectRate;
	private Rect m_RectFB;
	private AgeGatePopUp m_AgeGatePopUp;

	/// <summary>
	/// Share titles and captions, indexed by chapter minus one, so chapters 1 to 5 have entries.
	/// </summary>
	private static string[]  FBNames = {"Playing a game...", "But... But...", "Why didn't anyone told me", "Algebra is easy!", "I rule Algebra!"};
	private static string[]  FBCaptions = {"... and learning at the same time", "this was Maths!", "that Maths is just like a game ?", "I wish more games like this!", "I am done with my Algebra homework. And you?"};

	void Start ()
	{
		m_TextSkin = FontMgr.GetFontTitle(3);

		m_Dragon = GameObject.Find("Dragon");
		string lDirNameCurr = "Dragons";
		// Small screens load from the "DragonsDemi" folder and draw its image at double scale.
		if(PrefMgr.m_Screen == PrefMgr.Screen.Small)
		{
			lDirNameCurr = lDirNameCurr + "Demi";
		}
		Texture2D lTexW=null;
        TextureUtil.LoadFromBytes(ref lTexW, lDirNameCurr + "/L" + m_NumChapter + "_08");

		m_Dragon.guiTexture.texture = lTexW;
		
		float lCoefScale = 1;
		if(PrefMgr.m_Screen == PrefMgr.Screen.Small)
		{
			lCoefScale = 2;
		}
		
		// If the full-size image did not load, the half-size version is used and drawn at scale 2.
		if(m_Dragon.guiTexture.texture == null && PrefMgr.m_Screen != PrefMgr.Screen.Small)
		{
			lDirNameCurr += "Demi";
			Texture2D lTexW2 = null;
			TextureUtil.LoadFromBytes( ref lTexW2, lDirNameCurr + "/L" + m_NumChapter + "_08" );
			m_Dragon.guiTexture.texture = lTexW2;
			lCoefScale = 2;
		}

		if( m_Dragon != null )
		{
			// The final rect is centred on the origin, because pixelInset is relative to the
			// GUITexture's position.
			m_DragonRectFinal.width = m_Dragon.guiTexture.texture.width*lCoefScale;
			m_DragonRectFinal.height = m_Dragon.guiTexture.texture.height*lCoefScale;
			m_DragonRectFinal.x = -m_DragonRectFinal.width/2;
			m_DragonRectFinal.y = -m_DragonRectFinal.height/2;
			
			m_DragonRectFinal = GUIUtil.AdaptToScreenR(m_DragonRectFinal);

            m_Dragon.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_DragonRect);
        }
        
        m_ButRate = GameObject.Find("ButRate");
        // The rate button is shown only when RateApp allows it; the same check gates its tap
        // handling and label.
        m_ButRate.active = RateApp.CanShowRateApp();
        m_ButRate.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButRate.guiTexture.pixelInset);
        // Tap rects come from GUIUtil.ExpandRectAtBottom applied to the on-screen button rects.
        m_RectRate = GUIUtil.ExpandRectAtBottom(m_ButRate.guiTexture.GetScreenRect());

        m_ButFB = GameObject.Find("ButFacebook");
        m_ButFB.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(m_ButFB.guiTexture.pixelInset);
        m_RectFB = GUIUtil.ExpandRectAtBottom(m_ButFB.guiTexture.GetScreenRect());
		
		m_Background = FindAndAdaptToScreenR("Background");
		
		m_StartTime = Time.time;
		AudioClip lSnd_win =  (AudioClip) Resources.Load("Sons/win_chapter_alt");
		GOMusicMgr.PlayClip2D( lSnd_win, 1f);

        m_AgeGatePopUp = new AgeGatePopUp();
	}

	void Update ()
	{
		if(LeavingScene()) return;
	
        // While the age-gate popup is open, the dragon animation and button handling are skipped,
        // but the popup keeps updating.
        if(!m_AgeGatePopUp.IsOpened)
            UpdateScWin();

        m_AgeGatePopUp.Update();
	}

    void UpdateScWin()
    {
        float lElapse = Time.time - m_StartTime;
        // Damped oscillation around 1. At t = 0.26 s it is about 1 − 0.65·1 ≈ 0.35, at t ≈ 0.79 s
        // about 1 + 0.27 ≈ 1.27, and it settles to 1 as the exponential fades.
        float lZoomFactor = 1 - Mathf.Exp(-lElapse / 0.6f) * Mathf.Sin(lElapse * 6);
        Rect lDragonRect;

        lDragonRect = new Rect();
        lDragonRect.x = m_DragonRectFinal.x * lZoomFactor;
        lDragonRect.y = m_DragonRectFinal.y * lZoomFactor;
        lDragonRect.width = m_DragonRectFinal.width * lZoomFactor;
        lDragonRect.height = m_DragonRectFinal.height * lZoomFactor;

        m_Dragon.guiTexture.pixelInset = lDragonRect;
        m_Dragon.guiTexture.enabled = true;

        // Taps in the first 0.1 s are ignored.
        if (lElapse > 0.1f)
        {
            if (RateApp.CanShowRateApp() && MouseFinger.TestButtonDown(m_RectRate))
            {
                GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);

                // The rate action is passed to the age-gate popup and is not run directly here.
                m_AgeGatePopUp.Open(() =>
                {
                    HandleRateButton();
                });
            }
            else if (MouseFinger.TestButtonDown(m_RectFB))
            {
                GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);

                m_AgeGatePopUp.Open(() =>
                {
                    HandleFBButton(m_NumChapter);
                });
            }
            else if (Input.GetButtonDown("Fire1"))
            {
                LoadLevel("ScMenuChap");
            }
        }
    }

    public static void HandleRateButton()
    {
        // Card textures are flushed and unused assets unloaded before the external dialog opens.
        MthCardBk.FlushAllTexture();
        Resources.UnloadUnusedAssets();
        RateApp.OpenRateDialog();
    }

    public static void HandleFBButton(int _Chapter)
    {
        MthCardBk.FlushAllTexture();
        Resources.UnloadUnusedAssets();
        const string APP_ID = "YOUR_FACEBOOK_APP_ID";
        string lPictureUrl = "http://mathgame.example/img/DB_Screenshot_Chapter" + _Chapter + ".png";
        // _Chapter must be between 1 and 5 to index the share text arrays.
        string lName = FBNames[_Chapter - 1];
        string lCaption = FBCaptions[_Chapter - 1];
        string lDescription = "I completed DragonBox Chapter " + _Chapter + "!";

        Facebook.OpenFacebookShare(APP_ID
            , "http://mathgame.example/"
            , lPictureUrl
            , lName
            , lCaption
            , lDescription
            , "http://www.mathgame.example/fbresponse.php");
    }


	void OnGUI()
	{
		if(LeavingScene()) return ;
		
		GUISkin lOldSkin = GUI.skin;
		Color lSavedColor = GUI.color;
		GUI.skin = m_TextSkin;
		GUI.color = m_TextColor;
		
		float lUpMargin = 10;
		Rect lWinNbr = GUIUtil.DrawTextXCentered(lUpMargin, TextMgr.Get("ChapterWin.ChapterXFinished", new object[] {m_NumChapter})); 
		// The returned rect's y minus the top margin is used as the line height. "Congrats" is
		// placed 1.25 line heights above the bottom of the screen.
		float lPerLine = (lWinNbr.y - lUpMargin);
		Rect lWinCongrats = GUIUtil.DrawTextXCentered(Screen.height-lPerLine*5f/4f, TextMgr.Get("ChapterWin.Congrats"));
		// The colour is restored before the bottom-right hint and button labels, so only the two
		// headings use m_TextColor.
		GUI.color = lSavedColor;
		GUIUtil.DrawTextBottomRight(TextMgr.Get("ChapterWin.PlayNext"));
        if (RateApp.CanShowRateApp())
        {
			ActionFirstPage.DrawButtonText(m_ButRate, "RateApp", ActionFirstPage.TextAlignment.Below, 0 );
        }
		ActionFirstPage.DrawButtonText(m_ButFB, "Share", ActionFirstPage.TextAlignment.Below, 0 );

		GUI.skin = lOldSkin;

        // The popup is drawn last so it appears above the screen's text.
        m_AgeGatePopUp.OnGUI();
	}
	

	void OnDestroy()
	{
		if( m_Dragon != null && m_Dragon.guiTexture !=  null && m_Dragon.guiTexture.texture != null)
		{
			Texture2D lTex = (Texture2D)m_Dragon.guiTexture.texture;
			// The texture is detached from the GUITexture before TextureUtil.DestroyTex runs on
			// it.
			m_Dragon.guiTexture.texture = null;
			TextureUtil.DestroyTex(ref lTex);
		}
	}
}
