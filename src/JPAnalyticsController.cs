/// <summary>
/// Game analytics: each event is handed to FirebaseManager's analytics.
/// </summary>
public class JPAnalyticsController
{
	static JPAnalyticsController _instance;

	/// <summary>
	/// Set only by Init; before then every event is dropped, not queued.
	/// </summary>
	bool _initialized;

	public static JPAnalyticsController Instance
	{
		get
		{
			if (_instance == null)
				_instance = new JPAnalyticsController();
			return _instance;
		}
	}

	public void Init()
	{
		_initialized = true;
	}

	void Send(string pEvent)
	{
		// After Init, FirebaseManager.Instance.Analytics must already be set, as Setup does when
		// it builds the first scene.
		if (_initialized)
			FirebaseManager.Instance.Analytics.SendEvent(pEvent);
	}

	public void ButtonPress(string pButton)
	{
		// For example, ButtonPress("Shop") sends the event ButtonPress_Shop.
		Send("ButtonPress_" + pButton);
	}

	public void LevelStart(string pLevel)
	{
		Send("LevelStart_" + pLevel);
	}

	public void LevelComplete(string pLevel)
	{
		Send("LevelComplete_" + pLevel);
	}

	public void LevelDie(string pLevel)
	{
		Send("LevelDie_" + pLevel);
	}

	public void LevelRevive(string pHow)
	{
		Send("LevelRevive_" + pHow);
	}
}
