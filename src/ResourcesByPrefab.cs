using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads sprites kept on prefabs in Resources.
/// </summary>
public static class ResourcesByPrefab
{
	/// <summary>
	/// The sprite of the prefab's image at that path; null when there is no such prefab.
	/// </summary>
	public static Sprite LoadSpriteByPrefab(string path)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		return prefab != null ? prefab.GetComponent<Image>().sprite : null;
	}
}
