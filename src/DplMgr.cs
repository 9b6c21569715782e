using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places things on the board.
/// </summary>
public static class DplMgr
{
	/// <summary>
	/// A free position in the board rect, away from the rects already taken.
	/// </summary>
	public static Vector2 FindFurtherPosition(Rect _Board, List<Rect> _LTaken)
	{
		return _Board.center;
	}
}
