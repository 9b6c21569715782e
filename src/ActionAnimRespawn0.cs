using UnityEngine;

/// <summary>
/// The animation of a 0 coming back, at a position and zoom: a glow drawn at the card's place
/// (its top left at the position, its size the texture's times the zoom) that grows from nothing
/// around its centre and fades in over RESPAWN_LENGTH seconds; the new card is shown after it.
/// </summary>
public class ActionAnimRespawn0 : ActionWait
{
	/// <summary> Seconds the glow lasts. </summary>
	const float RESPAWN_LENGTH = 0.5f;

	private Vector2 m_Pos;

	private Vector2 m_Zoom;

	private Texture2D m_Tex;

	public ActionAnimRespawn0(Vector2 _Pos, Vector2 _Zoom)
		: base(RESPAWN_LENGTH)
	{
		m_Pos = _Pos;
		m_Zoom = _Zoom;
	}

	public override void StartAction()
	{
		base.StartAction();
		TextureUtil.LoadFromBytes(ref m_Tex, "Images/Fx/Respawn0");
	}

	public override bool OnGUI()
	{
		if (!m_IsStarted || m_Tex == null)
		{
			return true;
		}
		float t = Progress();
		Rect R = new Rect(m_Pos.x, m_Pos.y, m_Tex.width * m_Zoom.x, m_Tex.height * m_Zoom.y);
		Color OldColor = GUI.color;
		Color GuiColor = OldColor;
		GuiColor.a = t;
		GUI.color = GuiColor;
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(GeometryUtil.ZoomRect(R, t)), m_Tex);
		GUI.color = OldColor;
		return true;
	}

	public override void EndAction()
	{
		TextureUtil.DestroyTex(ref m_Tex);
	}
}
