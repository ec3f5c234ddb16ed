using UnityEngine;

/// <summary>
/// A stat bar: current, next and maximum level.
/// </summary>
public class LevelBar : MonoBehaviour
{
	public void setLevel(float level, float maxLevel, float nextLevel, float scaleMax)
	{
	}
}
