using UnityEngine;

/// <summary>
/// Local notifications: this build schedules none, as no device takes them.
/// </summary>
public class NotificationSchedduler
{
	static NotificationSchedduler _instance;

	public static NotificationSchedduler Instance
	{
		get
		{
			if (_instance == null)
				_instance = new NotificationSchedduler();
			return _instance;
		}
	}

	public void Init()
	{
		Debug.Log("NotificationSchedduler.Init");
	}
}
