using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts the player's bike and the opponents' bikes on the starting grid.
/// </summary>
public class BikeSpawner : MonoBehaviour
{
	/// <summary>
	/// Grid slots alternate between the two right-hand lanes, each a row further back.
	/// </summary>
	[SerializeField] private float[] _gridLanes = new float[] { 1.25f, 3.75f };
	[SerializeField] private float _gridRowDistance = 6f;
	/// <summary>
	/// The label shown over each opponent.
	/// </summary>
	[SerializeField] private GameObject _enemyInfo;

	private GameObject _playerBike;
	private List<GameObject> _iaBikes = new List<GameObject>();

	/// <summary>
	/// A revived bike replaces the old one where it stopped, in the middle of its lane.
	/// </summary>
	public GameObject SpawnPlayerBike(eBike bike, bool revive, int gridPosition)
	{
		Vector3 position = GridPosition(gridPosition);
		if (revive && _playerBike != null)
		{
			position = new Vector3(_playerBike.transform.position.x, 0f, _playerBike.transform.position.z);
		}
		if (_playerBike != null)
		{
			Destroy(_playerBike);
		}

		_playerBike = (GameObject)Instantiate(PrefabsList.Instance.getBike(bike), position, Quaternion.identity);
		_playerBike.name = "PlayerBike";
		return _playerBike;
	}

	/// <summary>
	/// The AI bike rides the player's bike, driven by its own input.
	/// </summary>
	public GameObject SpawnIABike(int gridPosition)
	{
		GameObject bike = SpawnOpponent(Game.Instance.getPlayerBikeController().getCarType(), gridPosition, "IABike");
		bike.GetComponent<CarController>().IA = true;
		AddEnemyInfo(bike);
		return bike;
	}

	/// <summary>
	/// A ghost rides the recorded run's bike and colour; it is replayed, not driven, and nothing
	/// runs into it.
	/// </summary>
	public GameObject SpawnGhostBike(GhostBike ghost, int gridPosition)
	{
		GameObject bike = SpawnOpponent(ghost.Bike, gridPosition, "GhostBike" + gridPosition);
		CarController controller = bike.GetComponent<CarController>();
		controller.enabled = false;
		controller.Collider.enabled = false;
		bike.GetComponent<CarAccesories>().SetCarColor(ghost.Color);
		bike.AddComponent<GhostBikeController>().Init(ghost);
		AddEnemyInfo(bike);
		return bike;
	}

	GameObject SpawnOpponent(eBike bike, int gridPosition, string name)
	{
		GameObject opponent = (GameObject)Instantiate(PrefabsList.Instance.getBike(bike), GridPosition(gridPosition), Quaternion.identity);
		opponent.name = name;
		_iaBikes.Add(opponent);
		return opponent;
	}

	/// <summary>
	/// Labels go with their bikes in DestroyIABikes.
	/// </summary>
	void AddEnemyInfo(GameObject opponent)
	{
		GameObject label = (GameObject)Instantiate(_enemyInfo);
		label.GetComponent<EnemyInfo>().Init(opponent);
		_iaBikes.Add(label);
	}

	public void DestroyIABikes()
	{
		foreach (GameObject bike in _iaBikes)
		{
			if (bike != null)
			{
				Destroy(bike);
			}
		}
		_iaBikes.Clear();
	}

	Vector3 GridPosition(int gridPosition)
	{
		return new Vector3(_gridLanes[gridPosition % _gridLanes.Length], 0f, -gridPosition * _gridRowDistance);
	}
}
