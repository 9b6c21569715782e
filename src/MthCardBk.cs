using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card textures, loaded once and kept until flushed.
/// </summary>
public static class MthCardBk
{
	private static Dictionary<string, Texture2D> m_DTex = new Dictionary<string, Texture2D>();

	public static void Start()
	{
	}

	/// <summary>
	/// The picture Resources "Cards/&lt;_CardType&gt;/&lt;_Value&gt;", null when there is none.
	/// </summary>
	public static Texture2D GetCardTex(MthCardPto.CardType _CardType, string _Value)
	{
		string Path = "Cards/" + _CardType + "/" + _Value;
		Texture2D Tex;
		if (!m_DTex.TryGetValue(Path, out Tex))
		{
			Tex = (Texture2D)Resources.Load(Path);
			m_DTex[Path] = Tex;
		}
		return Tex;
	}

	/// <summary>
	/// Forgets the kept textures; cards already made keep theirs.
	/// </summary>
	public static void FlushAllTexture()
	{
		m_DTex.Clear();
	}
}
