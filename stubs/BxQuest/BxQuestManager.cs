// Stand-in for the publisher's quest service client: it serves the player's quests and claims their rewards.
using System.Collections.Generic;

public class BxQuestManager
{
    static BxQuestManager _instance;

    public static BxQuestManager Instance
    {
        get { return _instance ?? (_instance = new BxQuestManager()); }
    }

    public IEnumerable<Quest> getQuesets()
    {
        return new List<Quest>();
    }

    public string ClaimMilestone(string questId)
    {
        return string.Empty;
    }
}
