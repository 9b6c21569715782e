using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The current chapter's levels, in order, and the level loaded from them.
/// </summary>
public class MthLevelBk
{
	public static MthLevelBk m_Inst = new MthLevelBk();

	public MthLvlDebug m_LvlDebug = new MthLvlDebug();

	private List<MthLevelPto> m_LLevelPto = new List<MthLevelPto>();

	/// <summary>
	/// Level id "PN" → planet level P (0-based), 0 when the id has none.
	/// </summary>
	public static int GetLevel(string _Id)
	{
		if (string.IsNullOrEmpty(_Id) || !char.IsDigit(_Id[0]))
		{
			return 0;
		}
		return _Id[0] - '0';
	}

	/// <summary>
	/// Takes the levels of the chapter.
	/// </summary>
	public void StartChapter(MthChapterPto _Pto)
	{
		m_LLevelPto = _Pto.m_LLevelPto;
	}

	/// <summary>
	/// Sets m_LvlDebug to the chapter's level of that id (no level when there is none).
	/// </summary>
	public void LoadLevelById(string _Id)
	{
		int Idx = FindLevelIdx(_Id);
		if (Idx < 0)
		{
			Debug.LogError("No level " + _Id + " in the current chapter");
		}
		m_LvlDebug = new MthLvlDebug(Idx < 0 ? null : m_LLevelPto[Idx]);
	}

	/// <summary>
	/// Index of the level of that id in the chapter, -1 when none.
	/// </summary>
	public int FindLevelIdx(string _Id)
	{
		return m_LLevelPto.FindIndex(delegate(MthLevelPto P) { return P.m_Id == _Id; });
	}

	/// <summary>
	/// Id of the level at that index, null out of range.
	/// </summary>
	public string FindLevelId(int _Idx)
	{
		return (_Idx >= 0 && _Idx < m_LLevelPto.Count) ? m_LLevelPto[_Idx].m_Id : null;
	}

	public int NbLevels()
	{
		return m_LLevelPto.Count;
	}
}
