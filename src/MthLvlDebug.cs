using UnityEngine;

/// <summary>
/// The loaded level (MthLevelBk.LoadLevelById) with its texts; OnGUISeeText shows them.
/// </summary>
public class MthLvlDebug
{
	/// <summary>
	/// The level, null when none is loaded.
	/// </summary>
	public MthLevelPto m_Pto;

	public MthLvlDebug()
	{
	}

	public MthLvlDebug(MthLevelPto _Pto)
	{
		m_Pto = _Pto;
	}

	/// <summary>
	/// The level's id, its equation and its tutorial text, top left.
	/// </summary>
	public void OnGUISeeText()
	{
		if (m_Pto == null)
		{
			return;
		}
		string Text = m_Pto.m_Id + ": " + m_Pto.m_Left + " = " + m_Pto.m_Right + "\n" + m_Pto.m_Tuto;
		GUI.Label(GUIUtil.AdaptToScreenR(new Rect(70, 70, 600, 100)), Text);
	}
}
