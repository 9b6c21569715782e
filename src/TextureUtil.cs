using UnityEngine;

public static class TextureUtil
{
	/// <summary> Replaces _Tex by the texture _Name from Resources (null when missing). </summary>
	public static void LoadFromBytes(ref Texture2D _Tex, string _Name)
	{
		DestroyTex(ref _Tex);
		_Tex = Resources.Load(_Name) as Texture2D;
	}

	public static void DestroyTex(ref Texture2D _Tex)
	{
		if (_Tex != null)
		{
			Object.Destroy(_Tex);
			_Tex = null;
		}
	}
}
