/*
 * Runs the intro scene. Awake saves prefs, requests the expiry scene when the game may not run,
 * starts the player manager, and jumps straight into chapter 0 of MathPlay when the intro is
 * turned off. Each frame, Update routes taps on the first-page buttons to scene loads. While the
 * age gate popup is open it blocks those taps, and the web and slideshow buttons go through that
 * popup first. OnGUI draws the optional version label, the first page and the popup, and it stops
 * once a scene change is under way.
 */
using System;
using UnityEngine;
using System.Runtime;

public class ScIntro : ScBase
{
	/// <summary>
	/// Set in Awake, so other code can reach the live intro instance.
	/// </summary>
	public static ScIntro m_Inst;

	// Local bariables
	ActionFirstPage m_ActionFirstPage;
	/// <summary>
	/// It receives a deferred scene load from OpenAgeGatePopUp, and while it is open Update skips
	/// HandleClicks.
	/// </summary>
	AgeGatePopUp m_AgeGatePopUp;
	// Mouse's things
	public MouseUtil m_MouseUtil = new MouseUtil();
	public bool			MouseWasUp = true;

	public void Awake()
	{
		// Error Reporter
		ErrorReporter theErrorReporter = ErrorReporter.GetInstance();

		m_Inst			= this;
		PrefMgr.SavePrefs();
		GamingStatsMgr theStatsManager = GamingStatsMgr.GetInstance();
		// Awake does not return after requesting the expiry scene, so the player manager start and
		// the intro-skip check below still run.
		if(PrefMgr.GameCanRunNow() == false)
		{
			LoadLevel("ScGameExpired");
		}
		PlPlayerMgr.Start();
		
		// Stuffs to do on each frame
		m_ActionFirstPage			= new ActionFirstPage();
		m_AgeGatePopUp = new AgeGatePopUp();

		// With the intro turned off, the chapter book is loaded and chapter 0 started before
		// MathPlay is loaded, so the first page is never used.
		if (!PrefMgr.m_ShowIntro)
		{
			MthChapterBk.Start();
			MthChapterMgr.StartChapter(0);
			LoadLevel("MathPlay");
		}
	}


	// Use this for initialization
	private void Start()
	{
		AudioClip musicToPlay = (AudioClip)Resources.Load("Sons/SndLoop_Game_WhilePlaying");
		GOMusicMgr.PlayMusic(musicToPlay, 1f);

		// Preload some of the textures in background
		MthCardBk.Start();
		MthCardCardBank.Start();

		// 1.33 approximates 4:3. On wider screens PlaneCacheY is stretched in x and z by the
		// excess ratio; a 16:9 screen gives about 1.778/1.33, roughly 1.34.
		float rap = (float)Screen.width / (float)Screen.height;
		if (rap > 1.33f)
		{
			GameObject theGameObj = GameObject.Find("PlaneCacheY");
			Vector3 theScale = theGameObj.transform.localScale; 
			theScale.x*= rap/1.33f;
			theScale.z*= rap/1.33f;
			theGameObj.transform.localScale = theScale;
		}
	}


	void Update()
	{
		// Once a scene change has begun, neither input nor the first-page update runs.
		if (LeavingScene()==true)
		{
			return;
		}

		// The popup and the first page keep updating while the popup is open; only clicks are held
		// back.
		if (!m_AgeGatePopUp.IsOpened)
		{
			HandleClicks();
		}

		m_AgeGatePopUp.Update();
		m_ActionFirstPage.Update();
	}


	void HandleClicks()
	{
		// The web and slideshow buttons don't load their scene directly: the age gate popup gets
		// the load as a callback.
		if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_RectWeb))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound");

			this.OpenAgeGatePopUp("ScAbout");
		}

		if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_RectSlideShow))
		{
			GamingStatsMgr.GetInstance().NotifySlideShow();

			GOMusicMgr.PlayClip2D("Sons/click_sound");

			this.OpenAgeGatePopUp("ScSlideShow");
		}
		
		// Play toggles the level-design preference before OnClickLoadChapterMenu records stats and
		// moves on to profile selection.
		if (MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButPlay.guiTexture))
		{
			PrefMgr.TogglePlayLevelDesign();
			OnClickLoadChapterMenu();
		}

		// The quit rect only counts when the button exists and its texture is enabled.
		if (m_ActionFirstPage.m_ButQuit!=null && m_ActionFirstPage.m_ButQuit.guiTexture.enabled &&
			MouseFinger.TestButtonDown(m_ActionFirstPage.m_RectQuit))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound");
			OnApplicationQuit();
		}

		if (m_ActionFirstPage.m_ButProfile!=null && MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButProfile.guiTexture))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound");
			LoadLevel("ScProfileSelect");
		}

		if (m_ActionFirstPage.m_ButHallOfFame!=null && MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButHallOfFame.guiTexture))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound");
			LoadLevel("ScHallOfFame");
		}

		if (m_ActionFirstPage.m_ButOption!=null && MouseFinger.TestButtonDown(m_ActionFirstPage.m_ButOption.guiTexture))
		{
			GOMusicMgr.PlayClip2D("Sons/click_sound");
			LoadLevel("ScOption");
		}
	}


	void OpenAgeGatePopUp(string _ScToLoad)
	{
		// The lambda captures the scene name, so the popup can run the load later.
		m_AgeGatePopUp.Open(() => LoadLevel(_ScToLoad));
	}


	void OnGUI()
	{
		if (this.LeavingScene())
		{
			return;
		}

		if(PrefMgr.m_ShowVersion==true)
			GUI.Label (new Rect(10.0f, 10.0f, 200.0f, 100.0f), "Version " + PrefMgr.GetFullDisplayVersionNumber());

		this.m_ActionFirstPage.OnGUI();

		m_AgeGatePopUp.OnGUI();
	}


    /// <summary>
    /// In a web player with _forceNewPage set, this opens a new browser window through JavaScript,
    /// with a '/' appended to the URL. Otherwise the URL goes to Application.OpenURL.
    /// </summary>
    public static void OpenUrl(string _url, string _title, bool _forceNewPage)
    {
        if (_forceNewPage && Application.isWebPlayer)
        {
            Application.ExternalEval("window.open('" + EscapeJs(_url) + "/','" + EscapeJs(_title) + "')");
        }
        else
        {
            Application.OpenURL(_url);
        }
    }


    /// <summary>
    /// Backslashes are escaped first, so the backslashes added for quotes and line breaks are not
    /// doubled again. Null is returned unchanged. For example, it's becomes it\'s.
    /// </summary>
    static string EscapeJs(string _text)
    {
        if (_text == null)
            return _text;
        return _text.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n");
    }


    void OnClickLoadChapterMenu()
	{
		// Record the action
		GamingStatsMgr theStatsManager = GamingStatsMgr.GetInstance();
		theStatsManager.NotifyGamePlay();

		// Ends the first-page action before the scene change.
		this.m_ActionFirstPage.EndAction();
		GOMusicMgr.PlayClip2D("Sons/click_sound");
		LoadLevel("ScProfile2");
	}


	/// <summary>
	/// Called both by the Quit button and by Unity on application exit. It records the quit in
	/// stats and ends the first-page action before quitting.
	/// </summary>
	void OnApplicationQuit()
	{
		// Record the action
		GamingStatsMgr theStatsManager = GamingStatsMgr.GetInstance();
		theStatsManager.NotifyGameQuit();

		this.m_ActionFirstPage.EndAction();
		Application.Quit();
	}
}
