using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Places things on the board.
/// </summary>
public static class DplMgr
{
	/// <summary>
	/// Step of the grid of places tried.
	/// </summary>
	const float STEP = 16f;

	/// <summary>
	/// A free position in the board rect, away from the rects already taken: of the points of a
	/// grid over the rect, the one furthest from the centres of the taken rects (the rect's centre
	/// when none is taken).
	/// </summary>
	public static Vector2 FindFurtherPosition(Rect _Board, List<Rect> _LTaken)
	{
		if (_LTaken.Count == 0)
		{
			return _Board.center;
		}
		Vector2 Best = _Board.center;
		float BestDist = -1;
		for (float Y = _Board.y + STEP; Y < _Board.y + _Board.height; Y += STEP)
		{
			for (float X = _Board.x + STEP; X < _Board.x + _Board.width; X += STEP)
			{
				float Dist = float.MaxValue;
				foreach (Rect R in _LTaken)
				{
					Vector2 D = R.center - new Vector2(X, Y);
					Dist = System.Math.Min(Dist, D.x * D.x + D.y * D.y);
				}
				if (Dist > BestDist)
				{
					BestDist = Dist;
					Best = new Vector2(X, Y);
				}
			}
		}
		return Best;
	}
}
