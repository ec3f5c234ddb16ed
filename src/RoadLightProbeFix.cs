using UnityEngine;

/// <summary>
/// A road zone's shadow offset and lights setting.
/// </summary>
public class RoadLightProbeFix : MonoBehaviour
{
	public Vector3 shadowOffset;

	public bool TurnLightsOn;
}
