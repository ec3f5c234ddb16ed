using System;

/// <summary>
/// The daily gift's timer.
/// </summary>
public class DailyGiftManager
{
	static DailyGiftManager _instance;

	public static DailyGiftManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new DailyGiftManager();
			return _instance;
		}
	}

	/// <summary>
	/// The time stored for the next gift; DateTime.MinValue when none is stored.
	/// </summary>
	public DateTime GetTime()
	{
		return DateTime.MinValue;
	}
}
