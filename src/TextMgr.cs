using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key, one table per language read from Resources "Texts/&lt;Language&gt;" (a TextAsset
/// with one "key=text" a line; "\n" in a text is a line break).
/// </summary>
public static class TextMgr
{
	/// <summary> English must stay 0 and the count 22 (PrefMgr.NextLanguage). </summary>
	public enum Language
	{
		English,
		French,
		Spanish,
		Swedish,
		Norwegian,
		Portuguese,
		Danish,
		German,
		Russian,
		Korean,
		ChineseSimplified,
		Finnish,
		Dutch,
		Basque,
		Estonian,
		Turkish,
		Czech,
		Lithuanian,
		Hungarian,
		Japanese,
		Italian,
		Polish
	}

	static Dictionary<Language, Dictionary<string, string>> m_Tables = new Dictionary<Language, Dictionary<string, string>>();

	/// <summary>
	/// The current language's text for _Key with {0}.. filled from _Args, else the English text,
	/// else the key itself.
	/// </summary>
	public static string Get(string _Key, params object[] _Args)
	{
		string text;
		if (!Table(PrefMgr.GetCurrentLanguage()).TryGetValue(_Key, out text) && !Table(Language.English).TryGetValue(_Key, out text))
		{
			return _Key;
		}
		return _Args != null && _Args.Length > 0 ? string.Format(text, _Args) : text;
	}

	/// <summary> The language's table, read on first use (empty when there is none). </summary>
	static Dictionary<string, string> Table(Language _Lang)
	{
		Dictionary<string, string> table;
		if (!m_Tables.TryGetValue(_Lang, out table))
		{
			table = new Dictionary<string, string>();
			TextAsset asset = Resources.Load("Texts/" + _Lang) as TextAsset;
			if (asset != null)
			{
				foreach (string line in asset.text.Split('\n'))
				{
					int eq = line.IndexOf('=');
					if (eq > 0)
					{
						table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
					}
				}
			}
			m_Tables[_Lang] = table;
		}
		return table;
	}
}
