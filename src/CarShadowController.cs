using UnityEngine;

/// <summary>
/// A traffic car's shadow: shown while the car drives, hidden once it crashed.
/// </summary>
public class CarShadowController : MonoBehaviour
{
	[SerializeField] private GameObject _shadow;

	public void SetActive(bool active)
	{
		_shadow.SetActive(active);
	}
}
