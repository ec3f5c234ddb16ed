using UnityEngine;

/// <summary>
/// Recorded runs (ghosts) and the challenge being played.
/// </summary>
public class GhostBikeManager : MonoBehaviour
{
	private bool _playChallengeLocal;

	/// <summary>
	/// Whether the race is a challenge against a ghost kept on this device.
	/// </summary>
	public bool PlayChallengeLocal
	{
		get { return _playChallengeLocal; }
	}
}
