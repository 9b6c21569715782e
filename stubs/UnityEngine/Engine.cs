// Stand-in for the engine's (UnityEngine) player loop and scene manager: the host drives it one
// frame at a time, feeds input, and reads back what was drawn and recorded.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Frame loop (fixed step 1/50 s): Start before a script's first Update, then FixedUpdate, Update,
	/// coroutines, OnGUI for Layout and for Repaint. Scenes come from the host's SceneTable.
	/// </summary>
	public static class Engine
	{
		public const float Step = 0.02f;

		/// <summary>
		/// One script of a scene: its class (null = missing, skipped) and what to set before Awake.
		/// </summary>
		public class SceneScript
		{
			public Type Type;
			public Action<MonoBehaviour> Init;

			public SceneScript(Type _Type, Action<MonoBehaviour> _Init)
			{
				Type = _Type;
				Init = _Init;
			}
		}

		/// <summary>
		/// A texture (Texture = its name) or a label (Text) drawn in the last Repaint.
		/// </summary>
		public class Drawn
		{
			public string Texture;
			public string Text;
			public Rect Rect;
			public float Alpha;

			public Drawn(string _Texture, string _Text, Rect _Rect, float _Alpha)
			{
				Texture = _Texture;
				Text = _Text;
				Rect = _Rect;
				Alpha = _Alpha;
			}
		}

		/// <summary>Scene name -> scripts of that scene (null or empty = empty scene). Set by the host.</summary>
		public static Func<string, IList<SceneScript>> SceneTable;

		/// <summary>Scene name -> names of objects it does not hold (null = none). Set by the host.</summary>
		public static Func<string, ICollection<string>> SceneLacks;

		public static string SceneName { get; private set; }
		public static bool QuitRequested { get; internal set; }

		/// <summary>What the last Repaint drew.</summary>
		public static List<Drawn> Drawings { get { return m_Drawn; } }

		internal static List<Drawn> m_Drawn = new List<Drawn>();
		internal static string m_PendingScene;

		private static List<GameObject> s_Objects = new List<GameObject>();
		private static List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static List<string> s_Events = new List<string>();
		private static ICollection<string> s_Lacks;
		private static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		private static int s_Frame, s_Placeholders;
		private static bool s_NextHeld;
		private static Vector3 s_NextPos;
		private static KeyCode s_NextKey;
		private static string s_NextTyped = "";

		// ---- host settings and input

		public static void SetScreen(int _Width, int _Height)
		{
			Screen.s_Width = _Width;
			Screen.s_Height = _Height;
		}

		public static void SetPlatform(RuntimePlatform _Platform) { Application.s_Platform = _Platform; }
		public static void SetDataPath(string _Dir) { Application.s_DataPath = _Dir; }

		/// <summary>
		/// Mouse for the next frames: position in screen pixels (y up) and button 0 held or not.
		/// </summary>
		public static void SetMouse(float _X, float _YUp, bool _Held)
		{
			s_NextPos = new Vector3(_X, _YUp, 0);
			s_NextHeld = _Held;
		}

		/// <summary>
		/// A key down during the next frame (Backspace and Return also go to the typed text).
		/// </summary>
		public static void PressKey(KeyCode _Key)
		{
			s_NextKey = _Key;
			if (_Key == KeyCode.Backspace)
			{
				s_NextTyped += "\b";
			}
			else if (_Key == KeyCode.Return)
			{
				s_NextTyped += "\n";
			}
		}

		/// <summary>
		/// Typed characters, seen in Input.inputString during the next frame.
		/// </summary>
		public static void TypeText(string _Text)
		{
			s_NextTyped += _Text;
		}

		/// <summary>
		/// Recorded events since the last call ("scene X", "sound X vol V", "url X", "error X", ...).
		/// </summary>
		public static List<string> TakeEvents()
		{
			List<string> res = new List<string>(s_Events);
			s_Events.Clear();
			return res;
		}

		/// <summary>
		/// The live objects of the scene.
		/// </summary>
		public static List<GameObject> Objects { get { return new List<GameObject>(s_Objects); } }

		// ---- running

		/// <summary>
		/// Loads a scene now (host start, "scene" command), then any scene its scripts asked for.
		/// </summary>
		public static void LoadScene(string _Name)
		{
			m_PendingScene = _Name;
			LoadPending();
		}

		/// <summary>
		/// A new object holding the named script (or engine component).
		/// </summary>
		public static Component AddScript(string _TypeName)
		{
			Component c = new GameObject(_TypeName).AddComponent(_TypeName);
			LoadPending();
			return c;
		}

		/// <summary>
		/// Runs frames for that many seconds.
		/// </summary>
		public static void Run(float _Seconds)
		{
			int n = (int)Math.Round(_Seconds / Step);
			for (int i = 0; i < n && !QuitRequested; i++)
			{
				Frame();
			}
		}

		/// <summary>
		/// One frame. A scene load asked for during it happens once the frame has run to its end.
		/// </summary>
		public static void Frame()
		{
			Input.s_Down = s_NextHeld && !Input.s_Held;
			Input.s_Up = !s_NextHeld && Input.s_Held;
			Input.s_Held = s_NextHeld;
			Input.s_MousePos = s_NextPos;
			Input.s_Key = s_NextKey;
			Input.s_Typed = s_NextTyped;
			s_NextKey = KeyCode.None;
			s_NextTyped = "";
			Time.s_Time = s_Frame * Step;

			Phase("Start");
			Phase("FixedUpdate");
			Phase("Update");
			RunCoroutines();
			Phase("OnGUI", EventType.Layout);
			Phase("OnGUI", EventType.Repaint);
			Event.s_Current.type = EventType.Layout;
			s_Frame++;
			LoadPending();
		}

		/// <summary>
		/// Calls OnApplicationQuit on every script.
		/// </summary>
		public static void Quit()
		{
			foreach (MonoBehaviour b in Scripts(false))
			{
				CallMessage(b, "OnApplicationQuit");
			}
		}

		/// <summary>
		/// Forgets the scene's objects (not those kept across loads, which the game's statics hold),
		/// coroutines, records and input, and starts time again (for tests).
		/// </summary>
		public static void Reset()
		{
			s_Objects.RemoveAll(go => !go.m_KeepOnLoad);
			s_Coroutines.Clear();
			s_Events.Clear();
			m_Drawn.Clear();
			m_PendingScene = null;
			SceneName = null;
			s_Lacks = null;
			QuitRequested = false;
			s_Frame = 0;
			s_Placeholders = 0;
			Time.s_Time = 0;
			s_NextHeld = false;
			s_NextKey = KeyCode.None;
			s_NextTyped = "";
			Input.s_Held = Input.s_Down = Input.s_Up = false;
			GUI.Reset();
			Random.s_Rnd = new System.Random(0);
		}

		// ---- used by the stand-in

		internal static void Record(string _Event)
		{
			s_Events.Add(_Event);
		}

		internal static string Num(float _F)
		{
			return _F.ToString("0.##", CultureInfo.InvariantCulture);
		}

		internal static void Register(GameObject _GO)
		{
			s_Objects.Add(_GO);
		}

		internal static Component AddComponent(GameObject _GO, Type _Type, Action<MonoBehaviour> _Init)
		{
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(_Type, true);
			}
			catch (TargetInvocationException e)
			{
				Report(_Type.Name + " constructor", e.InnerException);
				return null;
			}
			c.m_GameObject = _GO;
			_GO.m_Components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (_Init != null)
				{
					_Init(b);
				}
				CallMessage(b, "Awake");
			}
			return c;
		}

		internal static void DestroyObject(GameObject _GO)
		{
			if (!_GO.m_Alive)
			{
				return;
			}
			_GO.m_Alive = false;
			s_Objects.Remove(_GO);
			foreach (Component c in _GO.m_Components.ToArray())
			{
				if (c is MonoBehaviour)
				{
					CallMessage(c, "OnDestroy");
				}
			}
		}

		internal static GameObject Find(string _Name)
		{
			GameObject inactive = null;
			foreach (GameObject go in s_Objects)
			{
				if (go.name == _Name)
				{
					if (go.active)
					{
						return go;
					}
					inactive = inactive ?? go;
				}
			}
			// An object the scene does not hold is not found.
			if (inactive != null || (s_Lacks != null && s_Lacks.Contains(_Name)))
			{
				return inactive;
			}
			// Placeholder for the scene's object: a blank GUITexture in its own cell of a 5 x 5 grid
			// over the 1024 x 768 layout (the game scales scene insets to the screen), a third of the
			// cell high, so a hit rect widened below by its height stays in its cell.
			GameObject ph = new GameObject(_Name);
			int idx = s_Placeholders++;
			float cw = 1024 / 5f, ch = 768 / 5f;
			GUITexture t = ph.AddComponent<GUITexture>();
			t.pixelInset = new Rect((idx % 5) * cw + cw / 4, 768 - (idx / 5 % 5 + 1) * ch + ch / 3, cw / 2, ch / 3);
			Texture2D tex = new Texture2D((int)(cw / 2), (int)(ch / 3));
			tex.name = "blank";
			t.texture = tex;
			ph.AddComponent<GUIText>();
			ph.AddComponent<ParticleEmitter>();
			return ph;
		}

		/// <summary>
		/// The component class of that name in the loaded code (the game's, the tests', the engine's).
		/// </summary>
		internal static Type FindComponentType(string _Name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(_Name) ?? a.GetType("UnityEngine." + _Name);
				if (t != null && typeof(Component).IsAssignableFrom(t))
				{
					return t;
				}
			}
			return null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour _Owner, IEnumerator _Routine)
		{
			Coroutine c = new Coroutine();
			c.m_Owner = _Owner;
			c.m_Stack.Push(_Routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		/// <summary>
		/// Calls the script's own method of that name (any access, declared in its class or a base).
		/// </summary>
		internal static void CallMessage(Component _C, string _Name, params object[] _Args)
		{
			Type type = _C.GetType();
			string key = type.FullName + "." + _Name;
			MethodInfo m;
			if (!s_Methods.TryGetValue(key, out m))
			{
				Type[] argTypes = Array.ConvertAll(_Args, a => a.GetType());
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(_Name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, argTypes, null);
				}
				s_Methods[key] = m;
			}
			if (m == null)
			{
				return;
			}
			try
			{
				m.Invoke(_C, _Args);
			}
			catch (TargetInvocationException e)
			{
				Report(type.Name + "." + _Name, e.InnerException);
			}
		}

		// ---- frame parts

		private static List<MonoBehaviour> Scripts(bool _EnabledOnly)
		{
			List<MonoBehaviour> res = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
			{
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && (!_EnabledOnly || (go.active && b.enabled)))
					{
						res.Add(b);
					}
				}
			}
			return res;
		}

		/// <summary>
		/// Sends a message to every enabled script.
		/// </summary>
		private static void Phase(string _Message, EventType _Type = EventType.Layout)
		{
			Event.s_Current.type = _Type;
			if (_Type == EventType.Repaint)
			{
				m_Drawn.Clear();
			}
			List<MonoBehaviour> scripts = Scripts(true);
			if (_Message == "OnGUI")
			{
				// Higher GUI.depth first, so lower depths are drawn on top; equal depths keep their order.
				scripts = new List<MonoBehaviour>(System.Linq.Enumerable.OrderByDescending(scripts, s => s.m_GuiDepth));
			}
			foreach (MonoBehaviour b in scripts)
			{
				if (!b.m_GameObject.m_Alive || !b.m_GameObject.active || !b.enabled)
				{
					continue;
				}
				if (_Message == "Start")
				{
					if (b.m_Started)
					{
						continue;
					}
					b.m_Started = true;
				}
				else if (!b.m_Started)
				{
					continue;
				}
				if (_Message == "OnGUI")
				{
					GUI.Begin();
					GUI.depth = b.m_GuiDepth;
				}
				CallMessage(b, _Message);
				if (_Message == "OnGUI")
				{
					b.m_GuiDepth = GUI.depth;
				}
			}
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				GameObject go = c.m_Owner.m_GameObject;
				if (c.m_Done || !go.m_Alive)
				{
					c.m_Done = true;
					continue;
				}
				if (!go.active || (c.m_WaitFor != null && !c.m_WaitFor.m_Done) || Time.s_Time < c.m_WakeTime - 0.0001f)
				{
					continue;
				}
				c.m_WaitFor = null;
				Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		/// <summary>
		/// Runs a coroutine to its next yield and notes when it resumes.
		/// </summary>
		private static void Advance(Coroutine _C)
		{
			while (_C.m_Stack.Count > 0)
			{
				IEnumerator top = _C.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(_C.m_Owner.GetType().Name + " coroutine", e);
					break;
				}
				if (!more)
				{
					_C.m_Stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					_C.m_Stack.Push((IEnumerator)y);
					continue;
				}
				WaitForSeconds w = y as WaitForSeconds;
				_C.m_WakeTime = Time.s_Time + (w != null ? w.m_Seconds : 0.001f);
				_C.m_WaitFor = y as Coroutine;
				return;
			}
			_C.m_Done = true;
		}

		private static void LoadPending()
		{
			for (int guard = 0; m_PendingScene != null && guard < 10; guard++)
			{
				string name = m_PendingScene;
				m_PendingScene = null;
				foreach (GameObject go in s_Objects.ToArray())
				{
					if (!go.m_KeepOnLoad)
					{
						DestroyObject(go);
					}
				}
				SceneName = name;
				s_Lacks = SceneLacks == null ? null : SceneLacks(name);
				s_Placeholders = 0;
				Record("scene " + name);
				IList<SceneScript> scripts = SceneTable == null ? null : SceneTable(name);
				if (scripts != null)
				{
					foreach (SceneScript s in scripts)
					{
						if (s.Type != null)
						{
							AddComponent(new GameObject(s.Type.Name), s.Type, s.Init);
						}
					}
				}
			}
		}

		private static void Report(string _Where, Exception _E)
		{
			string at = "";
			foreach (StackFrame f in new StackTrace(_E, true).GetFrames())
			{
				if (f.GetFileName() != null)
				{
					at = " at " + Path.GetFileName(f.GetFileName()) + ":" + f.GetFileLineNumber();
					break;
				}
			}
			Console.Error.WriteLine("Exception in " + _Where + ": " + _E);
			Record("error " + _Where + ": " + _E.GetType().Name + ": " + _E.Message + at);
		}
	}
}
