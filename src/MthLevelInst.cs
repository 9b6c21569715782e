using UnityEngine;

/// <summary>
/// The level being played: the equation line, the deck, input and undo.
/// </summary>
public class MthLevelInst
{
	public enum State
	{
		Waiting,
	}

	public static MthLevelInst m_Instance;

	public MthLevelPto m_Pto = new MthLevelPto();
	public State m_State = State.Waiting;
	public MthCardLineList m_EqtLineList = new MthCardLineList();

	private MthCardLine m_EqtLine = new MthCardLine();

	public MthLevelInst()
	{
		m_Instance = this;
	}

	public void Start(MthLvlDebug _Lvl)
	{
	}

	public MthCardLine GetEqtLine()
	{
		return m_EqtLine;
	}

	public void Update()
	{
	}

	public void FixedUpdate()
	{
	}

	public void FixedUpdateEnd()
	{
	}

	public void OnGUI()
	{
	}

	/// <summary>
	/// One side is the box alone and the other holds no box.
	/// </summary>
	public bool IsWon()
	{
		return false;
	}

	/// <summary>
	/// The box card, null when none.
	/// </summary>
	public MthCardBase FindX()
	{
		return null;
	}

	public void XParticleHide()
	{
	}

	public bool CardIsOnDeck(MthCardBase _Card)
	{
		return false;
	}

	public bool CardIsOnLeftBoard(MthCardBase _Card)
	{
		return false;
	}

	public bool CardIsOnRightBoard(MthCardBase _Card)
	{
		return false;
	}

	public static void AddAMove()
	{
	}
}
