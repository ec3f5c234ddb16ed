/*
 * Stores whether the GPS login was canceled as 1 or 0 in PlayerPrefs; a missing key reads as
 * false.
 */
using UnityEngine;

public class GPSConfiguration {
	private bool debug;

	public bool getGPSLoginCanceled() {
		return PlayerPrefs.GetInt("GPSLoginCanceled", 0) == 1;
	}
	public void setGPSLoginCanceled(bool pValue) {
		PlayerPrefs.SetInt ("GPSLoginCanceled", pValue == false ? 0 : 1);
	}
}
