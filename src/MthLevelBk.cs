/// <summary>
/// The current chapter's levels, in order.
/// </summary>
public class MthLevelBk
{
	public static MthLevelBk m_Inst = new MthLevelBk();

	public MthLvlDebug m_LvlDebug = new MthLvlDebug();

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

	public void StartChapter(MthChapterPto _Pto)
	{
	}

	public void LoadLevelById(string _Id)
	{
	}

	public int FindLevelIdx(string _Id)
	{
		return -1;
	}

	public string FindLevelId(int _Idx)
	{
		return null;
	}

	public int NbLevels()
	{
		return 0;
	}
}
