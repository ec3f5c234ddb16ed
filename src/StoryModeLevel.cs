using System;

/// <summary>
/// One level of the story map.
/// </summary>
[Serializable]
public class StoryModeLevel
{
	public int Level;

	public eStoryLevelState State;

	public eGameMode GameMode;

	public eRoadType RoadType;

	public eWeather Weather;

	public bool Night;

	public int Distance;

	public float Time;

	public int RaceOpponentsCount;

	public eBikeCategory RaceOpponentsCategory;

	public int Reward;
}
