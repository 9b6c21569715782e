/// <summary>
/// The player's solution compared with the level's expected one, and the stars earned.
/// </summary>
public class MthLevelResult
{
	public static MthLevelResult m_Inst;

	public bool m_CaisseIsOnLeftSide;
	public MthCardGroupBase m_EmptySide;
	public MthCardGroupBase m_PlayerSolution;
	public MthCardGroupBase m_BestSolution;
	public MthCardBase[] m_LFound = new MthCardBase[0];
	public bool[] m_LIsGood = new bool[0];
	public int m_NbStar;

	private MthLevelInst m_LevelInst;

	public MthLevelResult(MthLevelInst _LevelInst)
	{
		m_Inst = this;
		m_LevelInst = _LevelInst;
	}

	public void ComputeResult()
	{
	}
}
