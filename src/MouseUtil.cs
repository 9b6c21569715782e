using UnityEngine;

/// <summary>
/// Turns button 0 into one event a frame: a press and release that stays within the threshold is a
/// Clic; moving past it gives DragStart, then DragMove each held frame, then DragEnd on release.
/// Positions are in layout coordinates (GUI space, y down, scaled to GUIUtil.IpadScreen).
/// </summary>
public class MouseUtil
{
	public enum Type
	{
		None,
		Clic,
		DragStart,
		DragMove,
		DragEnd
	}

	public class Evt
	{
		public Type m_Type;
		/// <summary> Where the event happens: the pointer now (same as m_MousePos). </summary>
		public Vector3 m_Pos;
		public Vector3 m_MousePos;
		/// <summary> The pointer where the button went down. </summary>
		public Vector3 m_MouseStartPos;
	}

	/// <summary> Movement, in layout units, that turns a press into a drag. </summary>
	const float DRAG_THRESHOLD = 10f;

	public Evt m_CurrentEvt = new Evt();

	/// <summary> The threshold in screen pixels. </summary>
	float m_DragThreshold = DRAG_THRESHOLD;
	bool m_IsDown;
	bool m_IsDragging;
	Vector3 m_StartPos;
	Vector3 m_StartScreenPos;

	public void AdaptToScreen()
	{
		m_DragThreshold = DRAG_THRESHOLD * Mathf.Max(GUIUtil.AdaptScreenWidthFactor(), GUIUtil.AdaptScreenHeightFactor());
	}

	public void Update()
	{
		Vector3 screenPos = Input.mousePosition;
		Vector3 pos = new Vector3(screenPos.x * GUIUtil.IpadScreen.x / Screen.width, (Screen.height - screenPos.y) * GUIUtil.IpadScreen.y / Screen.height, 0);
		Type type = Type.None;

		if (Input.GetButtonDown("Fire1"))
		{
			m_IsDown = true;
			m_IsDragging = false;
			m_StartPos = pos;
			m_StartScreenPos = screenPos;
		}
		if (m_IsDown)
		{
			if (Input.GetButtonUp("Fire1"))
			{
				type = m_IsDragging ? Type.DragEnd : Type.Clic;
				m_IsDown = false;
				m_IsDragging = false;
			}
			else if (m_IsDragging)
			{
				type = Type.DragMove;
			}
			else if (Mathf.Abs(screenPos.x - m_StartScreenPos.x) > m_DragThreshold || Mathf.Abs(screenPos.y - m_StartScreenPos.y) > m_DragThreshold)
			{
				type = Type.DragStart;
				m_IsDragging = true;
			}
		}

		m_CurrentEvt = new Evt();
		m_CurrentEvt.m_Type = type;
		m_CurrentEvt.m_Pos = pos;
		m_CurrentEvt.m_MousePos = pos;
		m_CurrentEvt.m_MouseStartPos = m_StartPos;
	}
}
