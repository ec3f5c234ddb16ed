using UnityEngine;

/// <summary>
/// Bends the world around its target over time.
/// </summary>
public class CurvyVariationOverTime : MonoBehaviour
{
	public GameObject Target { get; set; }

	public void Reset()
	{
	}
}
