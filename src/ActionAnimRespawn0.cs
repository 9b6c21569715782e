using UnityEngine;

/// <summary>
/// The animation of a 0 coming back, at a position and zoom.
/// </summary>
public class ActionAnimRespawn0 : ActionBase
{
	private Vector2 m_Pos;

	private Vector2 m_Zoom;

	public ActionAnimRespawn0(Vector2 _Pos, Vector2 _Zoom)
	{
		m_Pos = _Pos;
		m_Zoom = _Zoom;
	}
}
