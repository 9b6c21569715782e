// Stand-in for the PreviewLabs PlayerPrefs library: string and int values by key, kept in one file
// (PlayerPrefs.json) in UnityEngine.Application.persistentDataPath, read on first use and written
// by Save().

using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> m_Values;

		static string FilePath()
		{
			return Path.Combine(UnityEngine.Application.persistentDataPath, "PlayerPrefs.json");
		}

		/// <summary> The values, read from the file on first use. </summary>
		static Dictionary<string, object> Values()
		{
			if (m_Values == null)
			{
				m_Values = new Dictionary<string, object>();
				string path = FilePath();
				if (File.Exists(path))
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
					{
						foreach (JsonProperty prop in doc.RootElement.EnumerateObject())
						{
							if (prop.Value.ValueKind == JsonValueKind.Number)
								m_Values[prop.Name] = prop.Value.GetInt32();
							else
								m_Values[prop.Name] = prop.Value.GetString();
						}
					}
				}
			}
			return m_Values;
		}

		public static bool HasKey(string _Key)
		{
			return Values().ContainsKey(_Key);
		}

		public static void DeleteKey(string _Key)
		{
			Values().Remove(_Key);
		}

		public static string GetString(string _Key)
		{
			return GetString(_Key, "");
		}

		public static string GetString(string _Key, string _Default)
		{
			object v;
			return Values().TryGetValue(_Key, out v) && v is string ? (string)v : _Default;
		}

		public static void SetString(string _Key, string _Value)
		{
			Values()[_Key] = _Value;
		}

		public static int GetInt(string _Key)
		{
			return GetInt(_Key, 0);
		}

		public static int GetInt(string _Key, int _Default)
		{
			object v;
			return Values().TryGetValue(_Key, out v) && v is int ? (int)v : _Default;
		}

		public static void SetInt(string _Key, int _Value)
		{
			Values()[_Key] = _Value;
		}

		/// <summary> Writes every value to the file. </summary>
		public static void Save()
		{
			JsonSerializerOptions options = new JsonSerializerOptions();
			options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
			options.WriteIndented = true;
			File.WriteAllText(FilePath(), JsonSerializer.Serialize(Values(), options));
		}
	}
}
