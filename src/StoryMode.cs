using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The story map: its levels and the player's way through them.
/// </summary>
public class StoryMode : MonoBehaviour
{
	[SerializeField]
	private List<StoryModeLevel> _levels;

	public int GetLevelsCount()
	{
		return _levels.Count;
	}
}
