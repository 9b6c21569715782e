/*
 * Runs a three-slide picture show with localized captions and cross-fades between slides. Start
 * loads the slide textures into m_LTex and the caption painters into m_LDrawF, two lists kept in
 * the same order so a slide index selects both. Update reads taps and Escape while idle, or
 * advances the fade while one runs. OnGUI paints the current slide, lays the incoming slide over
 * it at rising alpha, then draws the buttons. Each caption gets the largest font that fits its
 * box, found by a binary search on the shared GUI styles.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScSlideShow : ScBase
{

	/// <summary>
	/// Slide textures indexed by slide number; m_CurentIndex and m_NewIndex both index this list
	/// and m_LDrawF.
	/// </summary>
	List<Texture2D> m_LTex;
	int m_CurentIndex;
	int m_NewIndex;
	bool m_IsFading = false;
	/// <summary>
	/// Full-screen rect in the 1024x768 reference layout; it is passed through
	/// GUIUtil.AdaptToScreenR on every draw.
	/// </summary>
	Rect m_Rct = new Rect(0,0, 1024,768);
	float m_PicStartTime;

	private delegate void Func();
	/// <summary>
	/// Opacity of the incoming slide during a fade: starts at 0 and ends the fade once it reaches
	/// 1.
	/// </summary>
	float m_AlphaValue = 1.0f;
	float m_FadeSpeed = 3.0f;
	float m_Duration = 5.0f;



	Texture2D m_BtTex;
	Rect m_BtRect = new Rect(0,0,0,0);

	Texture2D m_BtTexNext;
	Rect m_BtRectNext = new Rect(0,0,0,0);

	Texture2D m_BtTexPrec;
	Rect m_BtRectPrec = new Rect(0,0,0,0);

	Rect m_RBtGetDB2;
	Rect m_RLblGetDB2;

	Texture2D m_TexGooglePlay;
	Texture2D m_TexAmazonStore;
	Texture2D m_TexVALROVIAStore;

	/// <summary>
	/// One caption painter per slide, in the same order as m_LTex.
	/// </summary>
	private List<Func> m_LDrawF;

	private GUIStyle m_Style;
	public GUIStyle m_StyleTitle;

	
	public float m_FontSize = 10.0f;

	/// <summary>
	/// Upper bound for the font-size search in DrawLabel; Start replaces it with 64 or 128
	/// depending on screen width.
	/// </summary>
	int MaxFontSize = 20; // IPad 128

	

	// ---------------------------
   
	void Start()
	{
		// The painters are added in slide order so that m_LDrawF[i] draws the text for m_LTex[i].
		m_LDrawF = new List<Func>();
		m_LDrawF.Add(DrawTxtImg1);
		m_LDrawF.Add(DrawTxtImg2);
		m_LDrawF.Add(DrawTxtImg3);

		m_LTex = new List<Texture2D>();
		Loadimages();

		m_PicStartTime = Time.time;


		
		// The menu button sits at the top-left corner, and its hit rect is sized from the
		// texture's own pixel size.
		m_BtTex = (Texture2D)Resources.Load("Images/Slideshow/menuBlanc");
        m_BtRect.x = 0;
		m_BtRect.y = 0;
		m_BtRect.width = m_BtTex.width;
		m_BtRect.height = m_BtTex.height;
		
		m_BtTexNext = (Texture2D)Resources.Load("Images/Slideshow/suivant");
        // Next and previous buttons share y = 696 in the 1024x768 layout, one near each side.
        m_BtRectNext.x = 969;
        m_BtRectNext.y = 696;
		m_BtRectNext.width = m_BtTexNext.width;
		m_BtRectNext.height = m_BtTexNext.height;

		m_BtTexPrec = (Texture2D)Resources.Load("Images/Slideshow/precedent");
        m_BtRectPrec.x = 15;
        m_BtRectPrec.y = 696;
		m_BtRectPrec.width = m_BtTexPrec.width;
		m_BtRectPrec.height = m_BtTexPrec.height;
		
        m_Style = FontMgr.m_StylePara;
        m_StyleTitle = FontMgr.m_StyleTitle;


		// Screens narrower than 1024 px cap caption fonts at 64, and all others at 128.
		MaxFontSize = (Screen.width < 1024)? 64 : 128;

		const float lWBt = 175;
		const float lHBt = 60;

		m_TexGooglePlay = Resources.Load("Images/Slideshow/btnGooglePlay") as Texture2D;
		m_TexAmazonStore = Resources.Load("Images/Slideshow/btnAmazonStore") as Texture2D;
		m_TexVALROVIAStore = Resources.Load("Images/Slideshow/btnVALROVIAStore") as Texture2D;
		

		// Store button anchored to the bottom-right of GUIUtil.IpadScreen: 175x60, inset 15 from
		// the right and 17 from the bottom.
		m_RBtGetDB2 = new Rect(GUIUtil.IpadScreen.x - lWBt - 15, GUIUtil.IpadScreen.y - lHBt - 17, lWBt, lHBt) ; 
		m_RLblGetDB2 = GeometryUtil.ZoomRect(m_RBtGetDB2, 0.7f);
		
	}

    public void Loadimages()
	{
		m_LTex.Add((Texture2D)Resources.Load("Images/SlideShow/Fslideshow1"));
		m_LTex.Add((Texture2D)Resources.Load("Images/SlideShow/Fslideshow2"));
		m_LTex.Add((Texture2D)Resources.Load("Images/SlideShow/Fslideshow3"));
	}

   
	void Update()
	{
		// While idle, a tap is tested against the previous button first, so a tap there goes back
		// instead of also counting as a generic "next" tap. The Escape and menu check at the end
		// runs even during a fade.
		if(LeavingScene()) return;
		if(!m_IsFading)
		{
			// The hit area is m_BtRectPrec passed through GeometryUtil.ZoomRect with factor 2
			// before screen adaptation. From slide 0, StartTransitionPrec wraps to the last slide.
			if(Input.GetMouseButtonDown (0) && MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(GeometryUtil.ZoomRect(m_BtRectPrec, 2f))))
			{
				StartTransitionPrec();
			}
			else if( m_CurentIndex < m_LTex.Count-1 && Input.GetMouseButtonDown(0) && !(MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(m_BtRect))))
			{
				// Any tap outside the menu button advances, but only before the last slide. On the
				// last slide, index 2 of the three loaded, this branch fails, so a tap can reach
				// the store-button branch below.
				StartTransitionNext();
			}
			else if( m_CurentIndex == 2 && Input.GetMouseButtonDown(0) && MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(m_RBtGetDB2)))
			{
				OnClickGetDB2();
			}
		}
		else
		{
			// While fading, input is ignored and only the alpha advances.
			TransitFade();
		}

		if( MouseFinger.TestButtonDown(GUIUtil.AdaptToScreenR(m_BtRect)) || Input.GetKeyDown(KeyCode.Escape))
		{
			LoadLevel("Intro");
		}
	}


	void OnGUI() 
	{
		// Drawing happens only in the Repaint pass, so slides and captions are painted once per
		// frame and not for each GUI event.
		if( Event.current.type ==  EventType.Repaint )
		{
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_Rct), m_LTex[m_CurentIndex]);
            m_LDrawF[m_CurentIndex]();
			
			// The incoming slide and its captions are drawn with GUI.color alpha = m_AlphaValue,
			// so its text and slide 3's store button fade in with it. The colour is restored
			// afterwards so the buttons stay opaque.
			if(m_IsFading)
			{
				Color lOrigCol = GUI.color;
				GUI.color = new Color(1.0f,1.0f,1.0f,m_AlphaValue);
				GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_Rct), m_LTex[m_NewIndex]);
                m_LDrawF[m_NewIndex]();
				GUI.color = lOrigCol;

			}

			GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_BtRect), m_BtTex);
			
			// The next arrow is hidden on the last slide, which matches the Update check that
			// blocks advancing from there.
			if(m_CurentIndex<m_LTex.Count-1)
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_BtRectNext), m_BtTexNext);
		
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_BtRectPrec), m_BtTexPrec);
		}
	}


	public void StartTransitionNext()
	{
		m_NewIndex = m_CurentIndex + 1;
		// Wraps past the end back to slide 0.
		if(m_NewIndex >= m_LTex.Count) { m_NewIndex = 0 ; }
		
		// Reports the target slide index, for example "SlideShow-1", to the stats manager.
		GamingStatsMgr.GetInstance().NotifyState("SlideShow-"+m_NewIndex);
		// If the entry is null, the slide is loaded lazily from the "Img<n+1>" path, where n is
		// the zero-based index.
		if(m_LTex[m_NewIndex] == null)
		{
			m_LTex[m_NewIndex] = (Texture2D) Resources.Load("Images/SlideShow/Img" + (m_NewIndex+1));
		}
		// Setting alpha to 0 and raising m_IsFading hands control to TransitFade on the following
		// frames.
		m_AlphaValue = 0.0f;
		m_IsFading = true;
	}

	public void StartTransitionPrec()
	{
		m_NewIndex = m_CurentIndex - 1;
		if(m_NewIndex < 0)
		{
			// Going back from slide 0 wraps to the last slide, index Count-1.
			m_NewIndex = m_LTex.Count-1;
		}
		
		GamingStatsMgr.GetInstance().NotifyState("SlideShow-"+m_NewIndex);
		if(m_LTex[m_NewIndex] == null)
		{
			m_LTex[m_NewIndex] = (Texture2D) Resources.Load("Images/SlideShow/Img" + (m_NewIndex+1));
		}
		m_AlphaValue = 0.0f;
		m_IsFading = true;
	}

	
	
	
	public void TransitFade()
	{
		// Alpha grows by 3 per second, so a fade lasts about 1/3 s. At 60 fps, dt ≈ 0.0167 adds
		// 0.05 per frame, which is about 20 frames.
		m_AlphaValue += Time.deltaTime*m_FadeSpeed;
	
		// When the fade completes, the incoming slide becomes current. OnGUI then stops drawing
		// the overlay and Update accepts taps again.
		if(m_AlphaValue >= 1.0f)
		{
			m_CurentIndex = m_NewIndex;
			m_IsFading = false;
			m_PicStartTime = Time.time;
		}
	}


	// Dichotomy algo
	public int GetFontSizeDicoTo(ref GUIStyle _Gst, float _width, float _height, string _txt, int _min = 0, int _max = 128)
	{
	   int min = _min;
	   int max =  _max;
	   
	   int size = (int)((min+max)/2);
	   _Gst.fontSize = size;
	   int FontSize = 0;
	
	   GUIContent guiC = new GUIContent(_txt);

	   bool ContainRect = false;

	   float h =0;

	   // The search stops once min and max are within 2 of each other.
	   while((Mathf.Abs(min-max) > 2))
	   {
		   size = (int)((min+max)/2);                          // Binary search for optimal fontsize   
		   _Gst.fontSize =size;                           
		   h = _Gst.CalcHeight(guiC, _width) ;   
	       ContainRect = ( h < _height);                        
		   if (ContainRect)                                     
		   {
	           // EN : text still contains inside the message rectangle. So update to min.
	           // FR : Le texte n'a pas atteint la limite du rectangle. On va prendre un paramètre plus grand.
	           min = size;                                  
	           FontSize = _Gst.fontSize;                    
		   }                                                   
		   else                                                   
		   {                                                   
			  // EN : Font size is too big. So decrease the max font size.
			  // FR : Le texte dépasse du rectangle. On réduit donc le fontsize max.
	          max = size;                                  
		   }   		   

	   }

	   return FontSize;
	}

	   // Brute Force Algo ( not used )
	
	   public int GetFontSize(ref GUIStyle _Gst, float width, float height, string _txt, float _min = 0, float _max = 500)
	   {
	      float w = width*0.85f;
	      float h = height*0.85f;
	
	      GUIContent guiC = new GUIContent(_txt);
	
	  	  Vector2 size = _Gst.CalcSize(guiC);
	      while (size.x > w || size.y > h)
	      {
	          _Gst.fontSize = _Gst.fontSize - 5;
	          size = _Gst.CalcSize(guiC);
	      }
	      float guiSizeY = _Gst.CalcHeight(guiC, w);
	      while (guiSizeY < h )
	      {
	          _Gst.fontSize = _Gst.fontSize + 5;
	          guiSizeY = _Gst.CalcHeight(guiC, w);
	      }
	
	      if (_Gst.fontSize > (int)_max)
	          _Gst.fontSize = (int) _max;
	      if (_Gst.fontSize < (int)_min)
	          _Gst.fontSize = (int) _min;
	
	      return _Gst.fontSize;
	   }


	private void DrawLabel(string _Str, Rect _R, int _Size, float _Angle = 0f, bool _IsTitle = true)
	{
		// Short form that draws black, centred text.
		DrawLabel(_Str, _R, _Size, _Angle, _IsTitle, Color.black, TextAnchor.MiddleCenter);
	}


	private void DrawLabel(string _Str, Rect _R, int _Size, float _Angle, bool _IsTitle, Color _Col, TextAnchor _Align)
	{
		// Skips non-Repaint events, which avoids running the font-size search on input events.
		if (Event.current.type != EventType.Repaint) return ;

		// The style objects are the shared FontMgr instances assigned in Start. Alignment, colour
		// and size are therefore set again on every call, because the previous label has changed
		// them.
		GUIStyle lgs = _IsTitle ? m_StyleTitle : m_Style;

		lgs.alignment = _Align;
		lgs.normal.textColor = _Col;


		// The fitted size is capped by MaxFontSize; the key is resolved through TextMgr.Get with
		// no format arguments.
		lgs.fontSize = GetFontSizeDicoTo(ref lgs, _R.width, _R.height, TextMgr.Get(_Str, new object[] { }),  0, MaxFontSize);
	
		// Rotation is applied around the label's centre and then undone, so later GUI drawing is
		// not tilted.
		GUIUtility.RotateAroundPivot(_Angle, _R.center);
		GUI.Label(_R, TextMgr.Get(_Str, new object[] { }), lgs);
		GUIUtility.RotateAroundPivot(-_Angle, _R.center);
	}


	/// <summary>
	/// Caption layout for slide 1: title, three sentences, subtitle, eight award labels in a row at
	/// y = 630 and a "More" label. Rects are in 1024x768 reference coordinates, and keys follow
	/// "SlideShow.Img1.&lt;Part&gt;".
	/// </summary>
	public void DrawTxtImg1()
	{
		string lStrSlide = "1";
		
		Color lOrange = new Color(0.969f,0.416f,0.047f,1.0f);
		Color lBlueGrey = new Color(0.666f,0.443f,0.278f,1.0f);
		Color lDarkBlue = new Color(0.275f,0.169f,0.094f,1.0f);

		// ---
		Rect lR = GUIUtil.AdaptToScreenR( new Rect(104f, 10f, 830f, 100f) );
		string lStr = "SlideShow.Img"+lStrSlide+".Title";
		DrawLabel(lStr, lR, 66, -1.1f, true);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(568f, 160f, 355f, 54f) );
		lStr = "SlideShow.Img"+lStrSlide+".Sentence1";
		DrawLabel(lStr, lR, 24, 1.2f, false, lOrange, TextAnchor.MiddleLeft);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(591f, 256f, 330f, 54f) );
		lStr = "SlideShow.Img"+lStrSlide+".Sentence2";
		DrawLabel(lStr, lR, 24, -2.93f, false, lOrange, TextAnchor.MiddleLeft);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(597f, 360f, 324f, 88f) );
		lStr = "SlideShow.Img"+lStrSlide+".Sentence3";
		DrawLabel(lStr, lR, 24, -0.78f, false, lOrange, TextAnchor.MiddleLeft);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(12, 496f, 1000f, 45f) );
		lStr = "SlideShow.Img"+lStrSlide+".SubTitle";
		DrawLabel(lStr, lR, 30, 0f, false, lBlueGrey, TextAnchor.MiddleCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(21f, 630f, 100f, 40f) );
		lStr = "SlideShow.Img"+lStrSlide+".Award1";
		DrawLabel(lStr, lR, 16, 0f, false, lDarkBlue, TextAnchor.UpperCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(147f, 630f, 100f, 40f) );
		lStr = "SlideShow.Img"+lStrSlide+".Award2";
		DrawLabel(lStr, lR, 16, 0f, false, lDarkBlue, TextAnchor.UpperCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(284f, 630f, 100f, 40f) );
		lStr = "SlideShow.Img"+lStrSlide+".Award3";
		DrawLabel(lStr, lR, 16, 0f, false, lDarkBlue, TextAnchor.UpperCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(407f, 630f, 100f, 40f) );
		lStr = "SlideShow.Img"+lStrSlide+".Award4";
		DrawLabel(lStr, lR, 16, 0f, false, lDarkBlue, TextAnchor.UpperCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(537f, 630f, 100f, 40f) );
		lStr = "SlideShow.Img"+lStrSlide+".Award5";
		DrawLabel(lStr, lR, 16, 0f, false, lDarkBlue, TextAnchor.UpperCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(654f, 630f, 100f, 40f) );
		lStr = "SlideShow.Img"+lStrSlide+".Award6";
		DrawLabel(lStr, lR, 16, 0f, false, lDarkBlue, TextAnchor.UpperCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(763f, 630f, 100f, 40f) );
		lStr = "SlideShow.Img"+lStrSlide+".Award7";
		DrawLabel(lStr, lR, 16, 0f, false, lDarkBlue, TextAnchor.UpperCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(891f, 630f, 100f, 40f) );
		lStr = "SlideShow.Img"+lStrSlide+".Award8";
		DrawLabel(lStr, lR, 16, 0f, false, lDarkBlue, TextAnchor.UpperCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(802f, 684f, 161f, 73f) );
		lStr = "SlideShow.Img"+lStrSlide+".More";
		DrawLabel(lStr, lR, 27, -2.6f, false);

	}




	/// <summary>
	/// Caption layout for slide 2: a title, one sentence and three highlighted points in orange
	/// title style.
	/// </summary>
	public void DrawTxtImg2()
	{
		string lStrSlide = "2";

		Color lOrange = new Color(0.945f,0.353f,0.137f,1.0f);

		Rect lR = GUIUtil.AdaptToScreenR( new Rect(206f, 8f, 160f, 40f) );
		string lStr = "SlideShow.Img"+lStrSlide+".Title";
		DrawLabel(lStr, lR, 29, 0f, false);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(42f, 330f, 160f, 105f) );
		lStr = "SlideShow.Img"+lStrSlide+".Sentence1";
		DrawLabel(lStr, lR, 22, -1.1f, false, Color.black, TextAnchor.UpperLeft);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(757f, 190f, 150f, 55f) );
		lStr = "SlideShow.Img"+lStrSlide+".Point1";
		DrawLabel(lStr, lR, 37, 0f, true, lOrange, TextAnchor.MiddleCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(608f, 432f, 150f, 52f) );
		lStr = "SlideShow.Img"+lStrSlide+".Point2";
		DrawLabel(lStr, lR, 28, 0f, true, lOrange, TextAnchor.MiddleCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(695f, 636f, 150f, 55f) );
		lStr = "SlideShow.Img"+lStrSlide+".Point3";
		DrawLabel(lStr, lR, 37, 0f, true, lOrange, TextAnchor.MiddleCenter);
	}




	/// <summary>
	/// Caption layout for slide 3: a quote, four orange points and two sentences. It also draws the
	/// store button whose tap area Update tests on this slide.
	/// </summary>
	public void DrawTxtImg3()
	{
		string lStrSlide = "3";

		Color lOrange = new Color(0.996f,0.353f,0.137f,1.0f);

		Rect lR = GUIUtil.AdaptToScreenR( new Rect(630f, 12f, 375f, 198f) );
		string lStr = "SlideShow.Img"+lStrSlide+".Quote1";
		DrawLabel(lStr, lR, 21,-2.7f, false, Color.black, TextAnchor.MiddleLeft);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(41f, 372f, 254f, 57f) );
		lStr = "SlideShow.Img"+lStrSlide+".Point1";
		DrawLabel(lStr, lR, 37, 0f, true, lOrange, TextAnchor.MiddleCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(51f, 467f, 250f, 100f) );
		lStr = "SlideShow.Img"+lStrSlide+".Point2";
		DrawLabel(lStr, lR, 37, 0f, true, lOrange, TextAnchor.MiddleCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(719f, 340f, 250f, 94f) );
		lStr = "SlideShow.Img"+lStrSlide+".Point3";
		DrawLabel(lStr, lR, 37, -2.3f, true, lOrange, TextAnchor.MiddleCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(724f, 446f, 245f, 90f) );
		lStr = "SlideShow.Img"+lStrSlide+".Point4";
		DrawLabel(lStr, lR, 37, 0f, true, lOrange, TextAnchor.MiddleCenter);

		// ---
		lR = GUIUtil.AdaptToScreenR( new Rect(259f, 640f, 535, 45f) );
		lStr = "SlideShow.Img"+lStrSlide+".Sentence1";
		DrawLabel(lStr, lR, 32, 2.6f, false, Color.black, TextAnchor.MiddleCenter);

		// --- 
		lR = GUIUtil.AdaptToScreenR( new Rect(853f, 646f, 132f, 44f) );
		lStr = "SlideShow.Img"+lStrSlide+".Sentence2";
		DrawLabel(lStr, lR, 32, -1.3f, false, Color.black, TextAnchor.MiddleCenter);


        // Uses the Amazon store image when PrefMgr reports the Amazon Android store, and the
        // Google Play image otherwise.
        Texture2D lTexImg = PrefMgr.GetAndroidStore() == PrefMgr.AndroidStore.Amazon ? m_TexAmazonStore : m_TexGooglePlay;
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(m_RBtGetDB2)  , lTexImg );
		
	}


	public void OnClickGetDB2()
	{
		GamingStatsMgr.GetInstance().NotifyState("Open-Buy-DB12+");

		// On Windows and macOS editor or player builds, a web page opens through ScIntro.OpenUrl.
		// Every other platform shows the RateApp purchase dialog instead.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
		{
			ScIntro.OpenUrl( "http://www.mathgame.example/", "DragonBox", true);
		}
		else
		{
		    RateApp.OpenBuyDB12PlusDialog();
		}
	}
	
}
