using UnityEngine;

/// <summary>
/// A vehicle's lights that the road turns on where it is dark (tunnels, city streets) and off again.
/// </summary>
public class CarLights_like : MonoBehaviour
{
	[SerializeField] private GameObject[] _lights;

	public void SwitchLightState(bool on)
	{
		foreach (GameObject light in _lights)
		{
			light.SetActive(on);
		}
	}
}
