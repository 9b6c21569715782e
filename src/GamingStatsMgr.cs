/// <summary>
/// Game events written as one log line each while PrefMgr.GameTrackingEnabled(); nothing is sent
/// anywhere.
/// </summary>
public class GamingStatsMgr
{
	static GamingStatsMgr m_Instance;

	Logger m_Logger = LogManager.getLogger(typeof(GamingStatsMgr), Level.Info);

	public static GamingStatsMgr GetInstance()
	{
		if (m_Instance == null) m_Instance = new GamingStatsMgr();
		return m_Instance;
	}

	public void NotifyLevelStart(MthLevelInst _Level)
	{
		// The level passed: MainScript.LoadGameLevel notifies before it sets m_CurrentLevelIdx.
		Write("LevelStart chapter " + MthChapterMgr.m_ChapterCurrentID + " level " + _Level.m_Pto.m_Id);
	}

	public void NotifyLevelQuit()
	{
		Write("LevelQuit " + Where());
	}

	public void NotifyLevelUndo()
	{
		Write("LevelUndo " + Where());
	}

	public void NotifyLevelEnd(MthLevelResult _Result)
	{
		Write("LevelEnd " + Where() + " moves " + MainScript.m_Instance.m_LevelInst.m_NbMove + " stars " + _Result.m_NbStar);
	}

	public void NotifyLevelReset(MthLevelResult _Result)
	{
		Write("LevelReset " + Where() + " moves " + MainScript.m_Instance.m_LevelInst.m_NbMove);
	}

	public void NotifySlideShow()
	{
		Write("SlideShow");
	}

	public void NotifyGamePlay()
	{
		Write("GamePlay");
	}

	public void NotifyGameQuit()
	{
		Write("GameQuit");
	}

	public void NotifyState(string _State)
	{
		Write("State " + _State);
	}

	/// <summary> Chapter and level id of the level being played. </summary>
	static string Where()
	{
		return "chapter " + MthChapterMgr.m_ChapterCurrentID + " level " + MainScript.m_Instance.m_LevelInst.m_Pto.m_Id;
	}

	void Write(string _Line)
	{
		if (PrefMgr.GameTrackingEnabled()) m_Logger.Info("{0}", _Line);
	}
}
