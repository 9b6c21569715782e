using UnityEngine;

/// <summary>
/// A radar wave around a centre: a ring that grows from the centre and fades out over
/// RADAR_LENGTH seconds from its start. Drawn from the time alone, so OnGUI shows it even when
/// nobody steps it.
/// </summary>
public class ActionRadar : ActionWait
{
	/// <summary> Seconds the wave lasts. </summary>
	const float RADAR_LENGTH = 1.5f;

	/// <summary> Size of the ring at its end, layout units. </summary>
	const float RADAR_SIZE = 300f;

	private Vector2 m_Center;

	private Texture2D m_Tex;

	public ActionRadar()
		: base(RADAR_LENGTH)
	{
	}

	public void SetCenter(Vector2 _Center)
	{
		m_Center = _Center;
	}

	public override void StartAction()
	{
		base.StartAction();
		if (m_Tex == null)
		{
			m_Tex = (Texture2D)Resources.Load("Images/Fx/Radar");
		}
	}

	public override bool OnGUI()
	{
		float t = Progress();
		if (!m_IsStarted || t >= 1f)
		{
			return false;
		}
		float size = RADAR_SIZE * t;
		Color OldColor = GUI.color;
		Color GuiColor = OldColor;
		GuiColor.a = 1f - t;
		GUI.color = GuiColor;
		GUI.DrawTexture(GUIUtil.AdaptToScreenR(new Rect(m_Center.x - size / 2f, m_Center.y - size / 2f, size, size)), m_Tex);
		GUI.color = OldColor;
		return true;
	}
}
