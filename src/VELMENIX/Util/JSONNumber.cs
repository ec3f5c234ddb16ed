namespace VELMENIX.Util
{
	/// <summary>
	/// A JSON number value.
	/// </summary>
	public class JSONNumber : JSONNode
	{
		public JSONNumber(string aData)
		{
		}
	}
}
