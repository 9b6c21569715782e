using System.Collections.Generic;

/// <summary>
/// The chapters of the selected level design.
/// </summary>
public static class MthChapterBk
{
	public static List<MthChapterPto> m_LChapterPto = new List<MthChapterPto>();

	/// <summary>
	/// Reads the chapters of the selected level design: each has its background, its levels (with
	/// the chapter's card type) and 3 stars a level.
	/// </summary>
	public static void Start()
	{
		m_LChapterPto.Clear();
		Dictionary<string, object> data = GameDataMgr.Instance.SelectedLevelDesignData();
		foreach (object chapter in (List<object>)data["Chapters"])
		{
			Dictionary<string, object> c = (Dictionary<string, object>)chapter;
			MthChapterPto pto = new MthChapterPto();
			pto.m_BackgroundImage = (string)c["BackgroundImage"];
			pto.m_NbStarMax = 3 * ((List<object>)c["Levels"]).Count;
			MthCardPto.CardType type = (MthCardPto.CardType)System.Enum.Parse(typeof(MthCardPto.CardType), (string)c["CardType"]);
			foreach (object level in (List<object>)c["Levels"])
			{
				pto.m_LLevelPto.Add(MthLevelPto.Read((Dictionary<string, object>)level, type));
			}
			m_LChapterPto.Add(pto);
		}
	}

	public static int GetNbChapter()
	{
		return m_LChapterPto.Count;
	}
}
