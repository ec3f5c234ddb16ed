/*
 * Gives scenes one static handle for GUI sounds: Awake stores the latest instance in Instance, and
 * each play method sends its clip to the AudioSource as a one-shot only while Configuration
 * reports sound on.
 */
using UnityEngine;

/// <summary>
/// Plays the GUI sounds, unless the player turned sound off.
/// </summary>
public class UISoundController : MonoBehaviour
{
	public static UISoundController Instance { get; private set; }

	[SerializeField]
	private AudioSource _audioSource;

	[SerializeField]
	private AudioClip _buttonSound;

	[SerializeField]
	private AudioClip _scrollSound;

	[SerializeField]
	private AudioClip _buySound;

	void Awake()
	{
		Instance = this;
	}

	public void playButtonSound()
	{
		play(_buttonSound);
	}

	public void playScrollSound()
	{
		play(_scrollSound);
	}

	public void playBuySound()
	{
		play(_buySound);
	}

	private void play(AudioClip clip)
	{
		if (Configuration.Instance.getSound())
		{
			_audioSource.PlayOneShot(clip);
		}
	}
}
