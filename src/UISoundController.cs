using UnityEngine;

/// <summary>
/// Plays the GUI sounds.
/// </summary>
public class UISoundController : MonoBehaviour
{
	public static UISoundController Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	public void playButtonSound()
	{
	}

	public void playScrollSound()
	{
	}

	public void playBuySound()
	{
	}
}
