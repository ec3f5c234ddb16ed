using UnityEngine;

/// <summary>
/// A traffic car's shadow.
/// </summary>
public class CarShadowController : MonoBehaviour
{
	public void SetActive(bool active)
	{
	}
}
