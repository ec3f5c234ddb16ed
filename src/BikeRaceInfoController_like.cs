using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the race table: each bike's place, the ones past the finish in the order they crossed it,
/// then the one nearest the finish.
/// </summary>
public class BikeRaceInfoController_like : MonoBehaviour
{
	private List<BikeRaceInfo> _bikeRaceInfo = new List<BikeRaceInfo>();

	private float _checkpointPosition;

	private List<CarController> _finishOrder = new List<CarController>();

	public void Init(float checkpointPosition)
	{
		_checkpointPosition = checkpointPosition;
		_bikeRaceInfo.Clear();
		_finishOrder.Clear();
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
		bikes.Sort((a, b) => DistanceToFinish(a).CompareTo(DistanceToFinish(b)));
		_finishOrder.AddRange(bikes.FindAll(b => DistanceToFinish(b) <= 0f && !_finishOrder.Contains(b)));
		bikes.Sort((a, b) => DistanceToFinish(a).CompareTo(DistanceToFinish(b)));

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

	/// <summary>
	/// Below 0 once past the finish: the first to cross it lowest.
	/// </summary>
	float DistanceToFinish(CarController bike)
	{
		int finished = _finishOrder.IndexOf(bike);
		return finished >= 0 ? finished - _finishOrder.Count : _checkpointPosition - bike.transform.position.z;
	}
}
