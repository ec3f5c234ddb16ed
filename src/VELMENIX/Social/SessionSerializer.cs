/*
 * Fills a given UserSession from a session node: key, token, server time and the embedded player,
 * read through PlayerSerializer.
 */
using VELMENIX.Social.Model;
using VELMENIX.Util;

namespace VELMENIX.Social
{
	/// <summary>
	/// Deserializes sessions from json nodes.
	/// </summary>
	public class SessionSerializer
	{
		public static UserSession Deserialize(JSONNode root, UserSession session)
		{
			session.Key = root["key"];
			session.Token = root["token"];
			// The time is read as a double and truncated toward zero, so 12.9 becomes 12.
			session.ServerTime = (long)root["time"].AsDouble;
			session.Player = PlayerSerializer.Deserialize(root["player"], new Player());
			return session;
		}
	}
}
