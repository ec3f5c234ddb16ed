using UnityEngine;

/// <summary>
/// When to ask the player to rate the game: "IsRatePushed" (saved in Configuration's blob) once asked.
/// </summary>
public class PushRateConfiguration
{
	bool _ratedInSession;

	public void addGamePlayed()
	{
		PlayerPrefs.SetInt("RateGamesPlayed", PlayerPrefs.GetInt("RateGamesPlayed", 0) + 1);
	}

	public bool getCanShowRate()
	{
		return !_ratedInSession && PlayerPrefs.GetInt("IsRatePushed", 0) == 0 && PlayerPrefs.GetInt("RateGamesPlayed", 0) >= 3;
	}

	public void setRatedInSession(bool pValue)
	{
		_ratedInSession = pValue;
		if (pValue)
			PlayerPrefs.SetInt("IsRatePushed", 1);
	}
}
