using System;
using UnityEngine;

/// <summary>
/// One recorded moment of a ghost bike.
/// </summary>
[Serializable]
public struct sGhostState
{
	public float time;

	public Vector3 position;

	public Quaternion rotation;
}
