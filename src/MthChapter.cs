/// <summary>
/// The chapter being played.
/// </summary>
public class MthChapter
{
	public MthChapterPto m_Pto;

	public MthChapter(MthChapterPto _Pto)
	{
		m_Pto = _Pto;
	}
}
