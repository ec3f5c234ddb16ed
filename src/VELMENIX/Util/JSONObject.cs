using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace VELMENIX.Util
{
	/// <summary>
	/// A JSON object: named child nodes.
	/// </summary>
	public class JSONObject : JSONNode
	{
		private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				return m_Dict.TryGetValue(aKey, out node) ? node : new JSONLazyCreator();
			}
			set { m_Dict[aKey] = value; }
		}

		public override int Count
		{
			get { return m_Dict.Count; }
		}

		/// <summary>
		/// The value of an object is its JSON text.
		/// </summary>
		public override string Value
		{
			get { return ToString(); }
			set { }
		}

		public override string ToString()
		{
			return "{" + string.Join(",", m_Dict.Select(p => JsonSerializer.Serialize(p.Key) + ":" + p.Value.ToString())) + "}";
		}
	}
}
