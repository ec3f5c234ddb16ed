using System;

/// <summary>
/// The bike's nitro, upgradeable; its level is its upgrade factor.
/// </summary>
[Serializable]
public class Nitro : Upgradeable
{
	public float NitroForce;

	public float getLevel()
	{
		return upgradeFactor;
	}

	public float getMaxLevel()
	{
		return maxUpgradeFactor;
	}

	public float getNextLevel()
	{
		return nextUpgradeFactor;
	}
}
