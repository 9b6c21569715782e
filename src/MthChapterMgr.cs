/// <summary>
/// The current chapter and its levels.
/// </summary>
public static class MthChapterMgr
{
	public static MthLevelBk m_LevelBk = MthLevelBk.m_Inst;
	public static int m_ChapterCurrentID;
	public static MthChapter m_ChapterCurrent = new MthChapter(new MthChapterPto());

	public static void StartChapter(int _Id)
	{
		m_ChapterCurrentID = _Id;
		MthChapterPto Pto = _Id >= 0 && _Id < MthChapterBk.GetNbChapter() ? MthChapterBk.m_LChapterPto[_Id] : new MthChapterPto();
		m_ChapterCurrent = new MthChapter(Pto);

		// Dragon pictures of the chapter, read by the explosion.
		for (int i = 0; i < 8; ++i)
		{
			ScInfoMgr.m_ATexDragonName[i] = "L" + (_Id + 1) + "_0" + (i + 1);
		}
	}
}
