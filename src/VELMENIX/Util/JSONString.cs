namespace VELMENIX.Util
{
	/// <summary>
	/// A JSON string value.
	/// </summary>
	public class JSONString : JSONNode
	{
		public JSONString(string aData)
		{
		}
	}
}
