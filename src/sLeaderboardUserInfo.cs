/// <summary>
/// One line of a leaderboard.
/// </summary>
public struct sLeaderboardUserInfo
{
	public string name;

	public long points;

	public int rank;
}
