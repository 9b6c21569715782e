using UnityEngine;

/// <summary>
/// Full-screen black fader kept across scenes (ScBase). FadeOut raises m_Texture's alpha to 1 in
/// FADE_TIME; once black it waits HOLD_TIME, long enough for ScBase (polling every 0.05 s) to load
/// the next scene, then fades back to 0.
/// </summary>
public class FadeInOutTexture : MonoBehaviour
{
	const float FADE_TIME = 0.3f;
	const float HOLD_TIME = 0.2f;

	enum State
	{
		Idle,
		FadingOut,
		Holding,
		FadingIn
	}

	public Texture2D m_Texture;

	State m_State = State.Idle;
	float m_Alpha = 0f;
	float m_HoldLeft;
	bool m_FadeCompleted;

	public void FadeOut()
	{
		m_State = State.FadingOut;
		m_FadeCompleted = false;
	}

	/// <summary> True from the end of the last fade-out until the next FadeOut. </summary>
	public bool IsFadeCompleted()
	{
		return m_FadeCompleted;
	}

	void Update()
	{
		float step = Time.deltaTime / FADE_TIME;
		switch (m_State)
		{
			case State.FadingOut:
				m_Alpha += step;
				if (m_Alpha >= 1f)
				{
					m_Alpha = 1f;
					m_FadeCompleted = true;
					m_HoldLeft = HOLD_TIME;
					m_State = State.Holding;
				}
				break;
			case State.Holding:
				m_HoldLeft -= Time.deltaTime;
				if (m_HoldLeft <= 0f) m_State = State.FadingIn;
				break;
			case State.FadingIn:
				m_Alpha -= step;
				if (m_Alpha <= 0f)
				{
					m_Alpha = 0f;
					m_State = State.Idle;
				}
				break;
		}
	}

	void OnGUI()
	{
		// Drawn over every screen's GUI.
		GUI.depth = -1000;
		if (m_Alpha <= 0f || m_Texture == null) return;
		Color saved = GUI.color;
		GUI.color = new Color(1f, 1f, 1f, m_Alpha);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), m_Texture);
		GUI.color = saved;
	}
}
