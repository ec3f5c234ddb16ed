namespace VELMENIX.Social.Model
{
	/// <summary>
	/// An authenticated back-end session.
	/// </summary>
	public class UserSession
	{
		public Player Player { get; set; }

		public string Token { get; set; }

		public string Key { get; set; }

		public void Start()
		{
		}
	}
}
