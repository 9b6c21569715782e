using UnityEngine;

/// <summary>
/// Shows a texture at a position and zoom for a duration, coming from a starting position when
/// one is set. The position is the texture's top left in layout coordinates; its size is the
/// texture's times the zoom.
/// </summary>
public class ActionShowTexture : ActionWait
{
	private Vector2 m_Pos;

	private Vector2 m_Zoom;

	private Texture m_Tex;

	private bool m_HasStartingPos;

	private Vector2 m_StartingPos;

	public ActionShowTexture(Vector2 _Pos, Vector2 _Zoom, Texture _Tex, float _Duration)
		: base(_Duration)
	{
		m_Pos = _Pos;
		m_Zoom = _Zoom;
		m_Tex = _Tex;
	}

	public void SetStartingPos(Vector2 _Pos)
	{
		m_HasStartingPos = true;
		m_StartingPos = _Pos;
	}

	public override bool OnGUI()
	{
		if (!m_IsStarted || m_Tex == null)
		{
			return true;
		}
		// Without a starting position the texture stays at m_Pos the whole time.
		Vector2 Where = m_Pos;
		if (m_HasStartingPos)
		{
			float t = Progress();
			Where.x = Mathf.Lerp(m_StartingPos.x, m_Pos.x, t);
			Where.y = Mathf.Lerp(m_StartingPos.y, m_Pos.y, t);
		}
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(new Rect(Where.x, Where.y, m_Tex.width * m_Zoom.x, m_Tex.height * m_Zoom.y)), m_Tex);
		return true;
	}
}
