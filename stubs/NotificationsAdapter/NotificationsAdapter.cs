// Stand-in for the push-notification adapter: the game is never opened from a notification.
public class NotificationsAdapter
{
    static NotificationsAdapter _instance;

    public static NotificationsAdapter GetInstance()
    {
        return _instance ?? (_instance = new NotificationsAdapter());
    }

    /// <summary>
    /// The id of the notification that opened the game; empty when none did.
    /// </summary>
    public string GameOpenedFromNotification()
    {
        return string.Empty;
    }
}
