using UnityEngine;

/// <summary>
/// Button 0 ("Fire1") pressed, released or held over a GUI-space rect (origin top left, y down) or
/// over a GUITexture. The NoMultiTouch forms also ask for no second touch; the host has none, so
/// they match the plain forms.
/// </summary>
public static class MouseFinger
{
	/// <summary> The mouse position in GUI space. </summary>
	static Vector2 GuiMouse()
	{
		Vector3 m = Input.mousePosition;
		return new Vector2(m.x, Screen.height - m.y);
	}

	static bool IsOver(Rect _R)
	{
		Vector2 p = GuiMouse();
		return p.x >= _R.x && p.x < _R.x + _R.width && p.y >= _R.y && p.y < _R.y + _R.height;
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
