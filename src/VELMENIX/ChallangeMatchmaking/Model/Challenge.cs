/*
 * Plain data holder pairing two players with the match each one played, plus an integer status, a
 * result string, free-form custom data and one flag per player recording whether that player
 * acknowledged the result; both flags start false.
 */
using System;
using VELMENIX.Social.Model;

namespace VELMENIX.ChallangeMatchmaking.Model
{
	/// <summary>
	/// Models a challenge.
	/// </summary>
	public class Challenge
	{
		public Challenge()
		{
			Player1AcknowledgedResult = false;
			Player2AcknowledgedResult = false;
		}
		
		public string ChallangeId {
			get;
			set;
		}
		public DateTime CreatedTime {
			get;
			set;
		}
		public int Status {
			get;
			set;
		}
		public string Result {
			get;
			set;
		}
		
		public Player Player1 {
			get;
			set;
		}
		public Player Player2 {
			get;
			set;
		}
		
		public Match Player1Match {
			get;
			set;
		}
		public Match Player2Match {
			get;
			set;
		}
		
		public bool Player1AcknowledgedResult {
			get;
			set;
		}
		
		public bool Player2AcknowledgedResult {
			get;
			set;
		}
		
		public string CustomData {
			get;
			set;
		}
	}
}
