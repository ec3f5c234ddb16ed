using UnityEngine;

/// <summary>
/// The bike choice and what each bike has, kept under the PlayerPrefs keys of Configuration's save
/// blob: "C" the bike, "COLR{n}_"/"COLG{n}_"/"COLB{n}_" its colour, "C{n}_{slot}" its accessory
/// levels, and "FreeBike", "keyFreeDriver" and "Lives".
/// </summary>
public class BikeConfiguration_like
{
	eBike _lastViewedBike;

	public eBike LastViewedBike
	{
		get { return _lastViewedBike; }
		set { _lastViewedBike = value; }
	}

	public eBike GetBike()
	{
		return (eBike)PlayerPrefs.GetInt("C", 0);
	}

	public void SetBike(eBike pType)
	{
		PlayerPrefs.SetInt("C", (int)pType);
	}

	public Color GetCarColorRGB(eBike pType)
	{
		int n = (int)pType;
		return new Color(PlayerPrefs.GetFloat("COLR" + n + "_", 1f), PlayerPrefs.GetFloat("COLG" + n + "_", 1f), PlayerPrefs.GetFloat("COLB" + n + "_", 1f));
	}

	public void SetCarColorRGB(eBike pType, Color pColor)
	{
		int n = (int)pType;
		PlayerPrefs.SetFloat("COLR" + n + "_", pColor.r);
		PlayerPrefs.SetFloat("COLG" + n + "_", pColor.g);
		PlayerPrefs.SetFloat("COLB" + n + "_", pColor.b);
	}

	public int GetAccesory(eBike pType, eAccesory pAccesory)
	{
		return PlayerPrefs.GetInt("C" + (int)pType + "_" + (int)pAccesory, 0);
	}

	public void SetAccesory(eBike pType, eAccesory pAccesory, int pLevel)
	{
		PlayerPrefs.SetInt("C" + (int)pType + "_" + (int)pAccesory, pLevel);
	}

	public int GetFreeBikes()
	{
		return PlayerPrefs.GetInt("FreeBike", 0);
	}

	public void SetFreeBikes(int pValue)
	{
		PlayerPrefs.SetInt("FreeBike", pValue);
	}

	public int GetFreeDrivers()
	{
		return PlayerPrefs.GetInt("keyFreeDriver", 0);
	}

	public void SetFreeDrivers(int pValue)
	{
		PlayerPrefs.SetInt("keyFreeDriver", pValue);
	}

	public int GetLives()
	{
		return PlayerPrefs.GetInt("Lives", 0);
	}

	public void SetLives(int pValue)
	{
		PlayerPrefs.SetInt("Lives", pValue);
	}
}
