using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the race table: each bike's place, the one furthest along first.
/// </summary>
public class BikeRaceInfoController_like : MonoBehaviour
{
	private List<BikeRaceInfo> _bikeRaceInfo = new List<BikeRaceInfo>();

	private float _checkpointPosition;

	public void Init(float checkpointPosition)
	{
		_checkpointPosition = checkpointPosition;
		_bikeRaceInfo.Clear();
	}

	public List<BikeRaceInfo> GetBikeRaceInfo()
	{
		return _bikeRaceInfo;
	}

	void Update()
	{
		Game game = Game.Instance;
		if (game == null || game.getPlayerBikeController() == null)
		{
			return;
		}

		List<CarController> bikes = new List<CarController>();
		bikes.Add(game.getPlayerBikeController());
		if (game.getOpponentBikeController() != null)
		{
			bikes.AddRange(game.getOpponentBikeController());
		}
		bikes.RemoveAll(b => b == null);
		bikes.Sort((a, b) => b.transform.position.z.CompareTo(a.transform.position.z));

		List<BikeRaceInfo> table = new List<BikeRaceInfo>();
		for (int i = 0; i < bikes.Count; i++)
		{
			BikeRaceInfo info = _bikeRaceInfo.Find(r => r.Bike == bikes[i]);
			if (info == null)
			{
				info = new BikeRaceInfo();
				info.Bike = bikes[i];
				info.IsPlayer = bikes[i] == game.getPlayerBikeController();
			}
			info.Position = i + 1;
			table.Add(info);
		}
		_bikeRaceInfo.Clear();
		_bikeRaceInfo.AddRange(table);
	}
}
