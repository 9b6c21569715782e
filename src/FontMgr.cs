using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Skins per font type and size (sizes 1..3, larger is bigger), made once and kept; font sizes are
/// scaled to the screen height.
/// </summary>
public static class FontMgr
{
	public enum Type
	{
		Title,
		Tuto
	}

	/// <summary> Title sizes by name (the int overloads take the same numbers). </summary>
	public enum FontLevel
	{
		Small = 1,
		Medium = 2,
		Large = 3
	}

	/// <summary> Shared styles for slide show titles and paragraphs. </summary>
	public static GUIStyle m_StyleTitle = new GUIStyle();
	public static GUIStyle m_StylePara = new GUIStyle();

	static Dictionary<int, GUISkin> m_Skins = new Dictionary<int, GUISkin>();
	static Dictionary<int, GUIStyle> m_CenteredStyles = new Dictionary<int, GUIStyle>();

	public static GUISkin GetFontTitle(int _Size)
	{
		return GetSkin(Type.Title, _Size);
	}

	public static GUISkin GetFontTitle(FontLevel _Level)
	{
		return GetSkin(Type.Title, (int)_Level);
	}

	public static GUISkin GetFontTuto(int _Size)
	{
		return GetSkin(Type.Tuto, _Size);
	}

	/// <summary> Draws the text (through TextMgr.Get when _Localize) centred in the rect. </summary>
	public static void GUILabelCenteredInRect(Rect _R, string _Text, Type _Type, int _Size, bool _Localize)
	{
		int key = (int)_Type * 100 + _Size;
		GUIStyle style;
		if (!m_CenteredStyles.TryGetValue(key, out style))
		{
			style = new GUIStyle();
			style.fontSize = FontSize(_Type, _Size);
			style.alignment = TextAnchor.MiddleCenter;
			m_CenteredStyles[key] = style;
		}
		style.normal.textColor = GUI.color;
		GUI.Label(_R, _Localize ? TextMgr.Get(_Text) : _Text, style);
	}

	static GUISkin GetSkin(Type _Type, int _Size)
	{
		int key = (int)_Type * 100 + _Size;
		GUISkin skin;
		if (!m_Skins.TryGetValue(key, out skin))
		{
			skin = new GUISkin();
			skin.font = new Font(_Type + "" + _Size);
			skin.font.fontSize = FontSize(_Type, _Size);
			m_Skins[key] = skin;
		}
		return skin;
	}

	/// <summary> Title: 20, 28, 36 for sizes 1..3; Tuto: 16, 22, 28; on a layout-sized screen. </summary>
	static int FontSize(Type _Type, int _Size)
	{
		int size = _Type == Type.Title ? 12 + 8 * _Size : 10 + 6 * _Size;
		return (int)(size * GUIUtil.AdaptScreenHeightFactor());
	}
}
