using System;
using UnityEngine;

/// <summary>
/// The daily gift's timer: the time of the next gift is kept in the prefs as ticks of local time.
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
		long ticks;
		if (long.TryParse(PlayerPrefs.GetString("DailyGiftTime", string.Empty), out ticks))
			return new DateTime(ticks);
		return DateTime.MinValue;
	}

	public void SetTime(DateTime pTime)
	{
		PlayerPrefs.SetString("DailyGiftTime", pTime.Ticks.ToString());
	}
}
