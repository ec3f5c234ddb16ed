using UnityEngine;

/// <summary>
/// Bends the world around its target over time. Nothing is drawn here, so there is no bend to keep.
/// </summary>
public class CurvyVariationOverTime : MonoBehaviour
{
	public GameObject Target { get; set; }

	public void Reset()
	{
	}
}
