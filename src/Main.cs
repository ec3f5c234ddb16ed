/*
 * Singleton that survives scene loads and hands out lazily found scene managers, plus a debug
 * consent flag stored in PlayerPrefs. The first instance registers itself; any later copy destroys
 * its whole object in Awake.
 */
using UnityEngine;

public class Main : MonoBehaviour
{
	private static Main s_instance;

	[SerializeField]
	private bool _debugTools;

	private GhostBikeManager _GhostBikeManager;

	private ChallengesWebService_like _ChallengesWebService;

	[SerializeField]
	public bool TestStoryMode = true;

	private StoryMode _StoryMode;

	private SavedGamesManager _savedGames;

	public static Main Instance => s_instance;

	public bool DebugTools
	{
		get
		{
			return _debugTools;
		}
		set
		{
			_debugTools = value;
		}
	}

	public GhostBikeManager GhostBikeManager
	{
		get
		{
			// The result is cached. A destroyed target compares equal to null under Unity's object
			// equality, so the next access searches again, as it does when none was found.
			if (_GhostBikeManager == null)
			{
				_GhostBikeManager = Object.FindObjectOfType<GhostBikeManager>();
			}
			return _GhostBikeManager;
		}
	}

	public ChallengesWebService_like ChallengesWebService
	{
		get
		{
			if (_ChallengesWebService == null)
			{
				_ChallengesWebService = Object.FindObjectOfType<ChallengesWebService_like>();
			}
			return _ChallengesWebService;
		}
	}

	public StoryMode StoryMode
	{
		get
		{
			if (_StoryMode == null)
			{
				_StoryMode = Object.FindObjectOfType<StoryMode>();
			}
			return _StoryMode;
		}
	}

	public SavedGamesManager SavedGames
	{
		get
		{
			if (_savedGames == null)
			{
				_savedGames = Object.FindObjectOfType<SavedGamesManager>();
			}
			return _savedGames;
		}
	}

	public bool DebugGDPR_isConsentAccepted
	{
		get
		{
			// Stored as 1 or 0; a missing key reads as false.
			return PlayerPrefs.GetInt("DebugGDPR_isConsentAccepted", 0) == 1;
		}
		set
		{
			PlayerPrefs.SetInt("DebugGDPR_isConsentAccepted", value ? 1 : 0);
		}
	}

	private void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this;
			Object.DontDestroyOnLoad(gameObject);
		}
		else
		{
			// Destroys the duplicate's whole GameObject, including any other components on it.
			Object.Destroy(gameObject);
		}
	}

	private void OnDestroy()
	{
		// Only the registered instance clears the slot, so destroying a duplicate leaves the
		// original registered.
		if (s_instance == this)
		{
			s_instance = null;
		}
	}
}
