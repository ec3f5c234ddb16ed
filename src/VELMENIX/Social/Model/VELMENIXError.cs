namespace VELMENIX.Social.Model
{
	/// <summary>
	/// An error reported by the back end or the transport.
	/// </summary>
	public class VELMENIXError
	{
		public int Code { get; set; }

		public string Message { get; set; }

		public override string ToString()
		{
			return "VELMENIXError " + Code + " " + Message;
		}
	}
}
