/*
 * Holds a string value, and ToString writes it as a quoted, escaped JSON string through
 * JsonSerializer; a null value gives an empty quoted string.
 */
using System.Text.Json;

namespace VELMENIX.Util
{
	/// <summary>
	/// A JSON string value.
	/// </summary>
	public class JSONString : JSONNode
	{
		private string m_Data;

		public JSONString(string aData)
		{
			m_Data = aData;
		}

		public override string Value
		{
			get { return m_Data; }
			set { m_Data = value; }
		}

		public override string ToString()
		{
			return JsonSerializer.Serialize(m_Data ?? string.Empty);
		}
	}
}
