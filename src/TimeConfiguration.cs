using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Time played and the time of the last cloud save, kept in PlayerPrefs as text.
/// </summary>
public class TimeConfiguration
{
	const string Format = "yyyy-MM-dd HH:mm:ss";

	DateTime _sessionStart = DateTime.Now;

	public string DateTimeUnParse(DateTime pTime)
	{
		return pTime.ToString(Format, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// DateTime.MinValue when the text is not a time.
	/// </summary>
	public DateTime DateTimeParse(string pText)
	{
		DateTime result;
		if (!DateTime.TryParseExact(pText, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
			result = DateTime.MinValue;
		return result;
	}

	/// <summary>
	/// Adds the time since the last update to the total played.
	/// </summary>
	public void UpdateTotalPlayedTime()
	{
		DateTime now = DateTime.Now;
		setTotalPlayedTime(getTotalPlayedTime() + (now - _sessionStart));
		_sessionStart = now;
	}

	public TimeSpan getTotalPlayedTime()
	{
		return TimeSpan.FromSeconds(double.Parse(PlayerPrefs.GetString("TotalPlayedTime", "0"), CultureInfo.InvariantCulture));
	}

	public void setTotalPlayedTime(TimeSpan pTime)
	{
		PlayerPrefs.SetString("TotalPlayedTime", pTime.TotalSeconds.ToString(CultureInfo.InvariantCulture));
	}

	public void setGPSLastSaveTime(DateTime pTime)
	{
		PlayerPrefs.SetString("GPSLastSaveTime", DateTimeUnParse(pTime));
	}
}
