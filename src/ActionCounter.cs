/// <summary>
/// Adds (true) or removes (false) one request to show the hand in RlRuleMgr.m_ShowHandCounter.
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
}
