using UnityEngine;

/// <summary>
/// A radar wave around a centre.
/// </summary>
public class ActionRadar : ActionBase
{
	private Vector2 m_Center;

	public ActionRadar()
	{
	}

	public void SetCenter(Vector2 _Center)
	{
		m_Center = _Center;
	}
}
