/// <summary>
/// The player's spending segment.
/// </summary>
public enum ePlayerStatType
{
	uncategorized,
	lowNPSpenders,
	highNPSpenders
}
