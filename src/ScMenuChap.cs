/*
 * Shows a chapter-select map of five islands scrolled sideways. The static m_T is the scroll
 * position. Drags in Update set the speed m_vx, and FixedUpdate damps that speed and clamps m_T
 * before SetGUIPosition places the background, islands and dragon icons. On release the nearest
 * island is saved per level-design key, and a short, nearly still tap on an open island starts
 * that chapter and loads its level menu. AddOneDragon adds one dragon or lock icon every 0.1 s,
 * and OnGUI draws the chapter labels, star counts, total score and avatar.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class ScMenuChap : ScBase
{
	public static ScMenuChap m_Inst;
	
	public GUITexture 	m_Fondall;
	/// <summary>
	/// Both arrays have NB_ISLANDS slots. Awake fills m_AIle from the objects ile1 to ile5, and
	/// AddOneDragon fills m_ADragon one slot at a time.
	/// </summary>
	public GUITexture[] m_AIle=new GUITexture[NB_ISLANDS];
	public GameObject[] m_ADragon = new GameObject[NB_ISLANDS];
	public GUISkin 		m_Skin;
	public Texture2D 	m_TexEtoile;
	static readonly int NB_ISLANDS = 5;

	float 	m_EtoileResize=0.6f;
	/// <summary>
	/// m_DelayTime holds the next Time.time at which AddOneDragon may create an icon.
	/// </summary>
	float 	m_Delay 		= 0.1f;
	float   m_DelayTime;
	// The scroll speed keeps nine tenths of itself a step: a throw stops within a fraction of a
	// second, and the push back at either end dies out instead of carrying the map away.
	public float 	m_decreaseVx = 0.9f;
	public bool  m_ScreenIsMoving;
	public float m_vx;
	
	/// <summary>
	/// Each island wobbles around its slot on a circle with angle m_Theta and radius m_Radius. The
	/// radius speed m_VRadius drifts randomly.
	/// </summary>
	float[] m_Theta  = new float[5];
	float[] m_Radius = new float[5];
	float[] m_VRadius = new float[5];
	/// <summary>
	/// A value of 0 centres island 1 and 1 centres island 5. RecomputeOffsetAndSpeed lets it
	/// overshoot to between -0.05 and 1.05.
	/// </summary>
	public static float m_T =0.00f;
	public static float m_v = 0.02f;
	/// <summary>
	/// Remembers the last island per level-design loader key, so each design keeps its own
	/// position. A missing key reads as island 0.
	/// </summary>
	static Dictionary<string,int> m_CurrentIslePerLevelDesign = new Dictionary<string, int>();
	public ScMenuChap()
	{}
	

	static public int GetCurrentIsleCurrentLevelDesign()
	{
		int theCurrentIsle = 0;
		if (m_CurrentIslePerLevelDesign.ContainsKey(PrefMgr.GetSelectedLevelDesignLoaderKey()))
		{
			theCurrentIsle = m_CurrentIslePerLevelDesign[PrefMgr.GetSelectedLevelDesignLoaderKey()];
		}
		
		return theCurrentIsle;
	}
	
	static public void SetCurrentIsleCurrentLevelDesign(int _NewCurrentIsle)
	{
		int theCurrentIsle = MathUtil.Within(_NewCurrentIsle, 0, ScMenuChap.NB_ISLANDS - 1);
		m_CurrentIslePerLevelDesign[PrefMgr.GetSelectedLevelDesignLoaderKey()] = theCurrentIsle;
	}




	private void Awake()
	{
		m_Inst = this;
		MthChapterBk.Start();

		CreateScBackButton("Intro");

		m_Fondall = GameObject.Find("Fondall").guiTexture;
		m_Fondall.pixelInset = GUIUtil.AdaptToScreenR(m_Fondall.pixelInset);
		
		for(int i =0;i<5;++i)
		{
			m_AIle[i] = GameObject.Find("ile"+(i+1)).guiTexture;
			m_AIle[i].pixelInset = GUIUtil.AdaptToScreenR(m_AIle[i].pixelInset);
			// Start angles are 3π/5 apart, so neighbouring islands wobble out of phase. The radius
			// starts at 5 pixels of offset.
			m_Theta[i] = i*Mathf.PI*3.0f/5.0f;
			m_Radius[i] = 5.0f;
			m_VRadius[i] = UnityEngine.Random.Range(-0.1f,0.1f);
		}
		
		// The first dragon icon appears 0.1 s after Awake.
		m_DelayTime = Time.time+m_Delay;
		PlPlayerMgr.Start();
	}

	void Start () 
	{ 
		// Restores the remembered island as a scroll fraction: index 2 gives 2/4 = 0.5.
		m_T = (float)GetCurrentIsleCurrentLevelDesign() / (float)(m_AIle.Length - 1);
	}

	void SetGUIPosition()
	{
		// Fond
		Rect grect = m_Fondall.pixelInset;
		// The background moves from x = -50 at m_T 0 to -50-(width-100) at m_T 1. On an 800-pixel
		// screen that is -50 to -750, slower than the islands.
		grect.x = -50.0f-m_T*(Screen.width-100);
		m_Fondall.pixelInset = grect;
		
		float tx,ty;
		
		for(int i =0;i<5;++i)
		{
			grect = m_AIle[i].pixelInset;
			tx = Mathf.Cos(m_Theta[i])*m_Radius[i];
			ty = Mathf.Sin(m_Theta[i])*m_Radius[i];
			// The angle grows by 2π/1000 per step, so each island makes one full wobble circle
			// every 1000 fixed updates.
			m_Theta[i]+=0.0062831854f;
			// Each step removes a fifth of the radius speed and adds noise, which keeps that speed
			// small.
			m_VRadius[i] += UnityEngine.Random.Range(-0.03f,0.03f)-m_VRadius[i]/5.0f;
			m_Radius[i] += m_VRadius[i];
			
			grect.y = Mathf.Floor(Screen.height/2-grect.height/2+ty);
			// Islands sit half a screen apart, and m_T spans two screen widths, which covers the
			// four gaps between five islands.
			grect.x = Mathf.Floor(Screen.width/2-grect.width/2+Screen.width/2*i-m_T*(Screen.width*4/2)+tx);
			m_AIle[i].pixelInset = grect;
			
			// Dragon Ball
			if(m_ADragon[i]!=null)
			{
				// The scale is set to zero so the GUITexture is sized and placed by its pixelInset
				// alone.
				m_ADragon[i].transform.localScale = Vector3.zero;
				Rect gr;
				gr = new Rect();
				// Centres the icon on its island, sized from the texture times the screen adapt
				// factors.
				gr.x = Mathf.Floor(grect.x) + grect.width/2 - GUIUtil.AdaptScreenWidthFactor()*m_ADragon[i].guiTexture.texture.width/2;
				gr.y = Mathf.Floor(grect.y) + grect.height/2 - GUIUtil.AdaptScreenHeightFactor()*m_ADragon[i].guiTexture.texture.height/2;
				gr.width = GUIUtil.AdaptScreenWidthFactor()*m_ADragon[i].guiTexture.texture.width;
				gr.height = GUIUtil.AdaptScreenHeightFactor()*m_ADragon[i].guiTexture.texture.height;
				m_ADragon[i].guiTexture.pixelInset = gr;
			}
		}
	}

	void FixedUpdate()
	{
		if (LeavingScene()==true)
			return;

		// The offset is updated first, so the islands and icons are placed at this step's scroll
		// position.
		this.RecomputeOffsetAndSpeed();
		AddOneDragon();
		SetGUIPosition();
	}

	void RecomputeOffsetAndSpeed()
	{
		// Handle offset
		m_T += m_vx;
		// Clamps overshoot to 0.05 past either end.
		if (m_T < -0.05f)
		{
			m_T = -0.05f;
		}
		
		if (m_T>1.05f)
		{
			m_T = 1.05f;
		}
		
		// Handle speed
		m_vx *= m_decreaseVx;
		if (m_T<0.0f) 
		{			
			m_vx = 0.001f;
		}
		
		if (m_T>1.0f)
		{
			m_vx -= 0.001f;
		}
	}


	/// <summary>
	/// A release within 0.4 s of the press, and within 100 pixels horizontally of it, counts as a
	/// tap rather than a drag.
	/// </summary>
	float m_TimeButtonDown;
	Vector3 m_LastPosition = new Vector3(-1,-1,-1);
	Vector3 m_PosButtonDown= new Vector3(-1,-1,-1);
	float m_TimeMaxClic = 0.4f;
	float m_DistMaxClic = 100.0f;
	
	void Update()
	{
		if (LeavingScene()==true)
			return;
		
		if (HandleOnScBackButton()==true)
			return;

		if (Input.GetButtonDown("Fire1"))
		{
			m_LastPosition = m_PosButtonDown = Input.mousePosition;
			m_TimeButtonDown = Time.time; 
		}
		
		// m_LastPosition.x stays -1 until the first press in this scene, so a button already held
		// on entry does not drag.
		if (Input.GetButton("Fire1") && m_LastPosition.x!=-1)
		{
			float dtemps = Time.time - m_TimeButtonDown;
			if (dtemps>0)
			{
				float dx = Input.mousePosition.x - m_PosButtonDown.x;
				// The speed is the average horizontal velocity since the press, negated so that
				// dragging right scrolls toward island 1. 500 pixels in 0.5 s gives m_vx = -0.01.
				m_vx = (-0.00001f)* dx / dtemps;
				
				m_LastPosition = Input.mousePosition;
			}
		}
		
		if (Input.GetButtonUp("Fire1"))
		{
			// Stores the nearest island, such as m_T 0.6 giving round(2.4) = 2. m_T itself keeps
			// its value; Start reads the stored island on the next entry.
			int select = Mathf.RoundToInt(m_T*4.0f);			// To modify if more than 5 chapters
			SetCurrentIsleCurrentLevelDesign(select);

			// Manage if it is a Click (and not a drag)
			float deltaTime = Time.time - m_TimeButtonDown;
			if (deltaTime < m_TimeMaxClic)
			{
				if(Mathf.Abs(Input.mousePosition.x - m_PosButtonDown.x) < m_DistMaxClic)
				{
					for(int i = 0; i < m_AIle.Length ; ++i)
					{
						if (m_AIle[i].HitTest(Input.mousePosition))
						{
							if(ChapterIsOpen(i))
							{
								// A half-red tint marks the chosen chapter's dragon.
								Color c = Color.red;
								c.r/=2;
								if (m_ADragon[i]!=null)
								{
									m_ADragon[i].guiTexture.color=c;
								}
								this.StartChapter(i);

				                GOMusicMgr.PlayClip2D("Sons/click_sound");
							}
							else 
							{
								GOMusicMgr.PlayClip2D("Sons/locked_chapter_or_level/locked_chapter3");
							}
						}
					}
				}
            }
		}
	}

	private bool ChapterIsOpen(int _which)
	{
		PlPlayerStatus theCurrentPlayerStatus = PlPlayerMgr.m_CurrentPlayer;
		// The unlock check runs before the lock state is read.
		theCurrentPlayerStatus.VerifyChapterUnlock(_which);
	    
		PlPlayerStatus.ChapterStatus thechapterStatus = theCurrentPlayerStatus.GetOrCreateChapterStatus(_which);
	    if (thechapterStatus.IsLocked())
        {
            return false;
        }
		return true;
	}
	
	void OnGUI()
	{
		if (LeavingScene()==true)
			return;
		
		DrawBackButton();
		
		if(PrefMgr.m_ShowVersion==true)
			GUI.Label (new Rect(10.0f, 10.0f, 200.0f, 100.0f), "Version " + PrefMgr.GetFullDisplayVersionNumber());
		GUISkin lSkinNow = GUI.skin;
		GUI.skin.font = FontMgr.GetFontTitle(FontMgr.FontLevel.Large).font;
		for(int i =0;i<m_ADragon.Length;++i)
		{
			if(m_ADragon[i]!=null)
			{
				// The star texture loads lazily with the first drawn icon, and the score block
				// below waits for it.
				if (m_TexEtoile==null)
				{
					m_TexEtoile = (Texture2D)Resources.Load("Images/Fx/Etoiles/Etoile");
				}
				PlPlayerStatus theCurrentPlayerStatus = PlPlayerMgr.m_CurrentPlayer;
				PlPlayerStatus.ChapterStatus thechapterStatus = theCurrentPlayerStatus.GetOrCreateChapterStatus(i);
				if(!thechapterStatus.IsLocked())
				{
					Rect rrect = new Rect();
					Rect grect = m_AIle[i].pixelInset;
					Rect firstIsle = m_AIle[0].pixelInset;
					rrect.x = grect.x+grect.width/3.0f;
					// Labels sit under the first island's bottom edge, so the wobble of island 1
					// moves every label's height.
					rrect.y = firstIsle.y+firstIsle.height;
					rrect.height = 200.0f;
					rrect.width = 200.0f;
					
					int chapterNumber = i+1;
					string chapterTranslate = TextMgr.Get("MenuChap.ChapterX", chapterNumber);
					GUI.Label(rrect, chapterTranslate);
					
					rrect.y += GUIUtil.MeasureString(chapterTranslate).y * 1.0f;
					rrect.width =m_TexEtoile.width*m_EtoileResize*GUIUtil.AdaptScreenWidthFactor();
					rrect.height = m_TexEtoile.height*m_EtoileResize*GUIUtil.AdaptScreenHeightFactor();
					GUI.DrawTexture(rrect,m_TexEtoile);
					rrect.x += rrect.width+10.0f;
					rrect.width = 200.0f;
					rrect.height = 200.0f;
					int nbEtoile = thechapterStatus.CountNbStars();
					// Shows stars earned over the chapter maximum, such as 7/24.
					GUI.Label(rrect,nbEtoile+"/"+MthChapterBk.m_LChapterPto[i].m_NbStarMax);
				}
			}
		}


		// Score au téléphone
		if(m_TexEtoile!=null)
		{
			// The score is anchored at five sixths of the width and shifted left by its own width,
			// so it ends there. The star and avatar follow to its right.
			Rect scoreMGSrect = new Rect((float)(Screen.width*5/6),Screen.height-(70.0f*GUIUtil.AdaptScreenHeightFactor()),200.0f,100.0f);
			PlPlayerStatus pPlayer = PlPlayerMgr.m_CurrentPlayer;
			int cResult = pPlayer.CountResult();
			string tScore = cResult.ToString();
			Vector2 tScoreSize = GUIUtil.MeasureString(tScore);
			scoreMGSrect.x -= tScoreSize.x;
			GUI.Label(scoreMGSrect, tScore);

			Rect teteilRect = scoreMGSrect;
			teteilRect.x += tScoreSize.x + 10*GUIUtil.AdaptScreenWidthFactor();
			teteilRect.width = m_TexEtoile.width*m_EtoileResize*GUIUtil.AdaptScreenWidthFactor();
			teteilRect.height = m_TexEtoile.height*m_EtoileResize*GUIUtil.AdaptScreenHeightFactor();
			teteilRect.y += tScoreSize.y/2 - teteilRect.height/2;
			GUI.DrawTexture(teteilRect,m_TexEtoile);

			Texture2D tT = PlPlayerMgr.GetCurrentAvatarTex();
			if(tT!=null)
			{
				teteilRect.x += teteilRect.width;
				// The avatar is drawn at two thirds of its texture size, scaled to the screen.
				teteilRect.width = tT.width*2/3 * GUIUtil.AdaptScreenWidthFactor();
				teteilRect.height = tT.height*2/3 * GUIUtil.AdaptScreenHeightFactor();
				teteilRect.y -= teteilRect.height/2;
				GUI.DrawTexture(teteilRect,tT);
			}
		}
		
		GUI.skin = lSkinNow;
		
	}
	
	public void StartChapter(int which)
	{
		// Verif
		if(which>=MthChapterBk.GetNbChapter())
		{
			LoadLevel("ScMenuChap");
			return;
		}

		SetCurrentIsleCurrentLevelDesign(which);

		// Reads back the stored island rather than which, so the stored value and the started
		// chapter stay the same.
		MthChapterMgr.StartChapter(GetCurrentIsleCurrentLevelDesign());
		MthLevelBk.m_Inst.StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
		// Each chapter has its own level menu scene; index 0 loads ScMenuLevel1.
		LoadLevel("ScMenuLevel"+(GetCurrentIsleCurrentLevelDesign()+1));         
	}


	private void AddOneDragon()
	{
		if (Time.time<m_DelayTime)
		{
			return;
		}		
		m_DelayTime = Time.time+m_Delay;

		// Only the first empty slot is filled per call, so the five icons appear one by one, 0.1 s
		// apart.
		for(int i =0;i<m_ADragon.Length;++i)
		{
			if(m_ADragon[i]==null)
			{
				GameObject go1 = new GameObject();
				go1.AddComponent("GUITexture");
				go1.transform.localPosition = m_AIle[i].transform.localPosition+new Vector3(0,0,1);
				go1.transform.localScale = Vector3.zero;
				GUITexture tex = go1.guiTexture;
				Texture2D T2D=null;
				Color Col = new Color();
				ComputeChapterDragon(ref T2D, ref Col,i);
				tex.guiTexture.texture = T2D;
				tex.guiTexture.color = Col;
				m_ADragon[i] = go1;
				break;
			}
		}
	}
	
	void ComputeChapterDragon(ref Texture2D _Tex, ref Color _Col, int _Chapter)
	{
		PlPlayerStatus theCurrentPlayerStatus = PlPlayerMgr.m_CurrentPlayer;
		theCurrentPlayerStatus.VerifyChapterUnlock(_Chapter);
		PlPlayerStatus.ChapterStatus thechapterStatus = theCurrentPlayerStatus.GetOrCreateChapterStatus(_Chapter);
		if(thechapterStatus.IsLocked())
		{
			// A locked chapter gets a dim, half-transparent lock image.
			_Col.r = _Col.b = _Col.g = 0.2f;
			_Col.a = 0.5f;
			_Tex = (Texture2D)Resources.Load ("Images/fond/kadna");
		}
		else
		{
			_Col = Color.grey;
			// An unlocked chapter shows the half-size dragon of its last unlocked level, using the
			// same path format as ScInfoMgr, and throws if that resource is missing.
			int iMax = FindLastUnlockedLevelIdxForChapter(theCurrentPlayerStatus, _Chapter);
			
			string tNameFile = "DragonsDemi/L"+(_Chapter+1)+"_0"+iMax;
			TextureUtil.LoadFromBytes(ref _Tex,tNameFile);
			if (_Tex ==null)
				throw new System.Exception("Resource '"+tNameFile+"' not found");
		}

	}

	private int FindLastUnlockedLevelIdxForChapter(PlPlayerStatus Player, int ChapterId)
	{
		// Gives 1 when no level is unlocked and 8 when the level design is fully open. Otherwise
		// it is the in-chapter level index plus one, so index 3 gives 4.
		int result = 1;
		if (Player.IsLevelDesignFullyOpen())
		{
			result = 8;
		}
		else
		{
			PlPlayerStatus.LevelStatus thelastLevelUnlocked = Player.FindLastUnlockedLevelForChapter(ChapterId);
			if (thelastLevelUnlocked != null)
			{
				result = MthLevelBk.GetLevel(thelastLevelUnlocked.m_NumLevel)+1;
			}
		}
		return result;
	}


	void OnDestroy()
	{
	}
}
