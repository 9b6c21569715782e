using UnityEngine;

/// <summary>
/// Emits particles of an emitter at a point for a time: the emitter is placed at the point (a
/// layout position, mapped to the emitter's local units as ActionParticleWizz does) and emits
/// until the time is over.
/// </summary>
public class ActionParticle : ActionWait
{
	private GameObject m_Emitter;

	private Vector3 m_Center;

	public ActionParticle(GameObject _Emitter, float _HowLong, Vector2 _Center)
		: base(_HowLong)
	{
		m_Emitter = _Emitter;
		// Local units are 11.4 tall, centred on the screen, the width scaled by the aspect ratio.
		m_Center.x = (_Center.x - 512f) * 11.4f / 1024f * (float)Screen.width / (float)Screen.height;
		m_Center.y = -(_Center.y - 384f) * 11.4f / 768f;
		m_Center.z = 0f;
	}

	public override void StartAction()
	{
		base.StartAction();
		m_Emitter.transform.localPosition = m_Center;
		m_Emitter.particleEmitter.emit = true;
	}

	public override void EndAction()
	{
		m_Emitter.particleEmitter.emit = false;
	}
}
