namespace VELMENIX.Util
{
	/// <summary>
	/// A JSON array: indexed child nodes.
	/// </summary>
	public class JSONArray : JSONNode
	{
	}
}
