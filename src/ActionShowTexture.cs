using UnityEngine;

/// <summary>
/// Shows a texture at a position and zoom for a duration, coming from a starting position when
/// one is set.
/// </summary>
public class ActionShowTexture : ActionBase
{
	private Vector2 m_Pos;

	private Vector2 m_Zoom;

	private Texture m_Tex;

	private float m_Duration;

	private bool m_HasStartingPos;

	private Vector2 m_StartingPos;

	public ActionShowTexture(Vector2 _Pos, Vector2 _Zoom, Texture _Tex, float _Duration)
	{
		m_Pos = _Pos;
		m_Zoom = _Zoom;
		m_Tex = _Tex;
		m_Duration = _Duration;
	}

	public void SetStartingPos(Vector2 _Pos)
	{
		m_HasStartingPos = true;
		m_StartingPos = _Pos;
	}
}
