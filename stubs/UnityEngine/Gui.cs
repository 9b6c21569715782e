// Stand-in for the engine's (UnityEngine) immediate GUI: GUI, GUISkin, GUIStyle, GUIContent,
// GUIUtility, Event and their enums. Drawing records what is drawn during Repaint for the host.
using System;

namespace UnityEngine
{
	public enum EventType
	{
		Layout, Repaint
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, MiddleLeft, MiddleCenter
	}

	public enum ScaleMode
	{
		ScaleToFit
	}

	/// <summary>
	/// The GUI event being handled (Layout, then Repaint, each frame).
	/// </summary>
	public class Event
	{
		internal static Event s_Current = new Event();

		public static Event current { get { return s_Current; } }
		public EventType type { get; internal set; }
	}

	/// <summary>
	/// A font: a name and a size, which styles without their own size use.
	/// </summary>
	public class Font : Object
	{
		public int fontSize { get; set; }

		public Font(string _Name)
		{
			name = _Name;
		}
	}

	public class GUIContent
	{
		public string text { get; set; }

		public GUIContent(string _Text)
		{
			text = _Text;
		}
	}

	public class GUIStyleState
	{
		public Color textColor { get; set; }
	}

	/// <summary>
	/// Text style; sizes are estimated from the font size and the number of characters.
	/// </summary>
	public class GUIStyle
	{
		private const int DefaultFontSize = 16;

		public int fontSize { get; set; }
		public Font font { get; set; }
		public TextAnchor alignment { get; set; }
		public GUIStyleState normal { get; private set; }

		public GUIStyle()
		{
			normal = new GUIStyleState();
			normal.textColor = Color.white;
		}

		public GUIStyle(GUIStyle _Other) : this()
		{
			fontSize = _Other.fontSize;
			font = _Other.font;
			alignment = _Other.alignment;
			normal.textColor = _Other.normal.textColor;
		}

		internal GUISkin m_Skin;

		/// <summary>
		/// Own size, else the size of the style's font, else of its skin's font.
		/// </summary>
		private float Size()
		{
			Font f = font ?? (m_Skin != null ? m_Skin.font : null);
			return fontSize > 0 ? fontSize : f != null && f.fontSize > 0 ? f.fontSize : DefaultFontSize;
		}

		/// <summary>
		/// Width: half the font size a character, of the longest line; height: 1.2 font sizes a line.
		/// </summary>
		public Vector2 CalcSize(GUIContent _Content)
		{
			string[] lines = (_Content.text ?? "").Split('\n');
			int longest = 0;
			foreach (string l in lines)
			{
				longest = Math.Max(longest, l.Length);
			}
			return new Vector2(longest * Size() * 0.5f, lines.Length * Size() * 1.2f);
		}

		/// <summary>
		/// Height of the text wrapped at a width.
		/// </summary>
		public float CalcHeight(GUIContent _Content, float _Width)
		{
			int nbLines = 0;
			float charW = Size() * 0.5f;
			foreach (string l in (_Content.text ?? "").Split('\n'))
			{
				nbLines += Math.Max(1, (int)Math.Ceiling(l.Length * charW / Math.Max(_Width, charW)));
			}
			return nbLines * Size() * 1.2f;
		}
	}

	public class GUISkin : Object
	{
		public Font font { get; set; }
		public GUIStyle label { get; set; }

		public GUISkin()
		{
			label = new GUIStyle();
			label.m_Skin = this;
		}
	}

	/// <summary>
	/// Immediate-mode drawing: textures and labels drawn during Repaint are recorded.
	/// </summary>
	public class GUI
	{
		private static GUISkin s_Default = new GUISkin();
		private static GUISkin s_Skin = s_Default;

		public static Color color { get; set; }
		/// <summary>
		/// Draw order of the calling script's OnGUI: scripts with lower depths are drawn later, on top.
		/// </summary>
		public static int depth { get; set; }
		public static GUISkin skin { get { return s_Skin; } set { s_Skin = value ?? s_Default; } }

		static GUI()
		{
			color = Color.white;
		}

		/// <summary>
		/// As at the start of each OnGUI call: white, default skin.
		/// </summary>
		internal static void Begin()
		{
			color = Color.white;
			s_Skin = s_Default;
		}

		internal static void Reset()
		{
			s_Default = new GUISkin();
			Begin();
		}

		public static void DrawTexture(Rect _Pos, Texture _Tex)
		{
			if (Event.current.type == EventType.Repaint && _Tex != null)
			{
				Engine.m_Drawn.Add(new Engine.Drawn(_Tex.name, null, _Pos, color.a));
			}
		}

		public static void DrawTexture(Rect _Pos, Texture _Tex, ScaleMode _Mode)
		{
			DrawTexture(_Pos, _Tex);
		}

		public static void Label(Rect _Pos, string _Text)
		{
			Label(_Pos, _Text, skin.label);
		}

		public static void Label(Rect _Pos, string _Text, GUIStyle _Style)
		{
			if (Event.current.type == EventType.Repaint)
			{
				Engine.m_Drawn.Add(new Engine.Drawn(null, _Text, _Pos, color.a));
			}
		}
	}

	public class GUIUtility
	{
		/// <summary>
		/// Rotation of what follows; nothing is rendered, so it is ignored.
		/// </summary>
		public static void RotateAroundPivot(float _Angle, Vector2 _Pivot) { }
	}
}
