using System.Collections.Generic;

namespace VELMENIX.Social.Model
{
	/// <summary>
	/// A player's friends.
	/// </summary>
	public class FriendList
	{
		public List<Player> Friends { get; set; }
	}
}
