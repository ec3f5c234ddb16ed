using UnityEngine;
using VELMENIX.ChallangeMatchmaking.Model;

/// <summary>
/// Recorded runs (ghosts) and the challenge being played.
/// </summary>
public class GhostBikeManager : MonoBehaviour
{
	private bool _playChallenge;

	private bool _playChallengeLocal;

	private bool _sendChallenge;

	private bool _recordGhostBike;

	private bool _saveGhostFile;

	private bool _isRandomPlayer;

	private Challenge _challenge;

	private Sprite _friendAvatar;

	private GhostBike[] _ghostBikes = new GhostBike[0];

	/// <summary>
	/// Whether the race is a challenge from another player.
	/// </summary>
	public bool PlayChallenge
	{
		get { return _playChallenge; }
	}

	/// <summary>
	/// Whether the race is a challenge against a ghost kept on this device.
	/// </summary>
	public bool PlayChallengeLocal
	{
		get { return _playChallengeLocal; }
	}

	public bool SendChallenge
	{
		get { return _sendChallenge; }
	}

	public bool RecordGhostBike
	{
		get { return _recordGhostBike; }
	}

	public bool SaveGhostFile
	{
		get { return _saveGhostFile; }
	}

	public bool IsRandomPlayer
	{
		get { return _isRandomPlayer; }
	}

	public Challenge Challenge
	{
		get { return _challenge; }
	}

	public Sprite FriendAvatar
	{
		get { return _friendAvatar; }
	}

	public void SetNoChallenge()
	{
		_playChallenge = false;
		_playChallengeLocal = false;
		_sendChallenge = false;
	}

	public void SetSendChallenge(string pFriendId, bool pRandomPlayer)
	{
		_sendChallenge = true;
		_isRandomPlayer = pRandomPlayer;
	}

	/// <summary>
	/// The ghosts chosen for the next race.
	/// </summary>
	public GhostBike[] GetGhostBikes()
	{
		return _ghostBikes;
	}

	public GhostBike[] GetGhostBikes(int pNumber, eBikeCategory pCategory)
	{
		return GetGhostBikes(pNumber, pCategory, 0f);
	}

	/// <summary>
	/// Chooses the ghosts for the next race. Until runs are recorded, they are blank runs of that
	/// category and time.
	/// </summary>
	public GhostBike[] GetGhostBikes(int pNumber, eBikeCategory pCategory, float pTime)
	{
		_ghostBikes = new GhostBike[pNumber];
		for (int i = 0; i < pNumber; i++)
		{
			_ghostBikes[i] = new GhostBike();
			_ghostBikes[i].Category = pCategory;
			_ghostBikes[i].Time = pTime;
		}
		return _ghostBikes;
	}

	public GhostBike GetGhostBikeChallengeLocal()
	{
		return null;
	}

	public GhostBike GetGhostBikeWebService(bool pPlayer1)
	{
		return null;
	}

	public void InitRecord(GameObject pBike, int pTrafficSeed)
	{
	}

	public int GetRecordTrafficSeed()
	{
		return 0;
	}

	public float GetPlayerBestTime(eBikeCategory pCategory)
	{
		return PlayerPrefs.GetFloat("BestTime_" + pCategory, 0f);
	}
}
