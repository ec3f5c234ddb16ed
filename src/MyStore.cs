using UnityEngine;

/// <summary>
/// The store: coins and what the player owns, kept in PlayerPrefs.
/// </summary>
public class MyStore
{
	static MyStore _instance;

	public static MyStore Instance
	{
		get
		{
			if (_instance == null)
				_instance = new MyStore();
			return _instance;
		}
	}

	/// <summary>
	/// Whether the player has bought any bike, with coins or money.
	/// </summary>
	public bool GetAnyBikeBought()
	{
		return PlayerPrefs.GetInt("AnyBikeBought", 0) == 1;
	}
}
