using System;

/// <summary>
/// The bike's nitro, upgradeable.
/// </summary>
[Serializable]
public class Nitro : Upgradeable
{
	public float NitroForce;

	public float getLevel()
	{
		return default(float);
	}

	public float getMaxLevel()
	{
		return default(float);
	}

	public float getNextLevel()
	{
		return default(float);
	}
}
