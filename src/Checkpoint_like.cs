using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The next checkpoint (or the finish line) ahead of the bikes.
/// </summary>
public class Checkpoint_like : MonoBehaviour
{
	public CarController PlayerBike { get; set; }

	public float Distance { get; private set; }

	public float Position { get; private set; }

	public void Init(int distance, CarController player, List<CarController> opponents)
	{
	}
}
