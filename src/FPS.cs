using UnityEngine;

/// <summary>
/// Measures the frame rate.
/// </summary>
public class FPS : MonoBehaviour
{
	public static FPS Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public float LastFps { get; private set; }
}
