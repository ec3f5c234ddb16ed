namespace VELMENIX.Util
{
	/// <summary>
	/// Entry point of the JSON parser.
	/// </summary>
	public static class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			return null;
		}
	}
}
