namespace VELMENIX.Util
{
	/// <summary>
	/// A JSON object: named child nodes.
	/// </summary>
	public class JSONObject : JSONNode
	{
	}
}
