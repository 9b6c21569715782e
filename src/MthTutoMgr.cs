using UnityEngine;

/// <summary>
/// The level's tutorial and hint texts. At a level's start, while PrefMgr.GetShowTuto(), the
/// level's tutorial text is shown and blocks play until tapped; the hint button shows the level's
/// hint the same way.
/// </summary>
public class MthTutoMgr
{
	// The level whose start was seen, so its tutorial is shown once a start.
	private MthLevelPto m_Pto;

	// The text shown, null when none.
	private string m_Text;

	// When the text was shown: the tap that showed it does not close it.
	private float m_TimeShown;

	private Texture2D m_TexPopUp;

	public MthTutoMgr()
	{
		m_TexPopUp = (Texture2D)Resources.Load("Images/Fx/PopUp");
	}

	static MthLevelPto Level()
	{
		return MainScript.m_Instance.m_LevelInst.m_Pto;
	}

	void Show(string _Text)
	{
		if (!string.IsNullOrEmpty(_Text))
		{
			m_Text = _Text;
			m_TimeShown = Time.time;
		}
	}

	public bool IsBlocking()
	{
		return m_Text != null;
	}

	public bool HasHintTuto()
	{
		return !string.IsNullOrEmpty(Level().m_Hint);
	}

	public void DoHintTuto()
	{
		Show(Level().m_Hint);
	}

	/// <summary>
	/// After an undo that leaves more to undo: a text shown about the line before is closed.
	/// </summary>
	public void DoUndoTuto()
	{
		EndTuto();
	}

	/// <summary>
	/// The level is back at its start line: its tutorial is shown again, as at its start.
	/// </summary>
	public void RestartTuto()
	{
		EndTuto();
		if (PrefMgr.GetShowTuto())
		{
			Show(Level().m_Tuto);
		}
	}

	public void EndTuto()
	{
		m_Text = null;
	}

	/// <summary>
	/// A tap after the text was shown closes it.
	/// </summary>
	public void Update()
	{
		if (IsBlocking() && Time.time > m_TimeShown && MouseFinger.TestButtonUp(new Rect(0, 0, Screen.width, Screen.height)))
		{
			EndTuto();
		}
	}

	/// <summary>
	/// A level that has just started shows its tutorial.
	/// </summary>
	public void FixedUpdate()
	{
		if (Level() != m_Pto)
		{
			m_Pto = Level();
			RestartTuto();
		}
	}

	/// <summary>
	/// The text on its panel, above the board.
	/// </summary>
	public void OnGUI()
	{
		if (m_Text == null)
		{
			return;
		}
		Rect R = GUIUtil.AdaptToScreenR(new Rect(212, 80, 600, 180));
		GUI.DrawTexture(R, m_TexPopUp);
		FontMgr.GUILabelCenteredInRect(R, m_Text, FontMgr.Type.Tuto, 2, false);
	}
}
