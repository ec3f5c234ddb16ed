/// <summary>
/// The run's score and the coins it earns.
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

	public float BaseScoreMultiplierCheckpoint;
	public float BaseScoreWinRaceBasic;
	public float BaseScoreWinRaceMedium;
	public float BaseScoreWinRaceHard;
	public float BaseScoreWinRaceExtreme;
	public float CoeficienteScoreCoins;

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

	public float MultiplicadorCoinsIAP { get; private set; }

	public int GetFacebookLoginReward()
	{
		return 0;
	}
}
