using UnityEngine;

/// <summary>
/// Plays a recorded ghost on an opponent bike.
/// </summary>
public class GhostBikeController : MonoBehaviour
{
	private GhostBike _ghostBike;

	public GhostBike GetGhostBike()
	{
		return _ghostBike;
	}
}
