/// <summary>
/// Analytics of the character screen's buttons.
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
	}
}
