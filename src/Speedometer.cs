using System;

/// <summary>
/// The bike's speed reading.
/// </summary>
[Serializable]
public class Speedometer
{
	public float KPH;
}
