using System.Collections.Generic;

/// <summary>
/// The lines kept for undo: a copy of the line at the level's start, then one after each change
/// the actions leave (MthLevelInst.FixedUpdateEnd).
/// </summary>
public class MthCardLineList
{
	// Cleared while the win animations hide the equals sign.
	public static bool m_ShowEqual = true;

	private MthLevelInst m_LevelInst;

	private List<MthCardLine> m_LLine = new List<MthCardLine>();

	public MthCardLineList(MthLevelInst _LevelInst)
	{
		m_LevelInst = _LevelInst;
	}

	/// <summary>
	/// Forgets every kept line and keeps a copy of the start line.
	/// </summary>
	public void Start(MthCardLine _Line)
	{
		m_LLine.Clear();
		Keep(_Line);
	}

	/// <summary>
	/// Keeps a copy of the line when it differs from the last one kept.
	/// </summary>
	public void Keep(MthCardLine _Line)
	{
		if (m_LLine.Count == 0 || m_LLine[m_LLine.Count - 1].ToString() != _Line.ToString())
		{
			m_LLine.Add(_Line.Clone());
		}
	}

	/// <summary>
	/// The level goes back to the line before the last change.
	/// </summary>
	public void UndoEqtLine()
	{
		if (!CanUndo())
		{
			return;
		}
		// A change not kept yet (a rule's placeholders in the line) is undone back to the last line
		// kept.
		if (!IsLastKept())
		{
			m_LevelInst.SetEqtLine(m_LLine[m_LLine.Count - 1].Clone());
			return;
		}
		m_LLine.RemoveAt(m_LLine.Count - 1);
		m_LevelInst.SetEqtLine(m_LLine[m_LLine.Count - 1].Clone());
	}

	/// <summary>
	/// True while more than the start line is kept, or the line has a change not kept yet.
	/// </summary>
	public bool CanUndo()
	{
		return m_LLine.Count > 1 || !IsLastKept();
	}

	/// <summary>
	/// True when the level's line is the last one kept.
	/// </summary>
	public bool IsLastKept()
	{
		return m_LLine.Count == 0 || m_LLine[m_LLine.Count - 1].ToString() == m_LevelInst.GetEqtLine().ToString();
	}
}
