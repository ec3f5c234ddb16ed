using System.Collections.Generic;

namespace VELMENIX.Util
{
	/// <summary>
	/// A JSON array: indexed child nodes.
	/// </summary>
	public class JSONArray : JSONNode
	{
		private readonly List<JSONNode> m_List = new List<JSONNode>();

		/// <summary>
		/// An index outside the array reads as a missing node; setting one appends.
		/// </summary>
		public override JSONNode this[int aIndex]
		{
			get { return (aIndex < 0 || aIndex >= m_List.Count) ? new JSONLazyCreator() : m_List[aIndex]; }
			set
			{
				if (aIndex < 0 || aIndex >= m_List.Count) {
					m_List.Add(value);
				}
				else {
					m_List[aIndex] = value;
				}
			}
		}

		public override int Count
		{
			get { return m_List.Count; }
		}

		public override string Value
		{
			get { return ToString(); }
			set { }
		}

		public override string ToString()
		{
			return "[" + string.Join(",", m_List) + "]";
		}
	}
}
