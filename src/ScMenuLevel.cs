using UnityEngine;

/// <summary>
/// Level menu of the current chapter (scenes ScMenuLevel1..5): one button a level, in rows,
/// showing its dragon when open and a padlock when locked, its number and its stars. Tapping an
/// open level plays it (MathPlay); a locked one plays the locked sound. Back goes to the chapter
/// map.
/// </summary>
public class ScMenuLevel : ScBase
{
	/// <summary>
	/// Levels a row, button size and space between buttons, in layout coordinates.
	/// </summary>
	static readonly int NB_PER_ROW = 5;
	static readonly float BUTTON_SIZE = 128f;
	static readonly float BUTTON_SPACE = 48f;

	// One button a level, named "Level1", "Level2"...
	public GUITexture[] m_AButton = new GUITexture[0];
	public Texture2D m_TexEtoile;

	float m_EtoileResize = 0.6f;

	private void Awake()
	{
		CreateScBackButton("ScMenuChap");
		PlPlayerMgr.Start();

		// Entered without the chapter map (the editor or a shortcut): starts the chapter of the
		// current isle.
		if (MthChapterBk.GetNbChapter() == 0)
		{
			MthChapterBk.Start();
		}
		if (MthLevelBk.m_Inst.NbLevels() == 0)
		{
			MthChapterMgr.StartChapter(ScMenuChap.GetCurrentIsleCurrentLevelDesign());
			MthLevelBk.m_Inst.StartChapter(MthChapterMgr.m_ChapterCurrent.m_Pto);
		}

		GUITexture Fond = GameObject.Find("Fond").guiTexture;
		Fond.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		Fond.texture = (Texture2D)Resources.Load("Images/fond/" + MthChapterMgr.m_ChapterCurrent.m_Pto.m_BackgroundImage);
		m_TexEtoile = (Texture2D)Resources.Load("Images/Fx/Etoiles/Etoile");

		int NbLevels = MthLevelBk.m_Inst.NbLevels();
		m_AButton = new GUITexture[NbLevels];
		for (int i = 0; i < NbLevels; i++)
		{
			GameObject Go = new GameObject("Level" + (i + 1));
			Go.AddComponent("GUITexture");
			m_AButton[i] = Go.guiTexture;
			Rect R = GUIUtil.AdaptToScreenR(GetButtonRect(i, NbLevels));
			// pixelInset counts from the bottom of the screen.
			m_AButton[i].pixelInset = new Rect(R.x, Screen.height - R.y - R.height, R.width, R.height);
			Texture2D Tex = null;
			Color Col = new Color();
			ComputeLevelDragon(ref Tex, ref Col, i);
			m_AButton[i].texture = Tex;
			m_AButton[i].color = Col;
		}
	}

	/// <summary>
	/// Button of level _Idx (layout coordinates, y down): rows of NB_PER_ROW centred on the
	/// screen.
	/// </summary>
	static Rect GetButtonRect(int _Idx, int _NbLevels)
	{
		int NbRows = (_NbLevels + NB_PER_ROW - 1) / NB_PER_ROW;
		int Row = _Idx / NB_PER_ROW;
		int InRow = Mathf.Max(1, System.Math.Min(NB_PER_ROW, _NbLevels - Row * NB_PER_ROW));
		float Cell = BUTTON_SIZE + BUTTON_SPACE;
		float X = GUIUtil.IpadScreen.x / 2 - (InRow * Cell - BUTTON_SPACE) / 2 + (_Idx % NB_PER_ROW) * Cell;
		float Y = GUIUtil.IpadScreen.y / 2 - (NbRows * Cell - BUTTON_SPACE) / 2 + Row * Cell;
		return new Rect(X, Y, BUTTON_SIZE, BUTTON_SIZE);
	}

	/// <summary>
	/// Status of level _Idx of the current chapter, null when it has none (locked).
	/// </summary>
	static PlPlayerStatus.LevelStatus GetStatus(int _Idx)
	{
		return PlPlayerMgr.m_CurrentPlayer.GetLevelStatus(MthChapterMgr.m_ChapterCurrentID, MthLevelBk.m_Inst.FindLevelId(_Idx));
	}

