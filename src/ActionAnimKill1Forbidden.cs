using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Warns that a 1 may not be killed here: the card shakes from side to side, less and less, for
/// SHAKE_LENGTH seconds, then is back exactly where it was. A new shake of a card still shaking
/// takes over from the old one and keeps its place of rest.
/// </summary>
public class ActionAnimKill1Forbidden : ActionCardBase
{
	/// <summary> Seconds the shake lasts. </summary>
	const float SHAKE_LENGTH = 0.5f;

	/// <summary> Widest move to each side, layout units. </summary>
	const float SHAKE_AMPLITUDE = 8f;

	/// <summary> Shakes a second. </summary>
	const float SHAKE_FREQUENCY = 8f;

	/// <summary> The running shake of each card. </summary>
	private static Dictionary<MthCardBase, ActionAnimKill1Forbidden> m_LShaking = new Dictionary<MthCardBase, ActionAnimKill1Forbidden>();

	/// <summary> Where the card rests, its shift m_DecalCardX before any shake. </summary>
	private float m_StartX;

	/// <summary> Set when finished, or when a newer shake of the card took over. </summary>
	private bool m_IsDone;

	public ActionAnimKill1Forbidden(MthCardBase _Card)
	{
		m_Card = _Card;
	}

	public override void StartAction()
	{
		base.StartAction();
		m_StartX = m_Card.m_DecalCardX;
		ActionAnimKill1Forbidden Older;
		if (m_LShaking.TryGetValue(m_Card, out Older))
		{
			m_StartX = Older.m_StartX;
			Older.m_IsDone = true;
		}
		m_LShaking[m_Card] = this;
	}

	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		if (m_IsDone)
		{
			return false;
		}
		float t = (Time.time - m_StartTime) / SHAKE_LENGTH;
		if (t >= 1f)
		{
			EndAction();
			return false;
		}
		m_Card.m_DecalCardX = m_StartX + SHAKE_AMPLITUDE * (1f - t) * Mathf.Sin(2f * Mathf.PI * SHAKE_FREQUENCY * SHAKE_LENGTH * t);
		return true;
	}

	/// <summary>
	/// Puts the card back where it was, also when stopped early.
	/// </summary>
	public override void EndAction()
	{
		if (m_IsStarted && !m_IsDone)
		{
			m_Card.m_DecalCardX = m_StartX;
			m_LShaking.Remove(m_Card);
			m_IsDone = true;
		}
	}
}
