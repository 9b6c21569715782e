/// <summary>
/// Adds (true) or removes (false) one request to show the hand in RlRuleMgr.m_ShowHandCounter,
/// when it starts; it ends in the same step.
/// </summary>
public class ActionCounter : ActionBase
{
	private bool m_Show;

	private RlRuleMgr.HandCounter m_Counter;

	public ActionCounter(bool _Show, RlRuleMgr.HandCounter _Counter)
	{
		m_Show = _Show;
		m_Counter = _Counter;
	}

	public override void StartAction()
	{
		base.StartAction();
		m_Counter.m_Count += m_Show ? 1 : -1;
	}
}
