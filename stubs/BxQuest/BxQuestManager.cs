// Stand-in for the publisher's quest service client: it holds the quests it is given and claims
// their rewards; a claimed quest is handed out once and leaves the list.
using System.Collections.Generic;

public class BxQuestManager
{
    static BxQuestManager _instance;

    readonly List<Quest> _quests = new List<Quest>();

    public static BxQuestManager Instance
    {
        get { return _instance ?? (_instance = new BxQuestManager()); }
    }

    /// <summary>
    /// Hands the service a quest, as the server would serve it.
    /// </summary>
    public void AddQuest(Quest quest)
    {
        _quests.Add(quest);
    }

    public IEnumerable<Quest> getQuesets()
    {
        return _quests.ToArray();
    }

    /// <summary>
    /// The claimed quest's reward ("type:count"); empty when no quest has that id.
    /// </summary>
    public string ClaimMilestone(string questId)
    {
        Quest quest = _quests.Find(q => q.Id == questId);
        if (quest == null)
            return string.Empty;
        _quests.Remove(quest);
        return quest.Reward;
    }
}
