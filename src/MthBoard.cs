using UnityEngine;

/// <summary>
/// The two halves of the board, left and right of the equals sign.
/// </summary>
public class MthBoard
{
	public static MthBoard m_Instance;

	public Rect m_RectBoard1;
	public Rect m_RectBoard2;

	public MthBoard()
	{
		m_Instance = this;
	}

	/// <summary>
	/// The same place on the other half of the board.
	/// </summary>
	public Vector2 GetMirrorPos(Vector2 _Pos)
	{
		return _Pos;
	}
}
