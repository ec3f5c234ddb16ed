// Stand-in for the Google Play Games plugin's quest (Quests API).
using System;

namespace GooglePlayGames.BasicApi.Quests
{
    public interface IQuest
    {
        DateTime ExpirationTime { get; }

        IQuestMilestone Milestone { get; }

        string IconUrl { get; }

        QuestState State { get; }
    }
}
