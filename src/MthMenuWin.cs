using UnityEngine;

/// <summary>
/// The score window shown after a level is won: the level's number and its three stars, those
/// earned lit one after another. It has finished opening once the last earned star is lit.
/// </summary>
public class MthMenuWin
{
	// Seconds between two stars lit; the first is lit one step after the opening.
	static readonly float STAR_STEP = 0.4f;

	private bool m_Open;
	private float m_TimeOpen;
	private int m_NbStar;
	private int m_NumLevel;

	private Texture2D m_TexPopUp;
	private Texture2D m_TexEtoile;

	public MthMenuWin()
	{
		m_TexPopUp = (Texture2D)Resources.Load("Images/Fx/PopUp");
		m_TexEtoile = (Texture2D)Resources.Load("Images/Fx/Etoiles/Etoile");
	}

	/// <summary>
	/// Opens on the result just computed, for the level being played.
	/// </summary>
	public void Open()
	{
		m_Open = true;
		m_TimeOpen = Time.time;
		m_NbStar = MthLevelResult.m_Inst.m_NbStar;
		m_NumLevel = MainScript.m_Instance.m_CurrentLevelIdx + 1;
	}

	public void Close()
	{
		m_Open = false;
	}

	public bool HasFinished()
	{
		return m_Open && Time.time >= m_TimeOpen + STAR_STEP * m_NbStar;
	}

	/// <summary>
	/// The panel on the left half (the dragon grows on the right), its title, the stars (those not
	/// earned faint) and, once opened, the word to go on.
	/// </summary>
	public void OnGUI()
	{
		if (!m_Open)
		{
			return;
		}
		Rect RPanel = new Rect(62, 184, 400, 300);
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(RPanel), m_TexPopUp);
		FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(new Rect(RPanel.x, RPanel.y + 20, RPanel.width, 60)), TextMgr.Get("Play.LevelWon", m_NumLevel), FontMgr.Type.Title, 3, false);

		int NbLit = Mathf.FloorToInt((Time.time - m_TimeOpen) / STAR_STEP);
		Color SaveColor = GUI.color;
		for (int i = 0; i < 3; i++)
		{
			Color C = SaveColor;
			C.a = (i < m_NbStar && i < NbLit) ? 1f : 0.25f;
			GUI.color = C;
			GUI.DrawTexture(GUIUtil.AdaptToScreenR(new Rect(RPanel.x + 80 + i * 88, RPanel.y + 110, 64, 64)), m_TexEtoile);
		}
		GUI.color = SaveColor;

		if (HasFinished())
		{
			FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(new Rect(RPanel.x, RPanel.y + 210, RPanel.width, 50)), "ChapterWin.PlayNext", FontMgr.Type.Tuto, 2, true);
		}
	}
}
