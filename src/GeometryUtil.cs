using UnityEngine;

public static class GeometryUtil
{
	/// <summary> The rect scaled by _Factor about its centre. </summary>
	public static Rect ZoomRect(Rect _R, float _Factor)
	{
		float w = _R.width * _Factor;
		float h = _R.height * _Factor;
		return new Rect(_R.x + (_R.width - w) / 2f, _R.y + (_R.height - h) / 2f, w, h);
	}
}
