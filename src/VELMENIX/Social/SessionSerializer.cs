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
			return session;
		}
	}
}
