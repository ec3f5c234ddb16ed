using UnityEngine;

/// <summary>
/// A part with upgrade levels; each level multiplies the part's values by its factor.
/// </summary>
[System.Serializable]
public class Upgradeable
{
	[SerializeField]
	protected float[] upgradeFactors;

	public int level;

	float Factor(int pLevel)
	{
		// A part with no factors set is not upgradeable and keeps its values.
		if (upgradeFactors == null || upgradeFactors.Length == 0)
			return 1f;
		return upgradeFactors[Mathf.Clamp(pLevel, 0, upgradeFactors.Length - 1)];
	}

	public float upgradeFactor { get { return Factor(level); } }

	public float nextUpgradeFactor { get { return Factor(level + 1); } }

	public float maxUpgradeFactor { get { return Factor(int.MaxValue); } }
}
