/// <summary>
/// Analytics of the character screen's buttons: each event is handed to FirebaseManager's analytics.
/// </summary>
public class NortaVoController
{
	static NortaVoController _instance;

	public static NortaVoController Instance
	{
		get
		{
			if (_instance == null)
				_instance = new NortaVoController();
			return _instance;
		}
	}

	public void ButtonPress(string button)
	{
		FirebaseManager.Instance.Analytics.SendEvent("ButtonPress_" + button);
	}
}
