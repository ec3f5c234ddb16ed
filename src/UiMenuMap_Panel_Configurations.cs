/*
 * Shows the read-only summary of the current match settings (opponent level with its coin reward,
 * day or night, weather, and one-way or two-way endless mode) and lets the player step through
 * each of them. LoadOptions copies the values from Configuration.Instance into the private fields,
 * and each On...Next or On...Prev handler changes one field, writes it back to Configuration, and
 * redraws through ShowOptions. The fields are this panel's working copy, so LoadOptions must run
 * before the handlers for them to start from the stored settings; Start does this.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiMenuMap_Panel_Configurations : MonoBehaviour {
    [SerializeField]
    private GameObject _IaLevels_group, _IaLevels_Easy, _IaLevels_Normal, _IaLevels_Hard, _IaLevels_Extreme;
    [SerializeField]
    private Text _IaLevels_Coins;

    [SerializeField]
    private GameObject _EndlessType_group, _EndlessType_OneWay, _EndlessType_TwoWay;

    [SerializeField]
    private GameObject _Day, _Night;
    [SerializeField]
    private GameObject _weather_Clear, _weather_Fog, _weather_Snow,_weather_Storm;

    /// <summary>
    /// Cached copies of the stored settings, read in LoadOptions and kept equal to Configuration by
    /// every handler that changes one.
    /// </summary>
    private eIALevel _currentIalevel;
    /// <summary>
    /// Reward shown for the selected level; it is recomputed by SetCoins whenever the level
    /// changes.
    /// </summary>
    private int _coins;

    private bool _currentNight;
    private eWeather _currentWeather;

    private eGameMode _currentGameMode; 

	// Use this for initialization
	void Start () 
    {
        LoadOptions();
	}

    // Update is called once per frame
    void Update () 
    {
	
	}

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Public so a caller can reopen the panel and reload values that may have changed elsewhere,
    /// since it reactivates the object before reading.
    /// </summary>
    public void LoadOptions()
    {
        this.gameObject.SetActive(true);

        _currentGameMode = Configuration.Instance.GameMode.getGameMode();
        _currentIalevel = Configuration.Instance.GameMode.getIALevel();


        _currentNight = Configuration.Instance.Weather.getNightMode();
        _currentWeather = Configuration.Instance.Weather.getWeather();

        SetCoins();
        ShowOptions();
    }

    /// <summary>
    /// Multiplies the win-race base score for the selected level by the shared coin coefficient and
    /// rounds down, so a product of 99.5 shows 99 coins; a level outside the four cases leaves the
    /// score at 0.
    /// </summary>
    private void SetCoins()
    {

        float _score = 0;

        switch(_currentIalevel)
        {
            case eIALevel.Easy:
                _score = ScoresManager.Instance.BaseScoreWinRaceBasic * ScoresManager.Instance.CoeficienteScoreCoins;
            break;
            case eIALevel.Normal:
                _score = ScoresManager.Instance.BaseScoreWinRaceMedium * ScoresManager.Instance.CoeficienteScoreCoins;
                break;
            case eIALevel.Hard:
                _score = ScoresManager.Instance.BaseScoreWinRaceHard * ScoresManager.Instance.CoeficienteScoreCoins;
                break;
            case eIALevel.Extreme:
                _score = ScoresManager.Instance.BaseScoreWinRaceExtreme * ScoresManager.Instance.CoeficienteScoreCoins;
                break;
        }

        _coins = Mathf.FloorToInt(_score);

    }

    /// <summary>
    /// Turns on only the marker matching each current value, so at most one level, weather and
    /// endless marker is visible at a time; the level group shows only in Race mode and the endless
    /// group only outside it.
    /// </summary>
    private void ShowOptions()
    {

        _IaLevels_group.SetActive(_currentGameMode==eGameMode.Race);
        _IaLevels_Easy.SetActive(_currentIalevel == eIALevel.Easy);
        _IaLevels_Normal.SetActive(_currentIalevel == eIALevel.Normal);
        _IaLevels_Hard.SetActive(_currentIalevel == eIALevel.Hard);
        _IaLevels_Extreme.SetActive(_currentIalevel == eIALevel.Extreme);

        _IaLevels_Coins.text = _coins.ToString();

        _Day.SetActive(!_currentNight);
        _Night.SetActive(_currentNight);

        _weather_Clear.SetActive(_currentWeather==eWeather.cleared);
        _weather_Fog.SetActive(_currentWeather==eWeather.fog);
        _weather_Snow.SetActive(_currentWeather==eWeather.snow);
        _weather_Storm.SetActive(_currentWeather==eWeather.storm);

        _EndlessType_group.SetActive(_currentGameMode!=eGameMode.Race);
        _EndlessType_OneWay.SetActive(_currentGameMode==eGameMode.OneWay);
        _EndlessType_TwoWay.SetActive(_currentGameMode==eGameMode.TwoWay);
    }


    /// <summary>
    /// Cycles Easy, Normal, Hard, Extreme and back to Easy, then saves the level and refreshes the
    /// coins before redrawing, because ShowOptions prints _coins as it stands.
    /// </summary>
    public void OnIALevelNext()
    {
        switch(_currentIalevel)
        {
            case eIALevel.Easy:
                _currentIalevel=eIALevel.Normal;
            break;
            case eIALevel.Normal:
                _currentIalevel=eIALevel.Hard;
            break;
            case eIALevel.Hard:
                _currentIalevel=eIALevel.Extreme;
            break;
            case eIALevel.Extreme:
                _currentIalevel=eIALevel.Easy;
            break;
        }
        Configuration.Instance.GameMode.setIALevel(_currentIalevel);
        
        SetCoins();
        ShowOptions();
    }

    /// <summary>
    /// Reverse of OnIALevelNext, so Easy wraps around to Extreme.
    /// </summary>
    public void OnIALevelPrev()
    {
        switch(_currentIalevel)
        {
            case eIALevel.Easy:
                _currentIalevel=eIALevel.Extreme;
                break;
            case eIALevel.Normal:
                _currentIalevel=eIALevel.Easy;
                break;
            case eIALevel.Hard:
                _currentIalevel=eIALevel.Normal;
                break;
            case eIALevel.Extreme:
                _currentIalevel=eIALevel.Hard;
                break;
        }
        Configuration.Instance.GameMode.setIALevel(_currentIalevel);
        
        SetCoins();
        ShowOptions();       
    }

    public void OnDayNightNext()
    {
        _currentNight=!_currentNight;
        Configuration.Instance.Weather.setNightMode(_currentNight);
        ShowOptions();       
    }

    /// <summary>
    /// Any mode other than OneWay, Race included, becomes OneWay, so the toggle alternates between
    /// the two endless modes only.
    /// </summary>
    public void OnEndlesstNext()
    {
        if(_currentGameMode==eGameMode.OneWay)
        {
            _currentGameMode=eGameMode.TwoWay;
        }
        else 
        {
            _currentGameMode=eGameMode.OneWay;
        }
        Configuration.Instance.GameMode.setGameMode(_currentGameMode);
        // Also saves the choice under its own key, 1 for TwoWay and 0 otherwise.
        PlayerPrefs.SetInt("menumap_endless_twoway",_currentGameMode==eGameMode.TwoWay?1:0);
        
        ShowOptions();       
    }

    /// <summary>
    /// Steps back through the cycle cleared, fog, storm, snow, so cleared goes to snow.
    /// </summary>
    public void OnWeatherPrev()
    {
        switch(_currentWeather)
        {
            case eWeather.cleared:
                _currentWeather=eWeather.snow;
            break;
            case eWeather.storm:
                _currentWeather=eWeather.fog;
            break;
            case eWeather.fog:
                _currentWeather=eWeather.cleared;
            break;
            case eWeather.snow:
                _currentWeather=eWeather.storm;
            break;
        }
        Configuration.Instance.Weather.setWeather(_currentWeather);
        ShowOptions();       
    }

    /// <summary>
    /// Steps forward through cleared, fog, storm, snow and wraps back to cleared.
    /// </summary>
    public void OnWeatherNext()
    {
        switch(_currentWeather)
        {
            case eWeather.cleared:
                _currentWeather=eWeather.fog;
            break;
            case eWeather.storm:
                _currentWeather=eWeather.snow;
            break;
            case eWeather.fog:
                _currentWeather=eWeather.storm;
            break;
            case eWeather.snow:
                _currentWeather=eWeather.cleared;
            break;
        }
        Configuration.Instance.Weather.setWeather(_currentWeather);
        ShowOptions();       
    }

}
