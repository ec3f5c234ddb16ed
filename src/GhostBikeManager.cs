using System.Collections.Generic;
using System.Globalization;
using System.IO;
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

	/// <summary>
	/// Every race records the player's run; a finished one is kept as a ghost file.
	/// </summary>
	[SerializeField] private bool _recordGhostBike = true;

	/// <summary>
	/// Recording a ghost file alone on the traffic of _recordTrafficSeed: the AI bike is hidden.
	/// </summary>
	[SerializeField] private bool _saveGhostFile;

	[SerializeField] private int _recordTrafficSeed;

	private bool _isRandomPlayer;

	private Challenge _challenge;

	private Sprite _friendAvatar;

	private GhostBike[] _ghostBikes = new GhostBike[0];

	private List<GhostBike> _recordedGhosts;

	private GhostBike _recordGhost;

	private GameObject _recordBike;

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
	/// The ghosts chosen for the next race; a race loaded without a choice gets the quick match's
	/// for the selected bike.
	/// </summary>
	public GhostBike[] GetGhostBikes()
	{
		if (_ghostBikes.Length == 0)
		{
			GetGhostBikes(Configuration.Instance.GameMode.GetQuickmatchOpponentNumber(), PrefabsList.Instance.getBike(Configuration.Instance.Bike.GetBike()).GetComponent<CarController>().BikeCategory);
		}
		return _ghostBikes;
	}

	public GhostBike[] GetGhostBikes(int pNumber, eBikeCategory pCategory)
	{
		return GetGhostBikes(pNumber, pCategory, 0f);
	}

	/// <summary>
	/// Chooses the ghosts for the next race: up to pNumber recorded runs of that category, those
	/// whose time is nearest pTime first (the fastest when it is 0). Blank runs of that time make up
	/// the missing ones, and the replay rides them to the finish in that time. With no time asked
	/// (the quick match) and none recorded, one blank run stands in, so that the callers' first
	/// ghost exists; it keeps its grid slot and never finishes.
	/// </summary>
	public GhostBike[] GetGhostBikes(int pNumber, eBikeCategory pCategory, float pTime)
	{
		List<GhostBike> ghosts = LoadGhosts().FindAll(g => g.Category == pCategory);
		ghosts.Sort((a, b) => Mathf.Abs(a.Time - pTime).CompareTo(Mathf.Abs(b.Time - pTime)));
		if (ghosts.Count > pNumber)
		{
			ghosts.RemoveRange(pNumber, ghosts.Count - pNumber);
		}
		while (ghosts.Count < (pTime > 0f ? pNumber : 1))
		{
			GhostBike blank = new GhostBike();
			blank.Category = pCategory;
			blank.Bike = Configuration.Instance.Bike.GetBike();
			blank.Time = pTime;
			ghosts.Add(blank);
		}
		_ghostBikes = ghosts.ToArray();
		return _ghostBikes;
	}

	/// <summary>
	/// The player's fastest run on the selected bike's category.
	/// </summary>
	public GhostBike GetGhostBikeChallengeLocal()
	{
		return GetGhostBikes(1, PrefabsList.Instance.getBike(Configuration.Instance.Bike.GetBike()).GetComponent<CarController>().BikeCategory)[0];
	}

	public GhostBike GetGhostBikeWebService(bool pPlayer1)
	{
		return null;
	}

	/// <summary>
	/// Starts recording the bike's run on that traffic; LateUpdate adds a state each frame of the
	/// race.
	/// </summary>
	public void InitRecord(GameObject pBike, int pTrafficSeed)
	{
		CarController bike = pBike.GetComponent<CarController>();
		_recordBike = pBike;
		_recordGhost = new GhostBike();
		_recordGhost.Category = bike.BikeCategory;
		_recordGhost.Bike = bike.getCarType();
		_recordGhost.Driver = Configuration.Instance.getDriverType();
		_recordGhost.Color = Configuration.Instance.Bike.GetCarColorRGB(bike.getCarType());
		_recordGhost.PlayerName = Configuration.Instance.GetPlayerName();
		_recordGhost.Country = Configuration.Instance.GetCountry();
		_recordGhost.TrafficSeed = pTrafficSeed;
	}

	public int GetRecordTrafficSeed()
	{
		return _recordTrafficSeed;
	}

	public float GetPlayerBestTime(eBikeCategory pCategory)
	{
		return PlayerPrefs.GetFloat("BestTime_" + pCategory, 0f);
	}

	/// <summary>
	/// A run that crosses the finish is saved as a ghost and may set the category's best time; a
	/// crash, a surrender or leaving the race drops it.
	/// </summary>
	void LateUpdate()
	{
		if (_recordGhost == null)
		{
			return;
		}
		Game game = Game.Instance;
		if (game == null || _recordBike == null)
		{
			_recordGhost = null;
			return;
		}

		if (game.IngameActive)
		{
			sGhostState state = new sGhostState();
			state.time = game.Timer;
			state.position = _recordBike.transform.position;
			state.rotation = _recordBike.transform.rotation;
			_recordGhost.States.Add(state);
		}

		// Story races run their level's distance, so only the others' runs are kept.
		if (game.getFinishRace() && game.getFinishRaceTime() > 0 && !game.StoryMode)
		{
			SaveGhost(game.getFinishRaceTime());
			_recordGhost = null;
		}
		else if (game.getGameState() == eGameState.end)
		{
			_recordGhost = null;
		}
	}

	void SaveGhost(float pTime)
	{
		_recordGhost.Time = pTime;
		_recordGhost.Weather = WeatherController.Instance.GetWeather();
		_recordGhost.Night = WeatherController.Instance.GetNight();

		List<GhostBike> ghosts = LoadGhosts();
		ghosts.Add(_recordGhost);
		Configuration.Instance.SaveTxtFile("Ghost" + ghosts.Count + ".txt", GhostToText(_recordGhost));

		float best = GetPlayerBestTime(_recordGhost.Category);
		if (best == 0 || pTime < best)
		{
			PlayerPrefs.SetFloat("BestTime_" + _recordGhost.Category, pTime);
		}
	}

	/// <summary>
	/// The ghost files in the folder Configuration.SaveTxtFile writes to, read once.
	/// </summary>
	List<GhostBike> LoadGhosts()
	{
		if (_recordedGhosts == null)
		{
			_recordedGhosts = new List<GhostBike>();
			foreach (string file in Directory.GetFiles(Application.persistentDataPath, "Ghost*.txt"))
			{
				_recordedGhosts.Add(GhostFromText(File.ReadAllLines(file)));
			}
		}
		return _recordedGhosts;
	}

	/// <summary>
	/// key=value lines, then "states" and one line per state: time, position and rotation.
	/// </summary>
	static string GhostToText(GhostBike pGhost)
	{
		CultureInfo c = CultureInfo.InvariantCulture;
		System.Text.StringBuilder text = new System.Text.StringBuilder();
		text.AppendLine("category=" + pGhost.Category);
		text.AppendLine("bike=" + pGhost.Bike);
		text.AppendLine("driver=" + pGhost.Driver);
		text.AppendLine("color=" + string.Format(c, "{0} {1} {2} {3}", pGhost.Color.r, pGhost.Color.g, pGhost.Color.b, pGhost.Color.a));
		text.AppendLine("time=" + pGhost.Time.ToString("R", c));
		text.AppendLine("name=" + pGhost.PlayerName);
		text.AppendLine("country=" + pGhost.Country);
		text.AppendLine("seed=" + pGhost.TrafficSeed);
		text.AppendLine("weather=" + pGhost.Weather);
		text.AppendLine("night=" + pGhost.Night);
		text.AppendLine("states");
		foreach (sGhostState s in pGhost.States)
		{
			text.AppendLine(string.Format(c, "{0} {1} {2} {3} {4} {5} {6} {7}", s.time, s.position.x, s.position.y, s.position.z, s.rotation.x, s.rotation.y, s.rotation.z, s.rotation.w));
		}
		return text.ToString();
	}

	static GhostBike GhostFromText(string[] pLines)
	{
		CultureInfo c = CultureInfo.InvariantCulture;
		Dictionary<string, string> values = new Dictionary<string, string>();
		int line = 0;
		for (; line < pLines.Length && pLines[line] != "states"; line++)
		{
			string[] pair = pLines[line].Split(new char[] { '=' }, 2);
			values[pair[0]] = pair[1];
		}

		GhostBike ghost = new GhostBike();
		ghost.Category = (eBikeCategory)System.Enum.Parse(typeof(eBikeCategory), values["category"]);
		ghost.Bike = (eBike)System.Enum.Parse(typeof(eBike), values["bike"]);
		ghost.Driver = (eDriver)System.Enum.Parse(typeof(eDriver), values["driver"]);
		float[] color = System.Array.ConvertAll(values["color"].Split(' '), v => float.Parse(v, c));
		ghost.Color = new Color(color[0], color[1], color[2], color[3]);
		ghost.Time = float.Parse(values["time"], c);
		ghost.PlayerName = values["name"];
		ghost.Country = values["country"];
		ghost.TrafficSeed = int.Parse(values["seed"], c);
		ghost.Weather = (eWeather)System.Enum.Parse(typeof(eWeather), values["weather"]);
		ghost.Night = bool.Parse(values["night"]);
		for (line++; line < pLines.Length; line++)
		{
			float[] v = System.Array.ConvertAll(pLines[line].Split(' '), f => float.Parse(f, c));
			sGhostState state = new sGhostState();
			state.time = v[0];
			state.position = new Vector3(v[1], v[2], v[3]);
			state.rotation = new Quaternion(v[4], v[5], v[6], v[7]);
			ghost.States.Add(state);
		}
		return ghost;
	}
}
