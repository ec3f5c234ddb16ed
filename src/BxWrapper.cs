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
}
