// Stand-in for the engine's (UnityEngine) math types: Vector2, Vector3, Rect, Color, Quaternion,
// Mathf and Random, with only the members the game calls.
using System;

namespace UnityEngine
{
	/// <summary>
	/// 2D point or size: exactly the two fields x, y (the game fills locals field by field).
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float _X, float _Y)
		{
			x = _X;
			y = _Y;
		}

		public static Vector2 one { get { return new Vector2(1, 1); } }

		public static Vector2 operator +(Vector2 _A, Vector2 _B) { return new Vector2(_A.x + _B.x, _A.y + _B.y); }
		public static Vector2 operator -(Vector2 _A, Vector2 _B) { return new Vector2(_A.x - _B.x, _A.y - _B.y); }
		public static Vector2 operator *(Vector2 _A, float _F) { return new Vector2(_A.x * _F, _A.y * _F); }
		public static implicit operator Vector3(Vector2 _V) { return new Vector3(_V.x, _V.y, 0); }
		public static implicit operator Vector2(Vector3 _V) { return new Vector2(_V.x, _V.y); }
	}

	/// <summary>
	/// 3D point, scale or angles.
	/// </summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float _X, float _Y, float _Z)
		{
			x = _X;
			y = _Y;
			z = _Z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

		public static Vector3 operator +(Vector3 _A, Vector3 _B) { return new Vector3(_A.x + _B.x, _A.y + _B.y, _A.z + _B.z); }
		public static Vector3 operator -(Vector3 _A, Vector3 _B) { return new Vector3(_A.x - _B.x, _A.y - _B.y, _A.z - _B.z); }
	}

	/// <summary>
	/// Rectangle: x, y (top left in GUI space), width, height.
	/// </summary>
	public struct Rect
	{
		private float m_X, m_Y, m_Width, m_Height;

		public Rect(float _X, float _Y, float _Width, float _Height)
		{
			m_X = _X;
			m_Y = _Y;
			m_Width = _Width;
			m_Height = _Height;
		}

		public Rect(Rect _Source) : this(_Source.x, _Source.y, _Source.width, _Source.height) { }

		public float x { get { return m_X; } set { m_X = value; } }
		public float y { get { return m_Y; } set { m_Y = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public Vector2 center { get { return new Vector2(m_X + m_Width / 2, m_Y + m_Height / 2); } }

		public bool Contains(Vector3 _P)
		{
			return _P.x >= m_X && _P.x < m_X + m_Width && _P.y >= m_Y && _P.y < m_Y + m_Height;
		}
	}

	/// <summary>
	/// RGBA colour, components 0..1.
	/// </summary>
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float _R, float _G, float _B, float _A)
		{
			r = _R;
			g = _G;
			b = _B;
			a = _A;
		}

		public Color(float _R, float _G, float _B) : this(_R, _G, _B, 1) { }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
	}

	/// <summary>
	/// Rotation; only the identity is passed, and nothing turns.
	/// </summary>
	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	/// <summary>
	/// Float maths helpers.
	/// </summary>
	public struct Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Sin(float _F) { return (float)Math.Sin(_F); }
		public static float Cos(float _F) { return (float)Math.Cos(_F); }
		public static float Exp(float _F) { return (float)Math.Exp(_F); }
		public static float Abs(float _F) { return Math.Abs(_F); }
		public static int Abs(int _I) { return Math.Abs(_I); }
		public static float Floor(float _F) { return (float)Math.Floor(_F); }
		public static int FloorToInt(float _F) { return (int)Math.Floor(_F); }
		public static int RoundToInt(float _F) { return (int)Math.Round(_F, MidpointRounding.ToEven); }
		public static int Max(int _A, int _B) { return Math.Max(_A, _B); }
		public static float Max(float _A, float _B) { return Math.Max(_A, _B); }
		public static float Clamp01(float _F) { return _F < 0 ? 0 : (_F > 1 ? 1 : _F); }
		public static float Lerp(float _A, float _B, float _T) { return _A + (_B - _A) * Clamp01(_T); }
	}

	/// <summary>
	/// Random numbers from a fixed seed, so runs repeat.
	/// </summary>
	public class Random
	{
		internal static System.Random s_Rnd = new System.Random(0);

		/// <summary>Float in [min, max].</summary>
		public static float Range(float _Min, float _Max) { return _Min + (float)s_Rnd.NextDouble() * (_Max - _Min); }
	}
}
