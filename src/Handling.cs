using System;

/// <summary>
/// The bike's handling, upgradeable.
/// </summary>
[Serializable]
public class Handling : Upgradeable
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
