// Stand-in for the MiniJSON library (MiniJSON.Json): the same two calls, handed on to
// System.Text.Json. Deserialize gives Dictionary<string,object>, List<object>, string, bool, null,
// int for whole numbers that fit, else long or double.

using System.Collections.Generic;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary> JSON text of dictionaries, lists, strings, numbers and bools. </summary>
		public static string Serialize(object _Obj)
		{
			return JsonSerializer.Serialize(_Obj);
		}

		/// <summary> Parsed value, or null when the text is not JSON (as MiniJSON). </summary>
		public static object Deserialize(string _Json)
		{
			if (_Json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(_Json))
				{
					return ToObject(doc.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement _Elt)
		{
			switch (_Elt.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty prop in _Elt.EnumerateObject())
					{
						dict[prop.Name] = ToObject(prop.Value);
					}
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in _Elt.EnumerateArray())
					{
						list.Add(ToObject(item));
					}
					return list;
				case JsonValueKind.String:
					return _Elt.GetString();
				case JsonValueKind.Number:
					int i;
					long l;
					if (_Elt.TryGetInt32(out i)) return i;
					if (_Elt.TryGetInt64(out l)) return l;
					return _Elt.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}
	}
}
