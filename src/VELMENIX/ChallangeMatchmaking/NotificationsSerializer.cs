/*
 * Maps a NotificationCount to and from a JSON object with player_id and count keys; the string
 * overload parses the text and delegates to the node overload.
 */
using VELMENIX.ChallangeMatchmaking.Model;
using VELMENIX.Util;

namespace VELMENIX.ChallangeMatchmaking
{
	/// <summary>
	/// Serializes/Deserializes models to/from json nodes.
	/// </summary>
	public class NotificationsSerializer
	{
		public static JSONNode Serialize(NotificationCount notification)
		{
			// Null input or an empty player id yields an empty object.
			if(notification == null) {
				return new JSONObject();
			}
			
			if(string.IsNullOrEmpty(notification.PlayerId)) {
				return new JSONObject();
			}
			
			JSONNode root = new JSONObject();
			root["player_id"] = notification.PlayerId;
			root["count"] = notification.Count;
			
			return root;
		}
		
		public static NotificationCount Deserialize(JSONNode root)
		{
			// There is no presence check: each field takes whatever the node holds for its key.
			NotificationCount result = new NotificationCount();
			result.PlayerId = root["player_id"];
			result.Count = root["count"].AsInt;
			
			return result;
		}
		
		public static NotificationCount Deserialize(string data)
		{
			return Deserialize(JSON.Parse(data));
		}
	}
}
