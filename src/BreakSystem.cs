using System;

/// <summary>
/// The bike's brakes, upgradeable.
/// </summary>
[Serializable]
public class BreakSystem : Upgradeable
{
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
