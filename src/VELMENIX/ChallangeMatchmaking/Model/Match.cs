/*
 * Data holder for a match: its id, opaque raw data, a filter bitmask, creation time and creator,
 * read and written by MatchSerializer.
 */
using System;
using VELMENIX.Social.Model;

namespace VELMENIX.ChallangeMatchmaking.Model
{
	/// <summary>
	/// Models a match.
	/// </summary>
	public class Match
	{
		public Match()
		{
		}
		
		public string MatchId {
			get;
			set;
		}
		public string RawData {
			get;
			set;
		}
		public long FilterBitmask {
			get;
			set;
		}
		public DateTime CreationDate {
			get;
			set;
		}
		public Player Creator {
			get;
			set;
		}
	}
}
