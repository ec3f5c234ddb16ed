using UnityEngine;

/// <summary>
/// What the store offers have already pushed: starter packs, revive videos and the shown offers.
/// </summary>
public class PushIapConfiguration
{
	/// <summary>
	/// Marks the start of the starter-pack offers at the first launch.
	/// </summary>
	public void InitStarterPacks()
	{
		if (!PlayerPrefs.HasKey("StarterPacksStart"))
			PlayerPrefs.SetString("StarterPacksStart", System.DateTime.Now.Ticks.ToString());
	}

	public void AddReviveRewardedPlayedTimes()
	{
		PlayerPrefs.SetInt("ReviveRewardedPlayedTimes", PlayerPrefs.GetInt("ReviveRewardedPlayedTimes", 0) + 1);
	}

	public void ResetReviveRewardedPlayedTimes()
	{
		PlayerPrefs.SetInt("ReviveRewardedPlayedTimes", 0);
	}

	public int RevivesPushedTimes
	{
		get { return PlayerPrefs.GetInt("RevivesPushedTimes", 0); }
		set { PlayerPrefs.SetInt("RevivesPushedTimes", value); }
	}

	public bool GetShowMultiplicadorCoins()
	{
		return PlayerPrefs.GetInt("PushIapShowed", 0) == 0;
	}

	public bool GetShowRewardedCoinsX2()
	{
		return true;
	}

	public void SetPushIapShowed()
	{
		PlayerPrefs.SetInt("PushIapShowed", 1);
	}

	public void SetStarterPackPushed()
	{
		PlayerPrefs.SetInt("StarterPackPushed", 1);
	}

	public bool GetStarterPackPushed()
	{
		return PlayerPrefs.GetInt("StarterPackPushed", 0) == 1;
	}
}
