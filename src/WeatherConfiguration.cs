using UnityEngine;

/// <summary>
/// Weather and night for the next race. Story levels, ghost races and random mode each keep their
/// own value beside the player's free choice, so a level or a ghost never changes that choice.
/// </summary>
public class WeatherConfiguration
{
	string Key(string pName, bool pStory, bool pGhost, bool pRandom)
	{
		if (pStory)
			return pName + "_story";
		if (pGhost)
			return pName + "_ghost";
		if (pRandom)
			return pName + "_random";
		return pName;
	}

	public void setWeather(eWeather pWeather)
	{
		setWeather(pWeather, false, false, false);
	}

	public void setWeather(eWeather pWeather, bool pStory, bool pGhost, bool pRandom)
	{
		PlayerPrefs.SetInt(Key("Weather", pStory, pGhost, pRandom), (int)pWeather);
	}

	public eWeather getWeather()
	{
		return getWeather(false, false, false);
	}

	public eWeather getWeather(bool pStory, bool pGhost, bool pRandom)
	{
		return (eWeather)PlayerPrefs.GetInt(Key("Weather", pStory, pGhost, pRandom), (int)eWeather.cleared);
	}

	public void setNightMode(bool pNight)
	{
		setNightMode(pNight, false, false, false);
	}

	public void setNightMode(bool pNight, bool pStory, bool pGhost, bool pRandom)
	{
		PlayerPrefs.SetInt(Key("NightMode", pStory, pGhost, pRandom), pNight ? 1 : 0);
	}

	public bool getNightMode()
	{
		return getNightMode(false, false, false);
	}

	public bool getNightMode(bool pStory, bool pGhost, bool pRandom)
	{
		return PlayerPrefs.GetInt(Key("NightMode", pStory, pGhost, pRandom), 0) == 1;
	}

	public bool GetWeatherRandomMode()
	{
		return PlayerPrefs.GetInt("WeatherRandomMode", 0) == 1;
	}
}
