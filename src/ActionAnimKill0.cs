using UnityEngine;

/// <summary>
/// The animation of a 0 being killed, at a position and zoom: a puff drawn over the card's place
/// (its top left at the position, its size the texture's times the zoom) that grows to twice its
/// size around its centre and fades out over KILL_LENGTH seconds.
/// </summary>
public class ActionAnimKill0 : ActionWait
{
	/// <summary> Seconds the puff lasts. </summary>
	const float KILL_LENGTH = 0.5f;

	private Vector2 m_Pos;

	private Vector2 m_Zoom;

	private Texture2D m_Tex;

	public ActionAnimKill0(Vector2 _Pos, Vector2 _Zoom)
		: base(KILL_LENGTH)
	{
		m_Pos = _Pos;
		m_Zoom = _Zoom;
	}

	public override void StartAction()
	{
		base.StartAction();
		TextureUtil.LoadFromBytes(ref m_Tex, "Images/Fx/Kill0");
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
		GuiColor.a = 1f - t;
		GUI.color = GuiColor;
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(GeometryUtil.ZoomRect(R, 1f + t)), m_Tex);
		GUI.color = OldColor;
		return true;
	}

	public override void EndAction()
	{
		TextureUtil.DestroyTex(ref m_Tex);
	}
}
