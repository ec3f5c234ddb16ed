using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the race table: each bike's place.
/// </summary>
public class BikeRaceInfoController_like : MonoBehaviour
{
	private List<BikeRaceInfo> _bikeRaceInfo = new List<BikeRaceInfo>();

	public void Init(float checkpointPosition)
	{
	}

	public List<BikeRaceInfo> GetBikeRaceInfo()
	{
		return _bikeRaceInfo;
	}
}
