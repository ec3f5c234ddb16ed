// Stand-in for the Google Play Games plugin's quest milestone (Quests API).
namespace GooglePlayGames.BasicApi.Quests
{
    public interface IQuestMilestone
    {
        byte[] CompletionRewardData { get; }

        MilestoneState State { get; }
    }
}
