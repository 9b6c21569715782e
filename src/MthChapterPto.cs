using System.Collections.Generic;

/// <summary>
/// A chapter as read from the level data.
/// </summary>
public class MthChapterPto
{
	public string m_BackgroundImage;
	// 3 per level.
	public int m_NbStarMax;
	// The chapter's levels, in order.
	public List<MthLevelPto> m_LLevelPto = new List<MthLevelPto>();
}
