using UnityEngine;

/// <summary>
/// A leaderboard row.
/// </summary>
public class LeaderboardContainer : MonoBehaviour
{
	public void setInformation(string name, long points, int rank, bool first)
	{
	}
}
