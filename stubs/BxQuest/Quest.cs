// Stand-in for a quest of the publisher's quest service (served by BxQuestManager).
using System;
using UnityEngine;

public class Quest
{
    public enum QuestState
    {
        Upcoming,
        Actived,
        Completed,
        Failed
    }

    public string Id { get; set; }

    public string Reward { get; set; }

    public QuestState State { get; set; }

    public DateTime ExpirationTime { get; set; }

    public Sprite IconSprite { get; set; }
}
