using UnityEngine;

/// <summary>
/// An action on one card. The card stays drawn by the level (MthLevelInst.OnGUI): a card action
/// changes the fields the drawing reads (m_WhereLocal, m_ZoomLocal, m_ShowCard) or the tree.
/// </summary>
public class ActionCardBase : ActionBase
{
	public MthCardBase m_Card;

	/// <summary>
	/// Time of the start, one frame step back, so the first DoAction already moves.
	/// </summary>
	protected float m_StartTime;

	/// <summary>
	/// The card's m_ZoomLocal at the start.
	/// </summary>
	protected Vector2 m_StartZoom;

	public ActionCardBase()
	{
	}

	public void SetCard(MthCardBase _Card)
	{
		m_Card = _Card;
	}

	public override void StartAction()
	{
		base.StartAction();
		m_StartTime = Time.time - Time.deltaTime;
		if (m_Card != null)
		{
			m_StartZoom = m_Card.m_ZoomLocal;
		}
	}

	/// <summary>
	/// Part of _Duration gone since the start, 0..1 (1 for no duration).
	/// </summary>
	protected float Progress(float _Duration)
	{
		return _Duration > 0 ? Mathf.Clamp01((Time.time - m_StartTime) / _Duration) : 1f;
	}

	/// <summary>
	/// Sets the card's zoom; a term of a side or a card without parent keeps its centre.
	/// </summary>
	protected static void SetZoomKeepCentre(MthCardBase _Card, Vector2 _Zoom)
	{
		if (_Card.m_Parent == null || _Card.m_Parent.IsSide())
		{
			_Card.m_WhereLocal.x += _Card.m_WhereLocal.width * (_Card.m_ZoomLocal.x - _Zoom.x) / 2;
			_Card.m_WhereLocal.y += _Card.m_WhereLocal.height * (_Card.m_ZoomLocal.y - _Zoom.y) / 2;
		}
		_Card.m_ZoomLocal = _Zoom;
	}
}
