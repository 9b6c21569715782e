using UnityEngine;

/// <summary>
/// Layout is written in iPad reference coordinates (IpadScreen, GUI space: origin top left, y down)
/// and scaled to the real screen here.
/// </summary>
public static class GUIUtil
{
	public static readonly Vector2 IpadScreen = new Vector2(1024, 768);

	public static float AdaptScreenWidthFactor()
	{
		return Screen.width / IpadScreen.x;
	}

	public static float AdaptScreenHeightFactor()
	{
		return Screen.height / IpadScreen.y;
	}

	/// <summary> Screen size over layout size, per axis. </summary>
	public static Vector2 GetZoomScreen()
	{
		return new Vector2(AdaptScreenWidthFactor(), AdaptScreenHeightFactor());
	}

	/// <summary> A layout rect in screen coordinates. </summary>
	public static Rect AdaptToScreenR(Rect _R)
	{
		float fx = AdaptScreenWidthFactor();
		float fy = AdaptScreenHeightFactor();
		return new Rect(_R.x * fx, _R.y * fy, _R.width * fx, _R.height * fy);
	}

	/// <summary> A screen position in layout coordinates (the axes are not flipped). </summary>
	public static Vector2 AdaptScreenToIpad(Vector2 _Pos)
	{
		return new Vector2(_Pos.x / AdaptScreenWidthFactor(), _Pos.y / AdaptScreenHeightFactor());
	}

	/// <summary>
	/// A button's GetScreenRect (y up) as a GUI hit rect (y down) grown downwards by one line of
	/// the largest title font, to cover the label drawn under the button.
	/// </summary>
	public static Rect ExpandRectAtBottom(Rect _ScreenRect)
	{
		float line = FontMgr.GetFontTitle(3).label.CalcSize(new GUIContent("Ag")).y;
		return new Rect(_ScreenRect.x, Screen.height - (_ScreenRect.y + _ScreenRect.height), _ScreenRect.width, _ScreenRect.height + line);
	}

	/// <summary> Size of the text in the current skin's label style. </summary>
	public static Vector2 MeasureString(string _Text)
	{
		return GUI.skin.label.CalcSize(new GUIContent(_Text));
	}

	/// <summary>
	/// Draws the text centred horizontally with its top at _Y. Returns the drawn rect moved down by
	/// its height: its y is where the next line starts.
	/// </summary>
	public static Rect DrawTextXCentered(float _Y, string _Text)
	{
		Vector2 size = MeasureString(_Text);
		Rect r = new Rect((Screen.width - size.x) / 2f, _Y, size.x, size.y);
		GUI.Label(r, _Text);
		r.y += size.y;
		return r;
	}

	/// <summary> Draws the text in the bottom right corner, 10 layout units from the edges. </summary>
	public static void DrawTextBottomRight(string _Text)
	{
		Vector2 size = MeasureString(_Text);
		float margin = 10 * AdaptScreenHeightFactor();
		GUI.Label(new Rect(Screen.width - size.x - margin, Screen.height - size.y - margin, size.x, size.y), _Text);
	}
}
