/*
 * Runs the About screen. Awake sets the back button to return to the "Intro" scene and lays out
 * two rectangles for the privacy text. Start finds the scene's button objects and rescales their
 * GUITextures. Update plays a click sound and opens the rating dialog or an outside page when a
 * button is pressed. OnGUI draws the button captions, the version and the privacy text.
 */
using UnityEngine;


public class ScAbout : ScBase
{
    public GameObject m_Rate;
    public GameObject m_Privacy;
    public GameObject m_EULA;
    public GameObject m_DBA;
    public GameObject m_VALROVIA;
    public GameObject m_Version;

    private Rect m_RPrivacyPolicyTitle;
    private Rect m_RPrivacyPolicy;

    /// <summary>
    /// GameObject.Find returns null when no object has that name. In that case nothing is adapted
    /// and null is returned.
    /// </summary>
    private GameObject FindObject(string name)
    {
        GameObject go = GameObject.Find(name);

        if (go != null)
        {
            go.guiTexture.pixelInset = GUIUtil.AdaptToScreenR(go.guiTexture.pixelInset);
        }

        return go;
    }

    private void Awake()
    {
        CreateScBackButton("Intro");

        // The title sits a third of the way across and at 24% of the height. It is two thirds
        // wide, and after scaling by 0.2 its height is 10% of the reference height.
        m_RPrivacyPolicyTitle = new Rect(GUIUtil.IpadScreen.x * 0.333f, GUIUtil.IpadScreen.y * 0.24f,
                                            GUIUtil.IpadScreen.x * 0.666f, GUIUtil.IpadScreen.y * 0.5f);

        m_RPrivacyPolicyTitle.height *= 0.2f;

        m_RPrivacyPolicy = new Rect(GUIUtil.IpadScreen.x * 0.333f, 0, GUIUtil.IpadScreen.x * 0.666f, GUIUtil.IpadScreen.y * 0.5f);

        // The body starts 10 units below the title's top edge, so the two rectangles overlap.
        m_RPrivacyPolicy.y = m_RPrivacyPolicyTitle.y + 10;
    }

    // Use this for initialization
    void Start()
    {
        ScBase.FindAndAdaptToScreenR("Background");

        m_Rate = FindObject("Rate");
        // Hidden when rating is unavailable. Update and OnGUI test the same condition before using
        // it.
        m_Rate.active = RateApp.CanShowRateApp();

        m_Privacy = FindObject("Privacy");
        m_EULA = FindObject("EULA");
        m_DBA = FindObject("DBA");
        m_VALROVIA = FindObject("VALROVIA");
        m_Version = FindObject("Version");
    }

    // Update is called once per frame
    void Update()
    {
        // HandleOnScBackButton starts the fade back to "Intro". No other input is handled in that
        // frame.
        if (LeavingScene() || HandleOnScBackButton())
        {
            return;
        }

        // Reacts on press, not release, by testing the object's GUITexture area.
        if (RateApp.CanShowRateApp() && MouseFinger.TestButtonDown(m_Rate.guiTexture))
        {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);
            RateApp.OpenRateDialog();
        }

        if (MouseFinger.TestButtonDown(m_Privacy.guiTexture))
        {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);
            ScIntro.OpenUrl("http://studio.example/privacy", "DragonBox", true);
        }

        if (MouseFinger.TestButtonDown(m_EULA.guiTexture))
        {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);
            ScIntro.OpenUrl("http://studio.example/eula", "DragonBox", true);
        }

        if (MouseFinger.TestButtonDown(m_DBA.guiTexture))
        {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);
            ScIntro.OpenUrl("http://www.app.example/", "DragonBox", true);
        }

        if (MouseFinger.TestButtonDown(m_VALROVIA.guiTexture))
        {
            GOMusicMgr.PlayClip2D("Sons/click_sound", 1f);
            ScIntro.OpenUrl("http://www.studio.example/", "DragonBox", true);
        }
    }

    /// <summary>
    /// Uses the GUITexture's current screen rectangle. The caption is looked up through TextMgr
    /// unless _Localized is false, and it is tilted -3 by default.
    /// </summary>
    public void DrawButtonText(GameObject _Button, string _txt, float _AngleRotation = -3f, bool _Localized = true)
    {
        Rect R = _Button.guiTexture.GetScreenRect();

        string txt = _txt;
        if (_Localized)
        {
            txt = TextMgr.Get(_txt);
        }
        ActionFirstPage.DrawButtonText(R, txt, ActionFirstPage.TextAlignment.Centered, _AngleRotation);
    }

    /// <summary>
    /// Forces white text for both labels, then restores the previous GUI colour.
    /// </summary>
    private void DrawPrivacyPolicy()
    {
        Color ColorSave = GUI.color;
        GUI.color = Color.white;

        FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(m_RPrivacyPolicyTitle), "About.PrivacyPolicyTitle",
            FontMgr.Type.Tuto, 3, true);

        FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(m_RPrivacyPolicy), "About.PrivacyPolicy",
            FontMgr.Type.Tuto, 2, true);

        GUI.color = ColorSave;
    }


    void OnGUI()
    {
		if (LeavingScene()) {
			return;
		}
		
        DrawBackButton();

        GUISkin saveSkin = GUI.skin;

        GUI.skin.font = FontMgr.GetFontTitle(2).font;

        if (RateApp.CanShowRateApp())
        {
            DrawButtonText(m_Rate, "About.Rate");
        }
        DrawButtonText(m_Privacy, "About.Privacy", 0);
        DrawButtonText(m_EULA, "About.EULA");
        DrawButtonText(m_DBA, "About.dbacom");
        DrawButtonText(m_VALROVIA, "About.wwtkcom");

        // The version line is not localized and is drawn without tilt.
        DrawButtonText(m_Version, "Version: " + PrefMgr.GetFullDisplayVersionNumber(), 0, false);

        GUI.skin = saveSkin;


        DrawPrivacyPolicy();
    }
}
