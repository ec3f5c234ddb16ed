/// <summary>
/// Reads and writes a flat text format of key=value pairs separated by commas. Square brackets wrap
/// a value so it can hold commas, equals signs and nested brackets. Parse and ParseArray track
/// bracket depth and treat separators inside brackets as literal text. The Serialize methods wrap
/// values in brackets, and Encode and Decode escape the four special characters inside plain
/// values. Keys are not trimmed, and a repeated key keeps its last value.
/// </summary>
public class LoruSON
{
	public static System.Collections.Generic.Dictionary<string, string> Parse(string data)
	{
		System.Collections.Generic.Dictionary<string, string> dictionary = new System.Collections.Generic.Dictionary<string, string>();
		string token = string.Empty;
		string key = string.Empty;
		// Bracket nesting level. Separators count only at depth 0, and the outermost brackets
		// themselves are dropped.
		int depth = 0;
		for (int i = 0; i < data.Length; i++)
		{
			if (data[i].Equals('='))
			{
				if (depth == 0)
				{
					// Registers the key at once, so "a=" ends with a mapped to an empty string.
					dictionary[token] = string.Empty;
					key = token;
					token = string.Empty;
				}
				else
				{
					token += data[i];
				}
			}
			else if (data[i].Equals(','))
			{
				if (depth == 0)
				{
					// A comma with no pending key drops the token. For example, "x,a=1" yields only
					// a.
					if (!string.IsNullOrEmpty(key))
					{
						dictionary[key] = token;
					}
					key = string.Empty;
					token = string.Empty;
				}
				else
				{
					token += data[i];
				}
			}
			else if (data[i].Equals('['))
			{
				depth++;
				if (depth > 1)
				{
					token += data[i];
				}
			}
			else if (data[i].Equals(']'))
			{
				depth--;
				if (depth == 0)
				{
					// Closing the outer bracket stores the value. For "a=[x,y],b=1", a gets "x,y";
					// the comma that follows has no key left, so it stores nothing, and b then
					// gets 1.
					dictionary[key] = token;
					token = string.Empty;
					key = string.Empty;
				}
				else
				{
					token += data[i];
				}
			}
			else
			{
				token += data[i];
				// An unbracketed final value has no trailing comma, so it is stored at the last
				// character.
				if (i == data.Length - 1 && !string.IsNullOrEmpty(key))
				{
					dictionary[key] = token;
				}
			}
		}
		return dictionary;
	}

	public static System.Collections.Generic.List<string> ParseArray(string data)
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		string item = string.Empty;
		int depth = 0;
		for (int i = 0; i < data.Length; i++)
		{
			// Top-level commas are skipped and items are emitted only on closing brackets. So
			// "[a],[b]" gives a and b, while text outside brackets is joined to the next item.
			if (data[i].Equals(','))
			{
				if (depth != 0)
				{
					item += data[i];
				}
			}
			else if (data[i].Equals('['))
			{
				depth++;
				if (depth > 1)
				{
					item += data[i];
				}
			}
			else if (data[i].Equals(']'))
			{
				depth--;
				if (depth != 0)
				{
					item += data[i];
					continue;
				}
				list.Add(item);
				item = string.Empty;
			}
			else
			{
				item += data[i];
			}
		}
		return list;
	}

	public static System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> ParseArrayMap(string data)
	{
		// Each bracketed item is parsed as its own key=value map.
		System.Collections.Generic.List<string> items = ParseArray(data);
		System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> maps = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>>();
		for (int i = 0; i < items.Count; i++)
		{
			maps.Add(Parse(items[i]));
		}
		return maps;
	}

	public static string Serialize(System.Collections.Generic.Dictionary<string, string> values)
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		foreach (System.Collections.Generic.KeyValuePair<string, string> value in values)
		{
			list.Add(SerializeKeyValue(value.Key, value.Value));
		}
		return string.Join(",", list.ToArray());
	}

	public static string SerializeKeyValue(string key, string value)
	{
		return string.Format("{0}={1}", key, value);
	}

	public static string SerializeArray(System.Collections.Generic.List<string> values)
	{
		for (int i = 0; i < values.Count; i++)
		{
			// Changes the caller's list in place, wrapping each entry before the whole list is
			// wrapped again; ["a","b"] becomes "[[a],[b]]".
			values[i] = string.Format("[{0}]", values[i]);
		}
		return string.Format("[{0}]", string.Join(",", values.ToArray()));
	}

	public static string SerializeArrayMap(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, string>> map)
	{
		System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
		foreach (System.Collections.Generic.Dictionary<string, string> item in map)
		{
			list.Add(Serialize(item));
		}
		return SerializeArray(list);
	}

	public static string Encapsulate(System.Collections.Generic.Dictionary<string, string> values)
	{
		return string.Format("[{0}]", Serialize(values));
	}

	public static string Encapsulate(string value)
	{
		return string.Format("[{0}]", value);
	}

	public static System.Collections.Generic.Dictionary<string, string> Descapsulate(string data)
	{
		// Strips the first and last characters whatever they are; a string of length 0 or 1 gives
		// an empty map.
		if (data.Length > 1)
		{
			return Parse(data.Substring(1, data.Length - 2));
		}
		return new System.Collections.Generic.Dictionary<string, string>();
	}

	public static string Encode(string data)
	{
		// Each special character becomes % followed by its decimal character code padded to three
		// digits, for example '[' (91) becomes %091.
		return data.Replace("[", "%091").Replace("]", "%093").Replace(",", "%044")
			.Replace("=", "%061");
	}

	public static string Decode(string data)
	{
		// Reverses Encode, and also turns any such sequence already present in the input into its
		// character.
		return data.Replace("%091", "[").Replace("%093", "]").Replace("%044", ",")
			.Replace("%061", "=");
	}
}
