using System;

/// <summary>
/// The range of gaps between traffic cars.
/// </summary>
[Serializable]
public struct sTrafficDistance
{
	public float Min;

	public float Max;
}
