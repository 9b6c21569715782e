using UnityEngine;

/// <summary>
/// Shows a text moving from one position to another over a duration. The position is the top
/// left of the text in layout coordinates; the alpha goes from the start's to the target's.
/// </summary>
public class ActionShowText : ActionWait
{
	/// <summary>
	/// A position and its alpha; [0] start, [1] target.
	/// </summary>
	public class PosTarget
	{
		public Vector2 m_Pos;

		public float m_Alpha = 1f;
	}

	/// <summary>
	/// False when m_Text is shown as it is, not as a TextMgr key.
	/// </summary>
	public bool m_UseTextMgr = true;

	public PosTarget[] m_LPosTarget = new PosTarget[] { new PosTarget(), new PosTarget() };

	private FontMgr.Type m_FontType;

	private int m_FontSize;

	private string m_Text;

	public ActionShowText(Vector2 _From, Vector2 _To, FontMgr.Type _FontType, int _FontSize, string _Text, float _Duration)
		: base(_Duration)
	{
		m_LPosTarget[0].m_Pos = _From;
		m_LPosTarget[1].m_Pos = _To;
		m_FontType = _FontType;
		m_FontSize = _FontSize;
		m_Text = _Text;
	}

	/// <summary>
	/// Where the text is now (top left, layout coordinates).
	/// </summary>
	private Vector2 GetPos()
	{
		float t = Progress();
		return new Vector2(Mathf.Lerp(m_LPosTarget[0].m_Pos.x, m_LPosTarget[1].m_Pos.x, t), Mathf.Lerp(m_LPosTarget[0].m_Pos.y, m_LPosTarget[1].m_Pos.y, t));
	}

	public override bool OnGUI()
	{
		if (!m_IsStarted)
		{
			return true;
		}
		string text = m_UseTextMgr ? TextMgr.Get(m_Text) : m_Text;
		GUISkin skin = m_FontType == FontMgr.Type.Title ? FontMgr.GetFontTitle(m_FontSize) : FontMgr.GetFontTuto(m_FontSize);
		Vector2 size = skin.label.CalcSize(new GUIContent(text));
		Vector2 zoom = GUIUtil.GetZoomScreen();
		Vector2 pos = GetPos();

		Color OldColor = GUI.color;
		Color GuiColor = OldColor;
		GuiColor.a = Mathf.Lerp(m_LPosTarget[0].m_Alpha, m_LPosTarget[1].m_Alpha, Progress());
		GUI.color = GuiColor;
		FontMgr.GUILabelCenteredInRect(GUIUtil.AdaptToScreenR(new Rect(pos.x, pos.y, size.x / zoom.x, size.y / zoom.y)), text, m_FontType, m_FontSize, false);
		GUI.color = OldColor;
		return Progress() < 1f;
	}
}
