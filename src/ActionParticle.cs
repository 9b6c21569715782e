using UnityEngine;

/// <summary>
/// Emits particles of an emitter at a point for a time.
/// </summary>
public class ActionParticle : ActionBase
{
	private GameObject m_Emitter;

	private float m_HowLong;

	private Vector2 m_Center;

	public ActionParticle(GameObject _Emitter, float _HowLong, Vector2 _Center)
	{
		m_Emitter = _Emitter;
		m_HowLong = _HowLong;
		m_Center = _Center;
	}
}
