namespace VELMENIX.Social.Model
{
	/// <summary>
	/// A back-end player.
	/// </summary>
	public class Player
	{
		public string PlayerId { get; set; }

		public PlayerPlatformIdCollection PlayerIdCollection { get; set; }
	}
}
