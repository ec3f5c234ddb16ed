namespace VELMENIX.ChallangeMatchmaking.Model
{
	/// <summary>
	/// Notification count of a player.
	/// </summary>
	public class NotificationCount
	{
		/// <summary>
		/// Count defaults to zero and PlayerId to null.
		/// </summary>
		public NotificationCount()
		{
		}
		
		public string PlayerId {
			get;
			set;
		}
		
		public int Count {
			get;
			set;
		}
	}
}
