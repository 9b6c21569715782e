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

	/// <summary>
	/// Part of the wait gone, 0 at the start and 1 at the end.
	/// </summary>
	protected float Progress()
	{
		return m_WaitLength > 0f ? Mathf.Clamp01((Time.time - m_StartTime) / m_WaitLength) : 1f;
	}
}
