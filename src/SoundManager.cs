using UnityEngine;

/// <summary>
/// The persistent music player (the "MusicSource" prefab that PrefabsList keeps under Main), and the
/// way to the sound controllers of the scene.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;

	[SerializeField]
	private AudioSource _music;

	[SerializeField]
	private AudioClip _menuMusic;

	[SerializeField]
	private AudioClip _inGameMusic;

	private EnviromentSoundController _enviromentSoundController;

	private BikeSoundController _bikeSoundController;

	public static SoundManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<SoundManager>();
			}
			return _instance;
		}
	}

	public EnviromentSoundController EnviromentSoundController
	{
		get
		{
			if (_enviromentSoundController == null)
			{
				_enviromentSoundController = FindObjectOfType<EnviromentSoundController>();
			}
			return _enviromentSoundController;
		}
	}

	public BikeSoundController BikeSoundController
	{
		get
		{
			if (_bikeSoundController == null)
			{
				_bikeSoundController = FindObjectOfType<BikeSoundController>();
			}
			return _bikeSoundController;
		}
	}

	public UISoundController UiSoundController
	{
		get { return UISoundController.Instance; }
	}

	/// <summary>
	/// Starts the menu music, unless the player turned music off.
	/// </summary>
	public void Init()
	{
		setInGameMusic(false);
	}

	public void setInGameMusic(bool pInGame)
	{
		_music.clip = pInGame ? _inGameMusic : _menuMusic;
		_music.loop = true;
		if (Configuration.Instance.getMusic())
		{
			_music.Play();
		}
		else
		{
			_music.Stop();
		}
	}

	public void stopAllSound()
	{
		foreach (AudioSource source in FindObjectsOfType<AudioSource>())
		{
			source.Pause();
		}
	}

	public void playAllSound()
	{
		foreach (AudioSource source in FindObjectsOfType<AudioSource>())
		{
			if (source != _music || Configuration.Instance.getMusic())
			{
				source.UnPause();
			}
		}
	}
}
