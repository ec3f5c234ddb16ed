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

	public GameObject SpawnIABike(int gridPosition)
	{
		return null;
	}

	public GameObject SpawnGhostBike(GhostBike ghost, int gridPosition)
	{
		return null;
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
