/*
 * Converts a Match to a JSON object and fills a Match back from one, using the keys match_id,
 * created, filter, raw_data and creator_player, with the creator handed to PlayerSerializer in
 * both directions. Both methods share one minute-precision date pattern, so a time of 14:05:59 is
 * written as 14:05 and its seconds are lost on the round trip.
 */
using System;
using System.Globalization;
using VELMENIX.ChallangeMatchmaking.Model;
using VELMENIX.Social;
using VELMENIX.Social.Model;
using VELMENIX.Util;

namespace VELMENIX.ChallangeMatchmaking
{
	/// <summary>
	/// Serializes/Deserializes models to/from json nodes.
	/// </summary>
	public class MatchSerializer
	{
		/// <summary>
		/// Serialize a match.
		/// </summary>
		public static JSONNode Serialize(Match match)
		{
			// A null match, or one without an id, yields an empty object rather than null.
			if(match == null) {
				return new JSONObject();
			}
			
			if(string.IsNullOrEmpty(match.MatchId)) {
				return new JSONObject();
			}
			
			JSONNode root = new JSONObject();
			root["match_id"] = new JSONString(match.MatchId);
			root["created"] = new JSONString(match.CreationDate.ToString("MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture));
			root["filter"] = new JSONNumber(match.FilterBitmask.ToString());
			
			if(!string.IsNullOrEmpty(match.RawData)) {
				root["raw_data"] = new JSONString(match.RawData);
			}
			
			if(match.Creator != null) {
				root["creator_player"] = new JSONString((string)PlayerSerializer.Serialize(match.Creator));
			}
			
			return root;
		}
		
		/// <summary>
		/// Deserialize a match.
		/// </summary>
		public static Match Deserialize(JSONNode root, Match match)
		{
			// Only keys that are present and non-empty overwrite the passed match, so absent keys
			// leave its current values; the same instance is returned.
			if(!string.IsNullOrEmpty(root["match_id"])) {
				match.MatchId = root["match_id"];
			}
			
			if(!string.IsNullOrEmpty(root["created"])) {
				// ParseExact throws if the text does not follow the pattern exactly.
				match.CreationDate = DateTime.ParseExact(root["created"], "MM/dd/yyyy HH:mm", CultureInfo.InvariantCulture);
			}
			
			if(!string.IsNullOrEmpty(root["filter"])) {
				match.FilterBitmask = (long)root["filter"].AsDouble;
			}
			
			if(!string.IsNullOrEmpty(root["raw_data"])) {
				match.RawData = root["raw_data"];
			}
			
			JSONNode creatorNode = root["creator_player"];
			if(creatorNode != null) {
				match.Creator = PlayerSerializer.Deserialize(creatorNode, new Player());
			}
			
			return match;
		}
	}
}
