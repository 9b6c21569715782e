/// <summary>
/// A level as read from the level data.
/// </summary>
public class MthLevelPto
{
	// Expected solution side, null when the level gives none.
	public string m_BestSolution;
	public string m_BackgroundImage;
}
