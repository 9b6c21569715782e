using System.Collections.Generic;
using UnityEngine;

/// <summary> Debug notes (input blocking and such), drawn at the top left while shown. </summary>
public static class DebugMgr
{
	public enum ShowDebugStatus
	{
		Nothing,
		LastLines,
		AllLines
	}

	/// <summary> Lines drawn in LastLines mode. </summary>
	const int NB_LAST_LINES = 5;

	public static ShowDebugStatus m_ShowDebug = ShowDebugStatus.Nothing;

	static List<string> m_Lines = new List<string>();

	/// <summary> Nothing, then LastLines, then AllLines, then Nothing again. </summary>
	public static void ToggleDebug()
	{
		m_ShowDebug = (ShowDebugStatus)(((int)m_ShowDebug + 1) % 3);
	}

	public static void NotifyBlockInput(bool _Blocked, string _Name)
	{
		m_Lines.Add("BlockInput " + (_Blocked ? "on" : "off") + " " + _Name);
	}

	public static void Clear()
	{
		m_Lines.Clear();
	}

	public static void OnGUI()
	{
		if (m_ShowDebug == ShowDebugStatus.Nothing || m_Lines.Count == 0) return;
		int first = m_ShowDebug == ShowDebugStatus.LastLines ? Mathf.Max(0, m_Lines.Count - NB_LAST_LINES) : 0;
		GUI.Label(new Rect(10, 60, Screen.width - 20, Screen.height - 70), string.Join("\n", m_Lines.GetRange(first, m_Lines.Count - first)));
	}
}
