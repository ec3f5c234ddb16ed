/*
 * Converts a Player to and from a JSON node with the keys player_id, fb_id and gplus_id, and turns
 * an array of such nodes into a FriendList.
 */
using System.Collections.Generic;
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
			JSONNode root = new JSONObject();
			root["player_id"] = player.PlayerId;
			// A platform id that is missing or empty is left out rather than written as an empty
			// value.
			if (player.PlayerIdCollection != null) {
				if (!string.IsNullOrEmpty(player.PlayerIdCollection.FacebookId)) {
					root["fb_id"] = player.PlayerIdCollection.FacebookId;
				}
				if (!string.IsNullOrEmpty(player.PlayerIdCollection.GooglePlus)) {
					root["gplus_id"] = player.PlayerIdCollection.GooglePlus;
				}
			}
			return root;
		}

		/// <summary>
		/// Takes a player object, or a string holding one's JSON text (as a match keeps its creator).
		/// </summary>
		public static Player Deserialize(JSONNode root, Player player)
		{
			// A string node holds the player's JSON text, so it is parsed again before the fields
			// are read.
			if (root is JSONString) {
				root = JSON.Parse(root.Value);
			}
			player.PlayerId = root["player_id"];
			// The id collection is always replaced, never merged with what the player held.
			player.PlayerIdCollection = new PlayerPlatformIdCollection();
			player.PlayerIdCollection.FacebookId = root["fb_id"];
			player.PlayerIdCollection.GooglePlus = root["gplus_id"];
			return player;
		}

		public static FriendList Deserialize(JSONNode root, FriendList friendList)
		{
			friendList.Friends = new List<Player>();
			for (int i = 0; i < root.Count; i++) {
				// Each element gets a fresh Player; the FriendList passed in is filled and
				// returned.
				friendList.Friends.Add(Deserialize(root[i], new Player()));
			}
			return friendList;
		}
	}
}
