using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The story map: its levels, their states (kept by GameModeConfiguration) and the level being played.
/// </summary>
public class StoryMode : MonoBehaviour
{
	[SerializeField]
	private List<StoryModeLevel> _levels;

	private int _currentLevel;

	void Awake()
	{
		if (_levels.Count == 0)
		{
			Load();
		}
		Init();
	}

	/// <summary>
	/// Reads the levels from Resources/StoryMode/Levels, one a line in map order.
	/// </summary>
	void Load()
	{
		TextAsset data = (TextAsset)Resources.Load("StoryMode/Levels", typeof(TextAsset));
		foreach (string line in data.text.Split('\n'))
		{
			string[] f = line.Trim().Split('\t');
			if (f.Length < 9 || f[0].StartsWith("#"))
				continue;
			StoryModeLevel level = new StoryModeLevel();
			level.Level = _levels.Count + 1;
			level.GameMode = (eGameMode)Enum.Parse(typeof(eGameMode), f[0]);
			level.RoadType = (eRoadType)Enum.Parse(typeof(eRoadType), f[1]);
			level.Weather = (eWeather)Enum.Parse(typeof(eWeather), f[2]);
			level.Night = bool.Parse(f[3]);
			level.Distance = int.Parse(f[4]);
			level.Time = float.Parse(f[5], CultureInfo.InvariantCulture);
			level.RaceOpponentsCount = int.Parse(f[6]);
			level.RaceOpponentsCategory = (eBikeCategory)Enum.Parse(typeof(eBikeCategory), f[7]);
			level.Reward = int.Parse(f[8]);
			_levels.Add(level);
		}
	}

	/// <summary>
	/// Opens the first level to a new player.
	/// </summary>
	public void Init()
	{
		if (_levels.Count > 0 && Configuration.Instance.GameMode.GetStoryModeLevelState(0) == eStoryLevelState.disabled)
		{
			Configuration.Instance.GameMode.SetStoryModeLevelState(0, eStoryLevelState.available);
		}
	}

	public int GetLevelsCount()
	{
		return _levels.Count;
	}

	public StoryModeLevel GetStoryLevel()
	{
		return GetStoryLevel(_currentLevel);
	}

	public StoryModeLevel GetStoryLevel(int pLevel)
	{
		StoryModeLevel level = _levels[pLevel];
		level.State = Configuration.Instance.GameMode.GetStoryModeLevelState(pLevel);
		return level;
	}

	public void SetLevel(int pLevel)
	{
		_currentLevel = pLevel;
	}

	/// <summary>
	/// Finishes the level being played and opens the next one.
	/// </summary>
	public void SetLevelStateFinished()
	{
		Configuration.Instance.GameMode.SetStoryModeLevelState(_currentLevel, eStoryLevelState.finished);
		if (_currentLevel + 1 < _levels.Count && Configuration.Instance.GameMode.GetStoryModeLevelState(_currentLevel + 1) == eStoryLevelState.disabled)
		{
			Configuration.Instance.GameMode.SetStoryModeLevelState(_currentLevel + 1, eStoryLevelState.available);
		}
	}

	public int GetLastLevelAvailable()
	{
		int last = 0;
		for (int i = 0; i < _levels.Count; i++)
		{
			if (Configuration.Instance.GameMode.GetStoryModeLevelState(i) != eStoryLevelState.disabled)
			{
				last = i;
			}
		}
		return last;
	}

	/// <summary>
	/// The share of levels finished, in percent.
	/// </summary>
	public float GetProgress()
	{
		int finished = 0;
		for (int i = 0; i < _levels.Count; i++)
		{
			if (Configuration.Instance.GameMode.GetStoryModeLevelState(i) == eStoryLevelState.finished)
			{
				finished++;
			}
		}
		return _levels.Count == 0 ? 0f : finished * 100f / _levels.Count;
	}
}
