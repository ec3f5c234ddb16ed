using System;

/// <summary>
/// The bike's handling, upgradeable; its level is its upgrade factor.
/// </summary>
[Serializable]
public class Handling : Upgradeable
{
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
