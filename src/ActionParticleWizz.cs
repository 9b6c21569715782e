/*
 * Moves a particle emitter along an outward spiral around a screen point for a fixed time. The
 * constructor converts the point to emitter space, and StartAction places the emitter at the start
 * angle. Each DoAction turns emission on, then advances the angle and radius. Once the time runs
 * out, DoAction calls EndAction, which turns emission off.
 */
using UnityEngine;

public class ActionParticleWizz : ActionBase
{
	private GameObject m_Emitter;

	private float m_HowLong;

	private float m_StartTime;

	private Vector3 m_Center;

	private float m_Radius;

	private float m_Theta;

	public ActionParticleWizz(GameObject _Emitter, float _HowLong, Vector2 _Center)
	{
		this.m_Emitter = _Emitter;
		this.m_HowLong = _HowLong;
		// Maps 1024x768 reference pixels to an 11.4-unit span centred on 0, with x scaled by the
		// aspect ratio and y flipped. For example, (512,384) maps to (0,0), and at 4:3 the point
		// (768,384) maps to x = 2.85*4/3 = 3.8.
		this.m_Center.x = (_Center.x - 512f) * 11.4f / 1024f * (float)Screen.width / (float)Screen.height;
		this.m_Center.y = -(_Center.y - 384f) * 11.4f / 768f;
		this.m_Center.z = 0f;
		// Start angle is -2pi/3 and start radius is 0.75.
		this.m_Theta = -2.0943952f;
		this.m_Radius = 0.75f;
	}

	public override void StartAction()
	{
		this.m_StartTime = Time.time;
		Vector3 vector = this.m_Center;
		vector.x += this.m_Radius * Mathf.Cos(this.m_Theta);
		vector.y += this.m_Radius * Mathf.Sin(this.m_Theta);
		this.m_Emitter.transform.localPosition = vector;
	}

	public override bool DoAction()
	{
		if (Time.time > this.m_StartTime + this.m_HowLong)
		{
			this.EndAction();
			return false;
		}
		this.m_Emitter.particleEmitter.emit = true;
		// The angle advances 5pi rad per second, 2.5 turns per second. The radius grows by 0.1 per
		// second, reaching 0.9 after a 1.5 s run.
		this.m_Theta += Time.deltaTime * 3.1415927f * 5f;
		this.m_Radius += 0.1f * Time.deltaTime;
		Vector3 vector = this.m_Center;
		vector.x += this.m_Radius * Mathf.Cos(this.m_Theta);
		vector.y += this.m_Radius * Mathf.Sin(this.m_Theta);
		this.m_Emitter.transform.localPosition = vector;
		return true;
	}
    
    public override void EndAction()
    {
        m_Emitter.particleEmitter.emit = false;
    }
}
