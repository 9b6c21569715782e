using UnityEngine;

/// <summary>
/// Warns that a 1 may not be killed here: the card shakes from side to side, less and less, for
/// SHAKE_LENGTH seconds, then is back where it was. The shake is a shift added to the card's
/// m_DecalCardX and taken off at the end, so a new shake of a card still shaking adds to it.
/// </summary>
public class ActionAnimKill1Forbidden : ActionCardBase
{
	/// <summary> Seconds the shake lasts. </summary>
	const float SHAKE_LENGTH = 0.5f;

	/// <summary> Widest move to each side, layout units. </summary>
	const float SHAKE_AMPLITUDE = 8f;

	/// <summary> Shakes a second. </summary>
	const float SHAKE_FREQUENCY = 8f;

	/// <summary> The shift this shake adds to the card now. </summary>
	private float m_Shift;

	public ActionAnimKill1Forbidden(MthCardBase _Card)
	{
		m_Card = _Card;
	}

	public override bool DoAction()
	{
		if (!m_IsStarted)
		{
			StartAction();
		}
		float t = Progress(SHAKE_LENGTH);
		// Nothing at the end: (1 - t) is 0.
		float Shift = SHAKE_AMPLITUDE * (1f - t) * Mathf.Sin(2f * Mathf.PI * SHAKE_FREQUENCY * SHAKE_LENGTH * t);
		m_Card.m_DecalCardX += Shift - m_Shift;
		m_Shift = Shift;
		return t < 1f;
	}
}
