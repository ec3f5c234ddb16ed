using UnityEngine;

/// <summary>
/// The bike sounds of the race scene; traffic cars play its horn.
/// </summary>
public class BikeSoundController : MonoBehaviour
{
	public AudioClip IACarHornSound;
}
