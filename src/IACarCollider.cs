using UnityEngine;

/// <summary>
/// The collider child of a traffic car.
/// </summary>
public class IACarCollider : MonoBehaviour
{
	public void Init()
	{
	}

	public Vector3 GetSize()
	{
		return default(Vector3);
	}

	public void DisableColliders()
	{
	}
}
