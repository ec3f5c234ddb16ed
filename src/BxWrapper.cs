using UnityEngine;

/// <summary>
/// Game-side facade over the publisher's services: remote config is what BxServerStandalone fetched
/// and stored; ads are switched on and off here.
/// </summary>
public class BxWrapper
{
	static BxWrapper _instance;

	bool _adsEnabled = true;

	int _bannerPosition;

	/// <summary>
	/// Set once a rewarded video has been watched for the run.
	/// </summary>
	public bool isWatchVideo;

	public static BxWrapper Instance
	{
		get
		{
			if (_instance == null)
				_instance = new BxWrapper();
			return _instance;
		}
	}

	BxServerStandalone Server
	{
		get { return Object.FindObjectOfType<BxServerStandalone>(); }
	}

	/// <summary>
	/// Starts the remote-config fetch from the address the BxServerStandalone object holds.
	/// </summary>
	public void Init()
	{
		Server.Initialize();
	}

	public string GetCrossPromotionString()
	{
		return GetStringProperty("crosspromotion", string.Empty);
	}

	public int GetIntProperty(string key, int defaultValue)
	{
		return Server.GetIntProperty(key, defaultValue);
	}

	public string GetStringProperty(string key, string defaultValue)
	{
		return Server.GetStringProperty(key, defaultValue);
	}

	public string GetCountry()
	{
		return System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}

	public void SetAdsEnabled(bool value)
	{
		_adsEnabled = value;
	}

	public bool IsAdsEnabled()
	{
		return _adsEnabled;
	}

	public void SetBannerPosition(int position)
	{
		_bannerPosition = position;
	}

	public bool IsRewardedAdAvailableToShow()
	{
		return true;
	}

	/// <summary>
	/// Shows a rewarded video; the callback says whether it was watched to the end.
	/// </summary>
	public void ShowRewardedAd(string pPlacement, System.Action<bool> pCallback)
	{
		MyAdAndPayTool.ShowVideo(MyAdAndPayTool.AdShowType.VideoAd01, () => pCallback(true), () => pCallback(false));
	}

	public void ShowNativeAd()
	{
	}

	public void HideNativeAd()
	{
	}

	public void Share(string pImage, string pText)
	{
		Debug.Log("Share: " + pText);
	}

	/// <summary>
	/// The exit ad; the callback runs when it closes.
	/// </summary>
	public void OnApplicationExit(System.Action pCallback)
	{
		pCallback();
	}
}
