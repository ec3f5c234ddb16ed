using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The run's score and the coins it earns: it counts the checkpoints, the metres run, the seconds
/// above the high speed, the seconds against the traffic and the cars overtaken, and totals them
/// when the run ends.
/// </summary>
public class ScoresManager
{
	/// <summary>
	/// Points or coins, by where they came from.
	/// </summary>
	public struct sScore
	{
		public int Distance;
		public int BadDirectionSeconds;
		public int HighSpeedSeconds;
		public int Overtakes;
		public int Checkpoints;
		public int WinRace;
		public int StoryLevelReward;
		public int Weather;
		public int Total;
	}

	static ScoresManager _instance;

	public static ScoresManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new ScoresManager();
			return _instance;
		}
	}

	/// <summary>
	/// Share of the run's points added for each checkpoint passed.
	/// </summary>
	public float BaseScoreMultiplierCheckpoint = 0.05f;
	public float BaseScoreWinRaceBasic = 500f;
	public float BaseScoreWinRaceMedium = 1000f;
	public float BaseScoreWinRaceHard = 2000f;
	public float BaseScoreWinRaceExtreme = 4000f;
	public float CoeficienteScoreCoins = 0.1f;

	/// <summary>
	/// Points per metre, per second above HighSpeedKPH, per second against the traffic, per car
	/// overtaken, and the share added for bad weather or night.
	/// </summary>
	public float ScorePerMetre = 0.1f;
	public float ScorePerHighSpeedSecond = 10f;
	public float ScorePerBadDirectionSecond = 20f;
	public float ScorePerOvertake = 10f;
	public float WeatherBonus = 0.2f;
	public float HighSpeedKPH = 100f;

	public sScore Score { get; private set; }

	public sScore Coins { get; private set; }

	public int Checkpoints { get; private set; }

	/// <summary>
	/// Metres run.
	/// </summary>
	public float Distance { get; private set; }

	public float BadDirectionSeconds { get; private set; }

	public float HighSpeedTime { get; private set; }

	public int Overtakes { get; private set; }

	/// <summary>
	/// The coins of the story level finished in this run, 0 until one is.
	/// </summary>
	int _storyLevelReward;

	/// <summary>
	/// The coins of a run are doubled once the coin multiplier is bought.
	/// </summary>
	public float MultiplicadorCoinsIAP
	{
		get { return MyStore.Instance.FindProduct(eStoreId.MultiplicadorCoins).IsBought() ? 2f : 1f; }
	}

	/// <summary>
	/// The traffic cars that were ahead of the bike at the last step.
	/// </summary>
	private HashSet<IACarController> _carsAhead = new HashSet<IACarController>();

	ScoresManager()
	{
		GameMessenger.AddListener(GameMessageType.initIngame, Reset);
		GameMessenger.AddListener(GameMessageType.checkpoint, onCheckpoint);
		GameMessenger.AddListener(GameMessageType.endIngame, Total);
		GameMessenger.AddListener(GameMessageType.finishStoryLevel, onFinishStoryLevel);
	}

	void onFinishStoryLevel()
	{
		_storyLevelReward = Main.Instance.StoryMode.GetStoryLevel().Reward;
	}

	void Reset()
	{
		Checkpoints = 0;
		Distance = 0f;
		BadDirectionSeconds = 0f;
		HighSpeedTime = 0f;
		Overtakes = 0;
		_storyLevelReward = 0;
		_carsAhead.Clear();
		Score = new sScore();
		Coins = new sScore();
	}

	void onCheckpoint()
	{
		Checkpoints++;
	}

	/// <summary>
	/// Called by the player's bike each physics step while it runs. In two-way runs the left
	/// lanes carry the oncoming traffic. A car on the road that drives the bike's way and was ahead
	/// and is now behind has been overtaken.
	/// </summary>
	public void UpdateRun(CarController bike, float dt)
	{
		if (bike.Collided || bike.Finish)
		{
			return;
		}
		Distance += bike.Speedometer.KPH / 3.6f * dt;
		if (bike.Speedometer.KPH > HighSpeedKPH)
		{
			HighSpeedTime += dt;
		}
		if (Game.Instance.getGameMode() == eGameMode.TwoWay && bike.transform.position.x < 0f && bike.Speedometer.KPH > 0f)
		{
			BadDirectionSeconds += dt;
		}

		float z = bike.transform.position.z;
		foreach (IACarController car in Object.FindObjectsOfType<IACarController>())
		{
			bool ahead = car.getIsActive() && car.transform.position.z > z;
			if (ahead)
			{
				_carsAhead.Add(car);
			}
			else if (_carsAhead.Remove(car) && car.getIsActive() && car.getForward())
			{
				Overtakes++;
			}
		}
	}

	/// <summary>
	/// Adds the points of the run that ended, and the coins they are worth.
	/// </summary>
	void Total()
	{
		sScore score = new sScore();
		score.Distance = Mathf.FloorToInt(Distance * ScorePerMetre);
		score.HighSpeedSeconds = Mathf.FloorToInt(HighSpeedTime * ScorePerHighSpeedSecond);
		score.BadDirectionSeconds = Mathf.FloorToInt(BadDirectionSeconds * ScorePerBadDirectionSecond);
		score.Overtakes = Mathf.FloorToInt(Overtakes * ScorePerOvertake);
		score.Checkpoints = Mathf.FloorToInt((score.Distance + score.HighSpeedSeconds + score.BadDirectionSeconds + score.Overtakes) * BaseScoreMultiplierCheckpoint * Checkpoints);
		if (Game.Instance != null && Game.Instance.getWinRace())
		{
			score.WinRace = Mathf.FloorToInt(WinRaceScore(Game.Instance._IARaceLevel));
		}
		int subtotal = score.Distance + score.HighSpeedSeconds + score.BadDirectionSeconds + score.Overtakes + score.Checkpoints + score.WinRace;
		if (WeatherController.Instance != null && (WeatherController.Instance.GetWeather() != eWeather.cleared || WeatherController.Instance.GetNight()))
		{
			score.Weather = Mathf.FloorToInt(subtotal * WeatherBonus);
		}
		score.StoryLevelReward = _storyLevelReward;
		score.Total = subtotal + score.Weather;
		Score = score;

		sScore coins = new sScore();
		coins.Distance = Mathf.FloorToInt(score.Distance * CoeficienteScoreCoins);
		coins.HighSpeedSeconds = Mathf.FloorToInt(score.HighSpeedSeconds * CoeficienteScoreCoins);
		coins.BadDirectionSeconds = Mathf.FloorToInt(score.BadDirectionSeconds * CoeficienteScoreCoins);
		coins.Overtakes = Mathf.FloorToInt(score.Overtakes * CoeficienteScoreCoins);
		coins.Checkpoints = Mathf.FloorToInt(score.Checkpoints * CoeficienteScoreCoins);
		coins.WinRace = Mathf.FloorToInt(score.WinRace * CoeficienteScoreCoins);
		coins.Weather = Mathf.FloorToInt(score.Weather * CoeficienteScoreCoins);
		coins.StoryLevelReward = _storyLevelReward;
		coins.Total = coins.Distance + coins.HighSpeedSeconds + coins.BadDirectionSeconds + coins.Overtakes + coins.Checkpoints + coins.WinRace + coins.Weather + coins.StoryLevelReward;
		Coins = coins;
	}

	float WinRaceScore(eIALevel level)
	{
		switch (level)
		{
			case eIALevel.medium: return BaseScoreWinRaceMedium;
			case eIALevel.hard: return BaseScoreWinRaceHard;
			case eIALevel.extreme: return BaseScoreWinRaceExtreme;
			default: return BaseScoreWinRaceBasic;
		}
	}

	public int GetFacebookLoginReward()
	{
		return 0;
	}
}
