using UnityEngine;

/// <summary>
/// Runs for m_WaitLength seconds from its start.
/// </summary>
public class ActionWait : ActionBase
{
	public float m_StartTime;

	public float m_WaitLength;

	public ActionWait(float _WaitLength)
	{
		m_WaitLength = _WaitLength;
	}

	public override void StartAction()
	{
		base.StartAction();
		m_StartTime = Time.time;
	}

	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		return Time.time < m_StartTime + m_WaitLength;
	}
}
