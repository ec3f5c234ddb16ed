/*
 * Keeps the player's mode choices and play counters in PlayerPrefs so they outlive the app
 * session. The AI level and the session game count live only in fields. Game mode uses separate
 * keys for story and free play, chosen by the story flag. Demo mode, quick-match opponent count
 * and first-play mode come from remote integer properties read through BxWrapper.
 */
using UnityEngine;

public enum eRaceMode
{
    RaceIA,
    RaceGhostLocal,
    RaceFBChallenge
}

public class GameModeConfiguration {

	/// <summary>
	/// In memory only, so it starts at light (0) with each new instance.
	/// </summary>
	private eIALevel _IALevel;

    private int _GamesPlayedSession;

    public void SetStoryMode(bool value)
    {
        PlayerPrefs.SetInt("story_mode", value ? 1 : 0);
    }

    public bool GetStoryMode()
    {
        return PlayerPrefs.GetInt("story_mode", 0) == 1;
    }

    /// <summary>
    /// The key is the prefix plus the level number, e.g. level 3 reads "story_mode_level_state3";
    /// an unset level gives state 0.
    /// </summary>
    public eStoryLevelState GetStoryModeLevelState(int level)
    {
        return (eStoryLevelState)PlayerPrefs.GetInt("story_mode_level_state" + level, 0);
    }

    public void SetStoryModeLevelState(int level, eStoryLevelState state)
    {
		PlayerPrefs.SetInt ("story_mode_level_state" + level, (int)state);
    }

    /// <summary>
    /// Story and free play keep their own saved choice, so toggling story mode restores each one's
    /// last mode; the default is OneWay.
    /// </summary>
    public eGameMode getGameMode()
    {
        if (GetStoryMode())
            return (eGameMode)PlayerPrefs.GetInt("GameMode_story", (int)eGameMode.OneWay);
        else
            return (eGameMode)PlayerPrefs.GetInt("GameMode", (int)eGameMode.OneWay);
    }
    
    public void setGameMode(eGameMode pMode)
    {
        if (GetStoryMode())
            PlayerPrefs.SetInt("GameMode_story", (int)pMode);
        else
            PlayerPrefs.SetInt("GameMode", (int)pMode);
    }

    public eRaceMode getRaceMode()
    {
        return (eRaceMode)PlayerPrefs.GetInt("RaceMode", (int)eRaceMode.RaceGhostLocal);
    }

    public void setRaceMode(eRaceMode pMode)
    {
        PlayerPrefs.SetInt("RaceMode", (int)pMode);
    }

    public eIALevel getIALevel()
    {
        return _IALevel;
    }

    public void setIALevel(eIALevel pDifficult)
    {
        _IALevel = pDifficult;
    }

    public eBikeCategory GetQuickmatchLevel()
    {
        return (eBikeCategory)(PlayerPrefs.GetInt("quickmatch_level", 0));
    }

    public void SetQuickmatchLevel(eBikeCategory level)
    {
        PlayerPrefs.SetInt("quickmatch_level", (int)level);
    }

    /// <summary>
    /// The remote value defaults to 3 and is forced to 1 while a local challenge is played.
    /// </summary>
    public int GetQuickmatchOpponentNumber()
    {
        int value = BxWrapper.Instance.GetIntProperty("quickmatch_opponents", 3);

        if (Main.Instance.GhostBikeManager.PlayChallengeLocal == true)
            value = 1;

        return value;
    }

    ////////////////////////////////////////////////
    // PROPERTIES
    ////////////////////////////////////////////////

    public eGameMode GetDemoGameMode()
    {
        // Values 1 and 2 give Race, 3 gives OneWay and 4 gives TwoWay; anything else, including
        // the default 0, gives Race.
        eGameMode eResult = eGameMode.Race;
        int gameMode = BxWrapper.Instance.GetIntProperty("demo_race_mode", 0);

        switch (gameMode)
        {
            case 1:
                eResult = eGameMode.Race;
                break;

            case 2:
                eResult = eGameMode.Race;
                break;

            case 3:
                eResult = eGameMode.OneWay;
                break;

            case 4:
                eResult = eGameMode.TwoWay;
                break;
        }

        return eResult;
    }

    public eRaceMode GetDemoRameMode()
    {
        // Reads the same key as GetDemoGameMode: 2 gives RaceIA and every other value gives
        // RaceGhostLocal.
        eRaceMode eResult = eRaceMode.RaceGhostLocal;
        int gameMode = BxWrapper.Instance.GetIntProperty("demo_race_mode", 0);

        switch (gameMode)
        {
            case 1:
                eResult = eRaceMode.RaceGhostLocal;
                break;

            case 2:
                eResult = eRaceMode.RaceIA;
                break;
        }

        return eResult;
    }

    public int GetFirstPlayMode()
    {
        // Returns 0 once first_play_blocked_played has been set.
        int result = 0;

        if (PlayerPrefs.GetInt("first_play_blocked_played", 0) == 0)
        {
            result = BxWrapper.Instance.GetIntProperty("first_play_mode", 0);
        }

        return result;
    }

    public void SetFirstPlayModePlayed(bool p)
    {
        PlayerPrefs.SetInt("first_play_blocked_played", 1);
    }

    /// <summary>
    /// Cycles 0 to 9: a stored 3 becomes 4, a stored 9 becomes 0, and the first call with nothing
    /// stored returns 1.
    /// </summary>
    public int SetNextTrafficsSeed()
    {
        int trafficSeed = PlayerPrefs.GetInt("_trafficSeed", 0);
        if (trafficSeed < 9)
            trafficSeed++;
        else
            trafficSeed = 0;

        Debug.Log("Next TrafficSeed " + trafficSeed);
        PlayerPrefs.SetInt("_trafficSeed", trafficSeed);

        return trafficSeed;
    }

    public int GamesPlayedSession
    {
        get { return _GamesPlayedSession; }
        set { _GamesPlayedSession = value; }
    }
    
    public void AddGamePlayed()
    {
        PlayerPrefs.SetInt("games_played", GetGamesPlayed() + 1);
    }

    public int GetGamesPlayed()
    {
        return PlayerPrefs.GetInt("games_played", 0);
    }

    public void AddQuickMatchPlayed()
    {
        PlayerPrefs.SetInt("QuickMatchPlayed", PlayerPrefs.GetInt("QuickMatchPlayed", 0) + 1);
    }

    public int getQuickMatchPlayed()
    {
        return PlayerPrefs.GetInt("QuickMatchPlayed", 0);
    }

    public bool GetDemoRaceFinished()
    {
        // If FirstRaceEnded is nonzero, this also writes demo_race_played = 1, so either key marks
        // the demo race as done.
        if (PlayerPrefs.GetInt("FirstRaceEnded", 0) != 0)
        {
            PlayerPrefs.SetInt("demo_race_played", 1);
        }

        return PlayerPrefs.GetInt("demo_race_played", 0) == 1 ? true : false;
    }

    public void SetDemoRaceFinished()
    {
        PlayerPrefs.SetInt("demo_race_played", 1);
    }
}
