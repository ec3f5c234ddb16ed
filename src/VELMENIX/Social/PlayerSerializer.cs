using VELMENIX.Social.Model;
using VELMENIX.Util;

namespace VELMENIX.Social
{
	/// <summary>
	/// Serializes/Deserializes players to/from json nodes.
	/// </summary>
	public class PlayerSerializer
	{
		public static JSONNode Serialize(Player player)
		{
			return new JSONObject();
		}

		public static Player Deserialize(JSONNode root, Player player)
		{
			return player;
		}

		public static FriendList Deserialize(JSONNode root, FriendList friendList)
		{
			return friendList;
		}
	}
}
