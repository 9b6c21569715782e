using UnityEngine;

/// <summary>
/// The two halves of the board, left and right of the equals sign, and the deck's row under
/// them, in layout coordinates.
/// </summary>
public class MthBoard
{
	public static MthBoard m_Instance;

	/// <summary>
	/// Space between two terms of a side, room for their sign.
	/// </summary>
	public const float TERM_SPACE = 40f;

	public Rect m_RectBoard1 = new Rect(20, 130, 472, 460);
	public Rect m_RectBoard2 = new Rect(532, 130, 472, 460);
	public Rect m_RectDeck = new Rect(200, 620, 624, 120);

	public MthBoard()
	{
		m_Instance = this;
	}

	/// <summary>
	/// The same place on the other half of the board (mirrored about the equals sign).
	/// </summary>
	public Vector2 GetMirrorPos(Vector2 _Pos)
	{
		float Middle = (m_RectBoard1.x + m_RectBoard1.width + m_RectBoard2.x) / 2;
		return new Vector2(2 * Middle - _Pos.x, _Pos.y);
	}

	/// <summary>
	/// Puts the cards (already laid out) in a row centred in the rect: sets each one's
	/// m_WhereLocal x, y, which are layout coordinates for terms of a side and deck cards.
	/// </summary>
	public static void PlaceInRow(System.Collections.Generic.List<MthCardBase> _LCard, Rect _R, float _Space)
	{
		float W = 0;
		foreach (MthCardBase Card in _LCard)
		{
			W += Card.m_WhereGlobal.width + (W > 0 ? _Space : 0);
		}
		float X = _R.center.x - W / 2;
		foreach (MthCardBase Card in _LCard)
		{
			Card.m_WhereLocal.x = X;
			Card.m_WhereLocal.y = _R.center.y - Card.m_WhereGlobal.height / 2;
			X += Card.m_WhereGlobal.width + _Space;
		}
	}
}
