using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The next checkpoint (or the finish line) ahead of the bikes.
/// </summary>
public class Checkpoint_like : MonoBehaviour
{
	private List<CarController> _opponents = new List<CarController>();
	private List<CarController> _opponentsFinished = new List<CarController>();
	private bool _finished;

	public CarController PlayerBike { get; set; }

	public float Distance { get; private set; }

	public float Position { get; private set; }

	/// <summary>
	/// The first checkpoint lies the distance ahead of the start.
	/// </summary>
	public void Init(int distance, CarController player, List<CarController> opponents)
	{
		PlayerBike = player;
		_opponents.Clear();
		_opponentsFinished.Clear();
		_finished = false;
		if (opponents != null)
		{
			_opponents.AddRange(opponents);
		}
		Distance = distance;
		Position = distance;
		transform.position = new Vector3(0f, 0f, Position);
	}

	/// <summary>
	/// When the player passes it, it broadcasts the checkpoint and, in the endless modes, moves on
	/// by the distance times Game's multiplier.
	/// </summary>
	void Update()
	{
		if (PlayerBike == null)
		{
			return;
		}

		foreach (CarController opponent in _opponents)
		{
			if (opponent != null && !_opponentsFinished.Contains(opponent) && opponent.transform.position.z >= Position)
			{
				_opponentsFinished.Add(opponent);
				Game.Instance.onOpponentFinishRace();
			}
		}

		if (!_finished && PlayerBike.transform.position.z >= Position)
		{
			float passed = Position;
			if (Game.Instance.getGameMode() != eGameMode.Race)
			{
				Distance *= Game.Instance.CheckpointDistanceIncrementMultiplicator;
				Position += Distance;
				transform.position = new Vector3(0f, 0f, Position);
			}
			else
			{
				_finished = true;
			}
			Debug.Log("checkpoint " + passed.ToString("0"));
			if (SoundManager.Instance.EnviromentSoundController != null)
			{
				SoundManager.Instance.EnviromentSoundController.playCheckpointSound();
			}
			GameMessenger.Broadcast(GameMessageType.checkpoint);
		}
	}
}
