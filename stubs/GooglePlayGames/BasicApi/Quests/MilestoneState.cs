// Stand-in for the Google Play Games plugin's milestone states (Quests API).
namespace GooglePlayGames.BasicApi.Quests
{
    public enum MilestoneState
    {
        CompletedNotClaimed = 3
    }
}
