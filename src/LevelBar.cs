using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A stat bar: the current level, the next level and the part's maximum, each filled as a share of
/// the scale's maximum.
/// </summary>
public class LevelBar : MonoBehaviour
{
	[SerializeField] private Image _level;
	[SerializeField] private Image _nextLevel;
	[SerializeField] private Image _maxLevel;

	public void setLevel(float level, float maxLevel, float nextLevel, float scaleMax)
	{
		_level.fillAmount = level / scaleMax;
		_nextLevel.fillAmount = nextLevel / scaleMax;
		_maxLevel.fillAmount = maxLevel / scaleMax;
	}
}
