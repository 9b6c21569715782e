using UnityEngine;

/// <summary>
/// Button 0 ("Fire1") pressed, released or held over a GUI-space rect (origin top left, y down) or
/// over a GUITexture. The NoMultiTouch forms also ask for no second touch; the host has none, so
/// they match the plain forms.
/// </summary>
public static class MouseFinger
{
	/// <summary> Whether the mouse, in GUI space, is over the rect. </summary>
	static bool IsOver(Rect _R)
	{
		Vector3 m = Input.mousePosition;
		return _R.Contains(new Vector3(m.x, Screen.height - m.y, 0));
	}

	public static bool TestButtonDown(Rect _R)
	{
		return Input.GetButtonDown("Fire1") && IsOver(_R);
	}

	public static bool TestButtonDown(GUITexture _Tex)
	{
		return Input.GetButtonDown("Fire1") && _Tex.HitTest(Input.mousePosition);
	}

	public static bool TestButtonUp(Rect _R)
	{
		return Input.GetButtonUp("Fire1") && IsOver(_R);
	}

	public static bool TestButton(Rect _R)
	{
		return Input.GetButton("Fire1") && IsOver(_R);
	}

	public static bool TestButtonNoMultiTouch(Rect _R)
	{
		return TestButton(_R);
	}

	public static bool TestButtonUpNoMultiTouch(Rect _R)
	{
		return TestButtonUp(_R);
	}
}
