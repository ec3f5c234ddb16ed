namespace VELMENIX.Util
{
	/// <summary>
	/// A JSON number value (also true and false), kept as its text.
	/// </summary>
	public class JSONNumber : JSONNode
	{
		private string m_Data;

		public JSONNumber(string aData)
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
			return m_Data;
		}
	}
}
