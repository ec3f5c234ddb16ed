namespace VELMENIX.Social.Model
{
	/// <summary>
	/// A player's ids on the sign-in platforms.
	/// </summary>
	public class PlayerPlatformIdCollection
	{
		public string FacebookId { get; set; }

		public string GooglePlus { get; set; }
	}
}
