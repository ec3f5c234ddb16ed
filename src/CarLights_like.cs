using UnityEngine;

/// <summary>
/// A vehicle's lights.
/// </summary>
public class CarLights_like : MonoBehaviour
{
	public void SwitchLightState(bool on)
	{
	}
}