	public static bool LevelIsOpen(int _Idx)
	{
		PlPlayerStatus.LevelStatus Status = GetStatus(_Idx);
		return Status != null && !Status.IsLocked();
	}

	/// <summary>
	/// As the chapter map: the padlock, dark, for a locked level; else the level's dragon.
	/// </summary>
	void ComputeLevelDragon(ref Texture2D _Tex, ref Color _Col, int _Idx)
	{
		if (!LevelIsOpen(_Idx))
		{
			_Col.r = _Col.b = _Col.g = 0.2f;
			_Col.a = 0.5f;
			_Tex = (Texture2D)Resources.Load("Images/fond/kadna");
		}
		else
		{
			_Col = Color.grey;
			int Lvl = MthLevelBk.GetLevel(MthLevelBk.m_Inst.FindLevelId(_Idx)) + 1;
			TextureUtil.LoadFromBytes(ref _Tex, "DragonsDemi/L" + (MthChapterMgr.m_ChapterCurrentID + 1) + "_0" + Lvl);
		}
	}

	void Update()
	{
		if (LeavingScene())
			return;

		if (HandleOnScBackButton())
			return;

		if (Input.GetButtonUp("Fire1"))
		{
			for (int i = 0; i < m_AButton.Length; ++i)
			{
				if (m_AButton[i].HitTest(Input.mousePosition))
				{
					StartLevel(i);
				}
			}
		}
	}

	/// <summary>
	/// Plays level _Idx when open, else the locked sound.
	/// </summary>
	public void StartLevel(int _Idx)
	{
		if (LevelIsOpen(_Idx))
		{
			ScInfoMgr.m_LevelToLoad = MthLevelBk.m_Inst.FindLevelId(_Idx);
			GOMusicMgr.PlayClip2D("Sons/click_sound");
			LoadLevel("MathPlay");
		}
		else
		{
			GOMusicMgr.PlayClip2D("Sons/locked_chapter_or_level/locked_chapter3");
		}
	}

	/// <summary>
	/// The chapter's title, and under each button its number and, once won, its stars.
	/// </summary>
	void OnGUI()
	{
		if (LeavingScene())
			return;

		DrawBackButton();

		GUISkin lSkinNow = GUI.skin;
		GUI.skin.font = FontMgr.GetFontTitle(FontMgr.FontLevel.Large).font;

		string Title = TextMgr.Get("MenuChap.ChapterX", MthChapterMgr.m_ChapterCurrentID + 1);
		Vector2 TitleSize = GUIUtil.MeasureString(Title);
		GUI.Label(new Rect(Screen.width / 2 - TitleSize.x / 2, 20f * GUIUtil.AdaptScreenHeightFactor(), TitleSize.x, TitleSize.y), Title);

		for (int i = 0; i < m_AButton.Length; ++i)
		{
			Rect R = GUIUtil.AdaptToScreenR(GetButtonRect(i, m_AButton.Length));
			string Number = (i + 1).ToString();
			Vector2 NumberSize = GUIUtil.MeasureString(Number);
			GUI.Label(new Rect(R.x + R.width / 2 - NumberSize.x / 2, R.y + R.height, NumberSize.x, NumberSize.y), Number);

			PlPlayerStatus.LevelStatus Status = GetStatus(i);
			if (Status != null && Status.IsWon() && m_TexEtoile != null)
			{
				int NbStar = Status.GetNbStar();
				Rect S = new Rect(0, R.y + R.height + NumberSize.y, m_TexEtoile.width * m_EtoileResize * GUIUtil.AdaptScreenWidthFactor(), m_TexEtoile.height * m_EtoileResize * GUIUtil.AdaptScreenHeightFactor());
				S.x = R.x + R.width / 2 - NbStar * S.width / 2;
				for (int s = 0; s < NbStar; s++)
				{
					GUI.DrawTexture(S, m_TexEtoile);
					S.x += S.width;
				}
			}
		}

		GUI.skin = lSkinNow;
	}
}
