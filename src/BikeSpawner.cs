using UnityEngine;

/// <summary>
/// Puts the player's bike and the opponents' bikes on the starting grid.
/// </summary>
public class BikeSpawner : MonoBehaviour
{
	public GameObject SpawnPlayerBike(eBike bike, bool revive, int gridPosition)
	{
		return null;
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
	}
}
