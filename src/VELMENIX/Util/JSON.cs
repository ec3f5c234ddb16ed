/*
 * Parses text with System.Text.Json and copies every element into the game's JSONObject,
 * JSONArray, JSONString and JSONNumber nodes; JsonDocument.Parse throws a JsonException on invalid
 * text.
 */
using System.Text.Json;

namespace VELMENIX.Util
{
	/// <summary>
	/// Entry point of the JSON parser.
	/// </summary>
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument document = JsonDocument.Parse(aJSON))
			{
				// The whole tree is copied inside the using block, because the document's elements
				// are no longer valid once it is disposed.
				return Read(document.RootElement);
			}
		}

		private static JSONNode Read(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				JSONObject obj = new JSONObject();
				foreach (JsonProperty property in element.EnumerateObject()) {
					obj[property.Name] = Read(property.Value);
				}
				return obj;
			case JsonValueKind.Array:
				JSONArray array = new JSONArray();
				foreach (JsonElement item in element.EnumerateArray()) {
					array[-1] = Read(item);
				}
				return array;
			case JsonValueKind.String:
				return new JSONString(element.GetString());
			case JsonValueKind.Null:
			case JsonValueKind.Undefined:
				// A JSON null becomes a JSONLazyCreator rather than a value node.
				return new JSONLazyCreator();
			default:
				// Numbers, true and false keep their text.
				return new JSONNumber(element.GetRawText());
			}
		}
	}
}
