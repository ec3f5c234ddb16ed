using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a recorded ghost on an opponent bike.
/// </summary>
public class GhostBikeController : MonoBehaviour
{
	private GhostBike _ghostBike;

	private int _state;

	private Vector3 _start;

	public GhostBike GetGhostBike()
	{
		return _ghostBike;
	}

	public void Init(GhostBike pGhostBike)
	{
		_ghostBike = pGhostBike;
		_state = 0;
		_start = transform.position;
	}

	/// <summary>
	/// Puts the bike where the run was at the race's time, between the two states around it; before
	/// the first state it waits there, after the last it stays there. A run with no states but a
	/// time rides from its grid slot to the finish in that time, and on at that pace.
	/// </summary>
	void LateUpdate()
	{
		List<sGhostState> states = _ghostBike.States;
		if (states.Count == 0)
		{
			if (_ghostBike.Time > 0f)
			{
				float finish = Game.Instance.Checkpoint.Position;
				transform.position = _start + Vector3.forward * ((finish - _start.z) * Game.Instance.Timer / _ghostBike.Time);
			}
			return;
		}
		float time = Game.Instance.Timer;
		while (_state < states.Count - 1 && states[_state + 1].time <= time)
		{
			_state++;
		}
		sGhostState from = states[_state];
		sGhostState to = states[Mathf.Min(_state + 1, states.Count - 1)];
		float t = to.time > from.time ? (time - from.time) / (to.time - from.time) : 0f;
		transform.position = Vector3.Lerp(from.position, to.position, t);
		transform.rotation = Quaternion.Lerp(from.rotation, to.rotation, t);
	}
}
