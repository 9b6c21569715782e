// Stand-in for the engine's (UnityEngine) object model: Object, GameObject and its components
// (Transform, GUITexture, GUIText, ParticleEmitter, AudioSource, MonoBehaviour), coroutine types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of everything the engine owns.
	/// </summary>
	public class Object
	{
		public string name { get; set; }

		public Object()
		{
			name = "";
		}

		/// <summary>
		/// Copies a game object (its engine components) at a position.
		/// </summary>
		public static Object Instantiate(Object _Original, Vector3 _Position, Quaternion _Rotation)
		{
			GameObject src = (GameObject)_Original;
			GameObject go = new GameObject(src.name + "(Clone)");
			foreach (Component c in src.m_Components)
			{
				if (c is Transform)
				{
					go.transform.CopyFrom((Transform)c);
				}
				else if (!(c is MonoBehaviour))
				{
					Component copy = (Component)c.MemberwiseClone();
					copy.m_GameObject = go;
					go.m_Components.Add(copy);
				}
			}
			go.transform.localPosition = _Position;
			return go;
		}

		/// <summary>
		/// Removes a game object (OnDestroy runs); an asset needs nothing freed.
		/// </summary>
		public static void Destroy(Object _Obj)
		{
			GameObject go = _Obj as GameObject;
			if (go != null)
			{
				Engine.DestroyObject(go);
			}
		}

		/// <summary>
		/// The object survives scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object _Obj)
		{
			((GameObject)_Obj).m_KeepOnLoad = true;
		}
	}

	/// <summary>
	/// An object of the scene holding components (old API with component accessors).
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_KeepOnLoad;
		internal bool m_Alive = true;
		private bool m_Active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string _Name)
		{
			name = _Name;
			Transform t = new Transform();
			t.m_GameObject = this;
			m_Components.Add(t);
			Engine.Register(this);
		}

		public bool active { get { return m_Active; } set { m_Active = value; } }

		public Transform transform { get { return GetComponent<Transform>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		private T GetComponent<T>() where T : Component
		{
			foreach (Component c in m_Components)
			{
				if (c is T)
				{
					return (T)c;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)Engine.AddComponent(this, typeof(T), null);
		}

		/// <summary>
		/// Adds the component whose class has this name (game scripts or engine components).
		/// </summary>
		public Component AddComponent(string _ClassName)
		{
			Type t = Engine.FindComponentType(_ClassName);
			if (t == null)
			{
				Debug.LogError("AddComponent: no component class named " + _ClassName);
				return null;
			}
			return Engine.AddComponent(this, t, null);
		}

		/// <summary>
		/// The live object of that name, or a placeholder standing for the scene's object (null for
		/// a name the scene does not hold).
		/// </summary>
		public static GameObject Find(string _Name)
		{
			return Engine.Find(_Name);
		}
	}

	/// <summary>
	/// A part of a game object.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public GUITexture guiTexture { get { return m_GameObject.guiTexture; } }
	}

	/// <summary>
	/// A component that can be switched off.
	/// </summary>
	public class Behaviour : Component
	{
		public bool enabled { get; set; }

		public Behaviour()
		{
			enabled = true;
		}
	}

	/// <summary>
	/// Base of the scripts. Awake/Start/Update/FixedUpdate/OnGUI/OnDestroy/OnApplicationQuit are the
	/// script's own methods, found by name.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;
		/// <summary> GUI.depth as the script's last OnGUI left it. </summary>
		internal int m_GuiDepth;

		public Coroutine StartCoroutine(IEnumerator _Routine)
		{
			return Engine.StartCoroutine(this, _Routine);
		}
	}

	/// <summary>
	/// Position, scale and angles of an object.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; }
		public Vector3 localEulerAngles { get; set; }

		public Transform()
		{
			localScale = new Vector3(1, 1, 1);
		}

		internal void CopyFrom(Transform _Other)
		{
			localPosition = _Other.localPosition;
			localScale = _Other.localScale;
			localEulerAngles = _Other.localEulerAngles;
		}
	}

	/// <summary>
	/// A texture drawn in screen pixels at pixelInset (origin bottom left, y up).
	/// </summary>
	public sealed class GUITexture : Behaviour
	{
		public Color color { get; set; }
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }

		public GUITexture()
		{
			color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}

		/// <summary>
		/// Screen rect in pixels, origin bottom left (y up).
		/// </summary>
		public Rect GetScreenRect() { return pixelInset; }

		/// <summary>
		/// Whether a screen point (y up) is inside.
		/// </summary>
		public bool HitTest(Vector3 _ScreenPos)
		{
			return GetScreenRect().Contains(_ScreenPos);
		}
	}

	/// <summary>
	/// A text on screen (old GUI layer).
	/// </summary>
	public sealed class GUIText : Behaviour
	{
		public string text { get; set; }
	}

	/// <summary>
	/// Particle emitter (old API); nothing is simulated.
	/// </summary>
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; }
	}

	/// <summary>
	/// Plays clips; each play is recorded (clip name, volume) for the host.
	/// </summary>
	public class AudioSource : Behaviour
	{
		private float m_Volume = 1;
		private bool m_Playing;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }

		/// <summary> A change while a clip plays is recorded. </summary>
		public float volume
		{
			get { return m_Volume; }
			set
			{
				if (m_Playing && value != m_Volume)
				{
					Engine.Record("volume " + clip.name + " " + Engine.Num(value));
				}
				m_Volume = value;
			}
		}

		public void Play()
		{
			if (clip != null)
			{
				m_Playing = true;
				Engine.Record("sound " + clip.name + " vol " + Engine.Num(volume) + (loop ? " loop" : ""));
			}
		}

		public void Stop()
		{
			m_Playing = false;
		}

		public void PlayOneShot(AudioClip _Clip, float _VolumeScale)
		{
			if (_Clip != null)
			{
				Engine.Record("sound " + _Clip.name + " vol " + Engine.Num(volume * _VolumeScale));
			}
		}
	}

	/// <summary>
	/// A running coroutine (returned by StartCoroutine).
	/// </summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal float m_WakeTime;
		internal Coroutine m_WaitFor;
		internal bool m_Done;

		internal Coroutine() { }
	}

	/// <summary>
	/// Yielded from a coroutine: resumes after that many seconds of game time.
	/// </summary>
	public class WaitForSeconds
	{
		internal float m_Seconds;

		public WaitForSeconds(float _Seconds)
		{
			m_Seconds = _Seconds;
		}
	}

	/// <summary>
	/// A scene load or unload; here always finished at once.
	/// </summary>
	public class AsyncOperation
	{
	}
}
