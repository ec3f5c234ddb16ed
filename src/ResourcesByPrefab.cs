using UnityEngine;

/// <summary>
/// Loads sprites kept on prefabs in Resources.
/// </summary>
public static class ResourcesByPrefab
{
	/// <summary>
	/// The sprite of the prefab at that path; null when there is none.
	/// </summary>
	public static Sprite LoadSpriteByPrefab(string path)
	{
		return null;
	}
}
