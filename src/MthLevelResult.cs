/// <summary>
/// The player's solution compared with the level's expected one, and the stars earned.
/// </summary>
public class MthLevelResult
{
	public static MthLevelResult m_Inst;

	// The side holding the box, and the other side: the player's solution.
	public bool m_CaisseIsOnLeftSide;
	public MthCardGroupBase m_EmptySide;
	public MthCardGroupBase m_PlayerSolution;
	// The level's expected solution side, null when it gives none.
	public MthCardGroupBase m_BestSolution;
	// m_LFound[i]: the player's term equal to the expected term i, null when missing.
	public MthCardBase[] m_LFound = new MthCardBase[0];
	// m_LIsGood[j]: whether the player's term j matched an expected term.
	public bool[] m_LIsGood = new bool[0];
	public int m_NbStar;

	private MthLevelInst m_LevelInst;

	public MthLevelResult(MthLevelInst _LevelInst)
	{
		m_Inst = this;
		m_LevelInst = _LevelInst;
	}

	/// <summary>
	/// Matches the player's terms with the expected ones (equal values, each used once) and
	/// counts the stars: 1 for solving, 1 more with no useless and no missing term, 1 more within
	/// the level's move count. Without an expected solution every term counts as good.
	/// </summary>
	public void ComputeResult()
	{
		MthCardLine Line = m_LevelInst.GetEqtLine();
		m_CaisseIsOnLeftSide = MthLevelInst.IsBoxAlone(Line.m_LeftSide);
		m_EmptySide = m_CaisseIsOnLeftSide ? Line.m_LeftSide : Line.m_RightSide;
		m_PlayerSolution = m_CaisseIsOnLeftSide ? Line.m_RightSide : Line.m_LeftSide;

		MthLevelPto Pto = m_LevelInst.m_Pto;
		m_BestSolution = null;
		if (Pto.m_BestSolution != null)
		{
			m_BestSolution = MthCardLine.ParseSide(Pto.m_BestSolution, Pto.m_CardType);
			m_BestSolution.Layout(UnityEngine.Vector2.one);
		}

		int NbBest = m_BestSolution == null ? 0 : m_BestSolution.Count();
		m_LFound = new MthCardBase[NbBest];
		m_LIsGood = new bool[m_PlayerSolution.Count()];
		for (int j = 0; j < m_LIsGood.Length; j++)
		{
			m_LIsGood[j] = m_BestSolution == null;
		}
		for (int i = 0; i < NbBest; i++)
		{
			MthCardGroupBase.EqtGroupElt Best = m_BestSolution.m_LEqtGroupElt[i];
			for (int j = 0; j < m_LIsGood.Length && m_LFound[i] == null; j++)
			{
				MthCardGroupBase.EqtGroupElt Player = m_PlayerSolution.m_LEqtGroupElt[j];
				if (!m_LIsGood[j] && Player.m_Positiv == Best.m_Positiv && Player.m_Value.IsSameValue(Best.m_Value))
				{
					m_LIsGood[j] = true;
					m_LFound[i] = Player.m_Value;
				}
			}
		}

		m_NbStar = 1;
		if (System.Array.IndexOf(m_LIsGood, false) < 0 && System.Array.IndexOf(m_LFound, null) < 0)
		{
			m_NbStar++;
		}
		if (m_LevelInst.m_NbMove <= Pto.m_NbMovesForStar)
		{
			m_NbStar++;
		}
	}
}
