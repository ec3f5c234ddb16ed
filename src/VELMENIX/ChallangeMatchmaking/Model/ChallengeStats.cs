/*
 * Keeps head-to-head counts for a fixed pair of players, storing a defeat as the opponent's
 * victory, so each defeat property reads and writes the other player's victory counter.
 */
using System;
using VELMENIX.Social.Model;

namespace VELMENIX.ChallangeMatchmaking.Model
{
	/// <summary>
	/// Head-to-head statistics between two players.
	/// </summary>
	public class ChallengeStats
	{
		public ChallengeStats()
		{
		}
		
		public Player Player1 {
			get;
			set;
		}
		
		public Player Player2 {
			get;
			set;
		}
		
		public uint TotalMatches
		{
			get {
				// Defeats are not added, because they are the same counters as the victories.
				return Player1VictoryCount + Player2VictoryCount + DrawCount;
			}
		}
		public uint DrawCount {
			get;
			set;
		}
		public uint Player1VictoryCount {
			get;
			set;
		}
		public uint Player2VictoryCount {
			get;
			set;
		}
		public uint Player1DefeatCount {
			get {
				return Player2VictoryCount;
			}
			set {
				Player2VictoryCount = value;
			}
		}
		public uint Player2DefeatCount {
			get {
				return Player1VictoryCount;
			}
			set {
				Player1VictoryCount = value;
			}
		}
		
		public void LogVictory(string playerId)
		{
			// Player1, Player2 and playerId must be non-null; an id that matches neither player
			// changes nothing.
			if(playerId.Equals(Player1.PlayerId))
			{	
				Player1VictoryCount++;
			}
			else if(playerId.Equals(Player2.PlayerId))
			{
				Player2VictoryCount++;
			}
		}
		
		public void LogDraw()
		{
			DrawCount++;
		}
		
		public void LogDefeat(string playerId)
		{
			if(playerId.Equals(Player1.PlayerId))
			{
				Player1DefeatCount++;
			}
			else if(playerId.Equals(Player2.PlayerId))
			{
				Player2DefeatCount++;
			}
		}
	}
}
