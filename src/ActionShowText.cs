using UnityEngine;

/// <summary>
/// Shows a text moving from one position to another over a duration.
/// </summary>
public class ActionShowText : ActionBase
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

	private float m_Duration;

	public ActionShowText(Vector2 _From, Vector2 _To, FontMgr.Type _FontType, int _FontSize, string _Text, float _Duration)
	{
		m_LPosTarget[0].m_Pos = _From;
		m_LPosTarget[1].m_Pos = _To;
		m_FontType = _FontType;
		m_FontSize = _FontSize;
		m_Text = _Text;
		m_Duration = _Duration;
	}
}
