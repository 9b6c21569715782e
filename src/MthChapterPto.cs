/// <summary>
/// A chapter as read from the level data.
/// </summary>
public class MthChapterPto
{
	public string m_BackgroundImage;
	// 3 per level.
	public int m_NbStarMax;
}
