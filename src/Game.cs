/*
 * Runs one play session in the game scene. Init reads the game mode, race mode and story flag from
 * Configuration and spawns the player bike. For races it also spawns AI or ghost opponents. It
 * then sets up checkpoints, road, traffic, weather and camera. Update drives the state held in
 * _gameState: a countdown that ticks on unscaled time, then play, where timed modes count _timer
 * down and races count it up and compare finish times. Checkpoint messages and UI calls (revive,
 * surrender, resume, restart, main menu) set the finish flags and call setGameState, which sets
 * the time scale and starts the revive or end sequence. Coins and story progress are saved at most
 * once per session through _saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The last four names are aliases of the first four, so Easy equals light, Normal equals medium,
/// and so on; there are only four distinct values, 0 to 3.
/// </summary>
public enum eIALevel
{
    light,
    medium,
    hard,
    extreme,
    Easy = light, Normal = medium, Hard = hard, Extreme = extreme
}

public enum eGameMode
{
    OneWay,
    TwoWay,
    Race
}

public class Game : MonoBehaviour
{
    /// <summary>
    /// Filled lazily by Instance.
    /// </summary>
    private static Game _instance;

    // ---------------
    // Singletons
    // ---------------
    public static Game Instance
    {
        get
        {
            // If _instance hasn't been set yet, we grab it from the scene!
            // This will only happen the first time this reference is used.
            if (_instance == null)
            {
                // When no Game exists in the scene this stays null, so Instance returns null and
                // the search runs again on the next access.
                _instance = GameObject.FindObjectOfType<Game>();
            }
            return _instance;
        }
    }

    [SerializeField]
    public eGameMode GameMode;

    /// <summary>
    /// Init overwrites this from Configuration, so the inspector value only holds until Init runs.
    /// </summary>
    [SerializeField]
    public eIALevel _IARaceLevel;

    /// <summary>
    /// In non-story timed modes this is both the starting clock in seconds and the time added at
    /// each checkpoint by onCheckpoint.
    /// </summary>
    [SerializeField]
    private float InitialTime;
    /// <summary>
    /// Exposed read-only through CheckpointDistanceIncrementMultiplicator; this class never reads
    /// it itself.
    /// </summary>
    [SerializeField]
    private float _checkpointDistanceIncrementMultiplicator = 1.5f;
    [SerializeField]
    private int _checkpointIACarsIncrement = 2;

    /// <summary>
    /// Unscaled seconds per countdown step; with four steps and the default 0.5 the countdown lasts
    /// about 2 seconds.
    /// </summary>
    [SerializeField]
    private float _countDownMaxTimer = 0.5f;

    [SerializeField]
    private bool _nightMode;

    [SerializeField]
    private int _CollisionMinVelocity = 80;

    [SerializeField]
    private Checkpoint_like _checkpoint;

    /// <summary>
    /// Counts down in OneWay and TwoWay and counts up from 0 in Race; setTimer overwrites the
    /// serialized value.
    /// </summary>
    [SerializeField]
    private float _timer;
    [SerializeField]
    private BikeSpawner _BikeSpawner;
    [SerializeField]
    private IACarSpawner _IACarSpawner;
    [SerializeField]
    private RoadSpawner _roadSpawner;

    /// <summary>
    /// Seconds iWaitEnd waits before leaving the finish screen.
    /// </summary>
    [SerializeField]
    private int _gameoverDelay = 2;

    [SerializeField]
    Camera _mirrorCamera;

    /// <summary>
    /// Race length used outside story mode; _CheckpointDistance plays the same role for the timed
    /// modes.
    /// </summary>
    const int _RaceDistance = 3000;
    const int _CheckpointDistance = 500;

    private int _distanciaCheckpoint;

    private GameObject _playerBike;
    private CarController _playerBikeController;
    /// <summary>
    /// Index 0 feeds the road spawner and, when not recording, the traffic bike category, so a race
    /// needs at least one opponent.
    /// </summary>
    private List<CarController> _OpponentBikeControllers;

    private eGameState _gameState;
    private bool _StoryMode;

    private eRaceMode _RaceMode;

    /// <summary>
    /// Init resets these finish flags and times, and Update compares them to decide a race result.
    /// </summary>
    private bool _winRace;
    private bool _finishRacePlayer;
    private bool _finishRaceOpponent;
    private float _finishRaceTimePlayer;
    private float _finishRaceTimeOpponent;
    private bool _saved;

    private bool _drunkDriverNotice;

    /// <summary>
    /// Steps left in the countdown; it reaches 0 when play starts.
    /// </summary>
    private int _countDownCount;
    private float _countDownTime;

    private UiCountDown _UiCountDown;
    private CameraController _camera;

    private BikeRaceInfoController_like _bikeRaceInfoController;

    /// <summary>
    /// Recomputed from GetIngameActive at the start of every Update.
    /// </summary>
    private bool _ingameActive;

    /// <summary>
    /// False until the first race is recorded as done. While false the player rides a fixed bike,
    /// crashes end the run without a revive offer, and the end sequence returns to the main menu.
    /// </summary>
    private bool _demoRaceFinished;

    public float CheckpointDistanceIncrementMultiplicator
    {
        get { return _checkpointDistanceIncrementMultiplicator; }
    }

    public int CheckpointIACarsIncrement
    {
        get { return _checkpointIACarsIncrement; }
    }

    public int CollisionMinVelocity
    {
        get { return _CollisionMinVelocity; }
    }

    public eRaceMode RaceMode
    {
        get { return _RaceMode; }
        set { _RaceMode = value; }
    }

    public Camera MirrorCamera
    {
        get { return _mirrorCamera; }
    }

    public bool IngameActive
    {
        get { return _ingameActive; }
    }

    public bool StoryMode
    {
        get { return _StoryMode; }
    }

    // Use this for initialization
    void Awake()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    void Start()
    {
        SoundManager.Instance.setInGameMusic(true);

        // Registered here and removed in OnDestroy, so checkpoints only reach onCheckpoint while
        // this object lives.
        GameMessenger.AddListener(GameMessageType.checkpoint, onCheckpoint);

        // The list must exist before Init, which clears it.
        _OpponentBikeControllers = new List<CarController>();
        _bikeRaceInfoController = GameObject.FindObjectOfType<BikeRaceInfoController_like>();

        Init();

        // Called by name after 0.15 seconds; by then Init has set GameMode and _RaceMode, which
        // sendEventGamePlayed reads.
        Invoke("sendEventGamePlayed", 0.15f);

    }

    /// <summary>
    /// Sends one analytics event named after the game mode, or after the race mode when the game
    /// mode is Race.
    /// </summary>
    public void sendEventGamePlayed()
    {

        switch (this.getGameMode())
        {
            case eGameMode.OneWay: FirebaseManager.Instance.Analytics.SendEvent("OneWay"); break;

            case eGameMode.TwoWay: FirebaseManager.Instance.Analytics.SendEvent("TwoWay"); break;

            case eGameMode.Race:

                switch (this.getRaceMode())
                {
                    case eRaceMode.RaceIA: FirebaseManager.Instance.Analytics.SendEvent("RaceIA"); break;

                    case eRaceMode.RaceGhostLocal: FirebaseManager.Instance.Analytics.SendEvent("RaceGhostLocal"); break;

                    case eRaceMode.RaceFBChallenge: FirebaseManager.Instance.Analytics.SendEvent("RaceFBChallenge"); break;
                }

                break;
        }
    }

    void OnDestroy()
    {
        GameMessenger.RemoveListener(GameMessageType.checkpoint, onCheckpoint);

        // Leaving the scene before the demo race ends still marks the demo as finished, so the
        // next Init reads true, and it logs the elapsed timer.
        if (Configuration.Instance != null && _demoRaceFinished == false)
        {
            Configuration.Instance.GameMode.SetDemoRaceFinished();

            FirebaseManager.Instance.Analytics.SendEvent("QuitFirstRace", "Time", _timer);
        }
    }

    /// <summary>
    /// Runs from Start and again from goRestart, so it resets every per-session flag, opponent and
    /// spawner itself rather than relying on field defaults.
    /// </summary>
    private void Init()
    {
        GameMessenger.Broadcast(GameMessageType.initIngame);
        JPAnalyticsController.Instance.LevelStart(Configuration.Instance.GameMode.getGameMode().ToString());

        // Read before setPlayerbike, which picks the bike from this flag.
        _demoRaceFinished = Configuration.Instance.GameMode.GetDemoRaceFinished();
        // The session count lives only in memory, while AddGamePlayed persists a lifetime count.
        Configuration.Instance.GameMode.GamesPlayedSession++;
        Configuration.Instance.GameMode.AddGamePlayed();
        Configuration.Instance.Pushiap.AddReviveRewardedPlayedTimes();

        _camera = FindObjectOfType<CameraController>();

        _winRace = false;
        _finishRacePlayer = false;
        _finishRaceOpponent = false;

        _finishRaceTimePlayer = 0;
        _finishRaceTimeOpponent = 0;

        _saved = false;

        _StoryMode = Configuration.Instance.GameMode.GetStoryMode();

        GameMode = Configuration.Instance.GameMode.getGameMode();
        _RaceMode = Configuration.Instance.GameMode.getRaceMode();

        // Kept only for timed modes; the race branch replaces it.
        eBikeCategory BikeCategory = eBikeCategory.initial;

        _IARaceLevel = Configuration.Instance.GameMode.getIALevel();

        if (GameMode == eGameMode.Race && _RaceMode == eRaceMode.RaceGhostLocal)
        {
            Configuration.Instance.GameMode.AddQuickMatchPlayed();
        }

        // setTimer depends on GameMode and _StoryMode, which must be assigned above it.
        setTimer();

        GuiManager.Instance.ChangeGui("UiHudQuest");
        GuiManager.Instance.AddGui("UiJoystick");



        FindObjectOfType<UiFadeout>().Init();

        // Puts the game into countdown, so nothing moves until updateCountDown reaches zero.
        setCountDown();

        // Clears opponents from a previous run so a restart does not stack extra bikes.
        _OpponentBikeControllers.Clear();
        _BikeSpawner.DestroyIABikes();

        setPlayerbike();

        // Stays null for RaceIA, and for RaceFBChallenge when PlayChallenge is false.
        GhostBike[] ghostBikes = null;
        if (GameMode == eGameMode.Race)
        {
            if (_RaceMode == eRaceMode.RaceGhostLocal)
            {
                if (Main.Instance.GhostBikeManager.PlayChallengeLocal == true)
                    ghostBikes = new GhostBike[] { Main.Instance.GhostBikeManager.GetGhostBikeChallengeLocal() };
                else
                    ghostBikes = Main.Instance.GhostBikeManager.GetGhostBikes();
            }
            else if (_RaceMode == eRaceMode.RaceFBChallenge)
            {
                if (Main.Instance.GhostBikeManager.PlayChallenge == true)
                    ghostBikes = new GhostBike[] { Main.Instance.GhostBikeManager.GetGhostBikeWebService(false) };
            }

            // The AI path spawns one AI bike at grid slot 1 with its collider off. When sending a
            // challenge or saving a ghost file, that bike is also disabled and hidden, so the
            // opponent list keeps an entry while nothing is visible.
            if (_RaceMode == eRaceMode.RaceIA || Main.Instance.GhostBikeManager.SendChallenge == true)
            {
                this._OpponentBikeControllers.Add(this._BikeSpawner.SpawnIABike(1).GetComponent<CarController>());
                foreach (CarController c in _OpponentBikeControllers)
                {
                    c.Collider.enabled = false;
                    if (Main.Instance.GhostBikeManager.SendChallenge == true || Main.Instance.GhostBikeManager.SaveGhostFile == true)
                    {
                        c.enabled = false;
                        c.gameObject.SetActive(false);
                    }
                }

                if (Main.Instance.GhostBikeManager.SaveGhostFile == true)
                {
                    // A recording reuses its stored seed; otherwise the seed is random from 0 to
                    // 99, because the integer Range excludes its maximum.
                    _IACarSpawner.TrafficSeed = Main.Instance.GhostBikeManager.GetRecordTrafficSeed();
                }
                else
                    _IACarSpawner.TrafficSeed = UnityEngine.Random.Range(0, 100);
            }
            else
            {
                // This path reads ghostBikes.Length and ghostBikes[0], so it needs a non-null,
                // non-empty array. Ghost i gets grid slot i + 1 (1, 2, 3…).
                for (int i = 0; i < ghostBikes.Length; i++)
                {
                    this._OpponentBikeControllers.Add(this._BikeSpawner.SpawnGhostBike(ghostBikes[i], i + 1).GetComponent<CarController>());
                }

                // Traffic takes the first ghost's stored seed.
                _IACarSpawner.TrafficSeed = ghostBikes[0].TrafficSeed;
            }

            if (_StoryMode)
            {
                _distanciaCheckpoint = Main.Instance.StoryMode.GetStoryLevel().Distance;
            }
            else
            {
                _distanciaCheckpoint = _RaceDistance;
            }

            Checkpoint.Init(_distanciaCheckpoint, this._playerBikeController, this._OpponentBikeControllers);
            // Reads the first opponent, so this throws if no opponent was spawned.
            _roadSpawner.IARaceBike = _OpponentBikeControllers[0].gameObject;

            if (Main.Instance.GhostBikeManager.RecordGhostBike == true)
            {
                Main.Instance.GhostBikeManager.InitRecord(_playerBike, _IACarSpawner.TrafficSeed);
            }

            // When recording, the traffic category follows the player's bike; otherwise it follows
            // the first opponent's.
            if (Main.Instance.GhostBikeManager.RecordGhostBike == true)
                BikeCategory = _playerBikeController.BikeCategory;
            else
                BikeCategory = _OpponentBikeControllers[0].BikeCategory;
            _bikeRaceInfoController.Init(Checkpoint.Position);

        }
        else
        {
            _bikeRaceInfoController.Init(Checkpoint.Position);
            if (_StoryMode)
            {
                _distanciaCheckpoint = Main.Instance.StoryMode.GetStoryLevel().Distance;
            }
            else
            {
                _distanciaCheckpoint = _CheckpointDistance;
            }

            // Timed modes have no opponents, so the checkpoint gets null instead of a list.
            Checkpoint.Init(_distanciaCheckpoint, this._playerBikeController, null);
        }

        _roadSpawner.PlayerBike = _playerBike;
        _roadSpawner.RaceMode = GameMode == eGameMode.Race;


        // Runs after PlayerBike and RaceMode are assigned, since Init uses them.
        _roadSpawner.Init();

        WeatherController.Instance.Init(_playerBike);
        // Read after the weather is initialised; Update uses it to also broadcast a night-race
        // win.
        _nightMode = WeatherController.Instance.GetNight();

        _IACarSpawner.Init(_playerBikeController, GameMode, _RaceMode, BikeCategory);

        _camera.Init(_playerBikeController);

        FindObjectOfType<CurvyVariationOverTime>().Target = _playerBike;
        FindObjectOfType<CurvyVariationOverTime>().Reset();

    }

    /// <summary>
    /// Timed modes start from the story level's Time or from InitialTime; races start at 0. Revive
    /// also calls this, so a revive refills the clock.
    /// </summary>
    void setTimer()
    {
        if (GameMode != eGameMode.Race)
        {
            if (_StoryMode)
            {
                _timer = Main.Instance.StoryMode.GetStoryLevel().Time;
            }
            else
            {
                _timer = InitialTime;
            }
        }
        else
            _timer = 0.0f;
    }

    /// <summary>
    /// Chooses the player's grid slot and bike. A story race uses opponents + 1, so 3 opponents
    /// give slot 4. A ghost quick match uses the opponent number + 1, giving 4 by default or 2 for
    /// a local challenge. FBChallenge uses 1 when sending and 2 when playing; the later check wins
    /// if both are set. RaceIA uses 2, and timed modes use 0.
    /// </summary>
    private void setPlayerbike()
    {
        int position = 0;

        if (GameMode == eGameMode.Race)
        {
            if (Configuration.Instance.GameMode.GetStoryMode())
                position = Main.Instance.StoryMode.GetStoryLevel().RaceOpponentsCount + 1;
            else
            {
                if (_RaceMode == eRaceMode.RaceGhostLocal)
                    position = Configuration.Instance.GameMode.GetQuickmatchOpponentNumber() + 1;
                else
                {
                    if (_RaceMode == eRaceMode.RaceFBChallenge)
                    {
                        if (Main.Instance.GhostBikeManager.SendChallenge)
                            position = 1;
                    }

                    if (_RaceMode == eRaceMode.RaceFBChallenge)
                    {
                        if (Main.Instance.GhostBikeManager.PlayChallenge)
                            position = 2;
                    }

                    if (_RaceMode == eRaceMode.RaceIA)
                        position = 2;
                }
            }
        }

        eBike bike;
        // Until the demo race is finished, the player always gets the BmwR1200, whatever bike is
        // configured.
        if (_demoRaceFinished)
            bike = Configuration.Instance.Bike.GetBike();
        else
        {
            bike = eBike.BmwR1200;

            FirebaseManager.Instance.Analytics.SendEvent("StartedDemoRace");
        }

        _playerBike = _BikeSpawner.SpawnPlayerBike(bike, false, position);
        _playerBikeController = _playerBike.GetComponent<CarController>();
    }

    /// <summary>
    /// Spawns a fresh player bike with the configured bike, then points the road spawner,
    /// checkpoint, traffic spawner and camera at the new controller. It clears nearby traffic,
    /// resets the clock and runs the countdown again. The checkpoint, opponents and race state are
    /// kept.
    /// </summary>
    private void Revive()
    {
        GuiManager.Instance.ChangeGui("UiHudQuest");
        GuiManager.Instance.AddGui("UiJoystick");

        setTimer();
        setCountDown();

        eBike bike = Configuration.Instance.Bike.GetBike();

        _playerBike = _BikeSpawner.SpawnPlayerBike(bike, true, 0);
        _playerBikeController = _playerBike.GetComponent<CarController>();
        _roadSpawner.PlayerBike = _playerBike;
        _checkpoint.PlayerBike = _playerBikeController;

        _IACarSpawner.SetPlayer(_playerBikeController);
        _IACarSpawner.DeleteNearCars(20);
        _IACarSpawner.SetNotCollided();

        _camera.Init(_playerBikeController);

    }

    /// <summary>
    /// Reset only by Init, so coins are granted at most once per session, even though iWaitEnd,
    /// goRestart and goMainMenu can all call this.
    /// </summary>
    private void SavePlayerGameInfo()
    {
        if (_saved == false)
        {
            _saved = true;

            // Floors the boosted total, e.g. 125 coins × 1.5 = 187.5 → 187.
            int coins = Mathf.FloorToInt(ScoresManager.Instance.Coins.Total * ScoresManager.Instance.MultiplicadorCoinsIAP);
            MyStore.Instance.GiveCoins(coins, eCurrency.coin1);

            // A story race level counts as finished only on a win. A timed story level counts only
            // if the player reached the checkpoint.
            if (_StoryMode)
            {
                if (GameMode == eGameMode.Race)
                {
                    if (_winRace)
                    {
                        Main.Instance.StoryMode.SetLevelStateFinished();
                    }
                }
                else
                {
                    if (_finishRacePlayer)
                    {
                        Main.Instance.StoryMode.SetLevelStateFinished();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses unscaled time because setGameState passes false to SetTimeScale during countdown. With
    /// the count at 4 and 0.5 s per step, the count goes 4→3→2→1→0 over about 2 s, updating the UI
    /// at each step. At 0 the game switches to play and the countdown UI is removed. Clamping to 0
    /// lets one long frame finish a step, and its leftover time is dropped.
    /// </summary>
    void updateCountDown()
    {
        if (_countDownCount > 0)
        {
            _countDownTime -= Time.unscaledDeltaTime;

            if (_countDownTime < 0)
                _countDownTime = 0;

            if (_countDownTime == 0)
            {
                _countDownTime = _countDownMaxTimer;
                _countDownCount--;
                _UiCountDown.setCount(_countDownCount);
            }

            if (_countDownCount == 0)
            {
                this.setGameState(eGameState.play);
                GuiManager.Instance.DestroyGui("UiCountDown");
            }
        }
    }

    /// <summary>
    /// False during countdown. In story mode, pause also makes it false. Outside story mode, a
    /// pause stays active in Race modes other than RaceIA, so ghost races keep running behind the
    /// pause menu. Play, showrevive and end all count as active.
    /// </summary>
    bool GetIngameActive()
    {
        bool result = false;
        if (_gameState != eGameState.countdown)
        {
            if (_StoryMode == true)
            {
                if (_gameState != eGameState.pause)
                {
                    result = true;
                }
            }
            else if (_gameState != eGameState.pause || (_gameState == eGameState.pause && GameMode == eGameMode.Race && _RaceMode != eRaceMode.RaceIA))
            {
                result = true;
            }
        }

        return result;
    }

    void Update()
    {
        _ingameActive = GetIngameActive();

        if (_ingameActive)
        {
            if (GameMode != eGameMode.Race)
            {
                // Scaled time, clamped at 0 so the exact zero test below can match.
                _timer -= Time.deltaTime;

                if (_timer < 0)
                    _timer = 0;

                // A timed run stops on a crash, on running out of time, or on reaching the
                // checkpoint.
                if ((_playerBikeController.Collided == true || _timer == 0.0f || _finishRacePlayer == true))
                {
                    // After the demo, a crash or timeout offers a revive instead of ending.
                    // Reaching the checkpoint, or any stop during the demo, ends the run.
                    if (_demoRaceFinished == true && _finishRacePlayer == false)
                    {
                        if (_gameState != eGameState.end)
                        {
                            // This branch runs every frame while the bike stays collided, but
                            // setGameState ignores a repeated state, so the revive coroutine
                            // starts once.
                            setGameState(eGameState.showrevive);
                        }

                        _playerBikeController.Finish = true;
                    }
                    else
                    {
                        // The end check keeps the story-level message from being sent on every
                        // frame after the run ends.
                        if (StoryMode == true && _gameState != eGameState.end)
                        {
                            GameMessenger.Broadcast(GameMessageType.finishStoryLevel);
                        }

                        Instance.setGameState(eGameState.end);
                    }
                }
            }
            else
            {
                _timer += Time.deltaTime;

                // The end state stops this block from running again. The player wins if the
                // opponent has not finished yet or finished later. Surrender sets the opponent
                // time to 0, which forces a loss.
                if (_finishRacePlayer == true && _winRace == false && _gameState != eGameState.end)
                {
                    // Worked case: player 95.2 s against opponent 97.0 s is a win. After a
                    // surrender the opponent time is 0, and no player time is below 0, so it is a
                    // loss.
                    if (_finishRaceOpponent == false || _finishRaceTimePlayer < _finishRaceTimeOpponent)
                    {
                        GameMessenger.Broadcast(GameMessageType.winrace);
                        if (_nightMode)
                            GameMessenger.Broadcast(GameMessageType.winnightrace);

                        _winRace = true;
                        if (_StoryMode)
                        {
                            GameMessenger.Broadcast(GameMessageType.finishStoryLevel);
                        }

                        JPAnalyticsController.Instance.LevelComplete(getGameMode().ToString());
                    }
                    else
                    {
                        JPAnalyticsController.Instance.LevelDie(getGameMode().ToString());
                    }

                    setGameState(eGameState.end);
                }

                // In a race, a crash ends the run at once as a loss, with no revive.
                if (_playerBikeController.Collided == true && _gameState != eGameState.end)
                {
                    JPAnalyticsController.Instance.LevelDie(getGameMode().ToString());
                    setGameState(eGameState.end);

                    _playerBikeController.Finish = true;
                }
            }
        }
        else
        {
            // While counting down, sounds are stopped each frame and the countdown advances. A
            // pause that is not active does nothing here.
            if (getGameState() == eGameState.countdown)
            {
                SoundManager.Instance.stopAllSound();
                updateCountDown();
            }
        }
    }

    //////////////////////////////////
    // Getters setters
    //////////////////////////////////

    public GameObject getPlayerBike()
    {
        return _playerBike;
    }

    public bool getWinRace()
    {
        return _winRace;
    }

    public bool getFinishRace()
    {
        return _finishRacePlayer;
    }

    public float getFinishRaceTime()
    {
        return _finishRaceTimePlayer;
    }

    public eGameMode getGameMode()
    {
        return GameMode;
    }

    public eRaceMode getRaceMode()
    {
        return _RaceMode;
    }

    public eGameState getGameState()
    {
        return _gameState;
    }

    public float Timer
    {
        get { return _timer; }
    }

    public bool NightMode
    {
        get { return _nightMode; }
    }

    public Checkpoint_like Checkpoint
    {
        get { return _checkpoint; }
    }

    public List<BikeRaceInfo> GetBikeRaceInfo()
    {
        return _bikeRaceInfoController.GetBikeRaceInfo();
    }

    public CarController getPlayerBikeController()
    {
        return _playerBikeController;
    }

    public List<CarController> getOpponentBikeController()
    {
        return _OpponentBikeControllers;
    }

    public List<BikeRaceInfo> GetPositionsTable()
    {
        return _bikeRaceInfoController.GetBikeRaceInfo();
    }

    /// <summary>
    /// Returns the Position of the last entry marked IsPlayer, or 0 if none is marked.
    /// </summary>
    public int GetPlayerPosition()
    {
        int result = 0;
        for (int i = 0; i < _bikeRaceInfoController.GetBikeRaceInfo().Count; i++)
        {
            if (_bikeRaceInfoController.GetBikeRaceInfo()[i].IsPlayer == true)
            {
                result = _bikeRaceInfoController.GetBikeRaceInfo()[i].Position;
            }
        }

        return result;
    }

    //////////////////////////////////
    // States
    //////////////////////////////////

    void setCountDown()
    {
        // The state is set first because setGameState adds the UiCountDown GUI that
        // FindObjectOfType then looks up. The count starts at 4, one step per _countDownMaxTimer.
        setGameState(eGameState.countdown);
        _UiCountDown = GameObject.FindObjectOfType<UiCountDown>();
        _countDownTime = _countDownMaxTimer;
        _countDownCount = 4;
    }

    /// <summary>
    /// Only play and countdown switch to pause when the app goes to the background; end and revive
    /// screens are left as they are.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            if (getGameState() == eGameState.play || getGameState() == eGameState.countdown)
            {
                setGameState(eGameState.pause);
            }
        }
    }

    public void setRevive()
    {
        Revive();
    }

    /// <summary>
    /// Marks both racers finished, with the opponent at time 0, and resumes play. The next race
    /// Update then finds the player finished and not faster than 0, records a loss and ends. In
    /// timed modes the finished flag ends the run on the next Update.
    /// </summary>
    public void setSurrender()
    {
        _finishRaceTimeOpponent = 0.0f;
        _finishRaceOpponent = true;
        this._playerBikeController.Finish = true;
        _finishRacePlayer = true;
        setGameState(eGameState.play);
    }

    /// <summary>
    /// Ghost races resume immediately, since they kept running while paused; every other mode runs
    /// the countdown again.
    /// </summary>
    public void backFromPause()
    {
        GuiManager.Instance.AddGui("UiHudQuest");
        GuiManager.Instance.AddGui("UiJoystick");

        if (getGameMode() == eGameMode.Race && getRaceMode() != eRaceMode.RaceIA)
        {
            setGameState(eGameState.play);
        }
        else
        {
            setCountDown();
        }
    }

    /// <summary>
    /// Broadcasts endIngame before Init broadcasts initIngame, so listeners see a clean end and
    /// start.
    /// </summary>
    public void goRestart(bool save)
    {
        if (save)
        {
            SavePlayerGameInfo();
        }
        GameMessenger.Broadcast(GameMessageType.endIngame);
        Init();
    }

    public void goMainMenu(bool save)
    {
        if (save)
        {
            SavePlayerGameInfo();
        }
        SoundManager.Instance.setInGameMusic(false);
        GameMessenger.Broadcast(GameMessageType.endIngame);
        GuiManager.Instance.FromIngame = true;
        GuiManager.Instance.LoadScene(eScenes.SceneMenu);

        FindObjectOfType<CurvyVariationOverTime>().Reset();

        // A demo race left through this path logs the elapsed timer as a quit.
        if (_demoRaceFinished == false)
        {
            Debug.Log("Revisar Configuration.Instance.GameMode.GetDemoRaceFinished();");
            FirebaseManager.Instance.Analytics.SendEvent("QuitFirstRace", "Time", _timer);
        }
    }

    /// <summary>
    /// In non-story timed modes each checkpoint adds InitialTime, e.g. 12 s left + 60 = 72 s. In
    /// races and story levels the checkpoint is the finish. The finish is recorded only while
    /// _timer &gt; 0, and that value becomes the finish time. In a timed story level this is the
    /// remaining time.
    /// </summary>
    private void onCheckpoint()
    {
        if (GameMode != eGameMode.Race && StoryMode == false)
        {
            float timeIncrement = InitialTime;
            if (timeIncrement > 0)
            {
                _timer += timeIncrement;
            }
        }
        else
        {
            this._playerBikeController.Finish = true;
            if (_timer > 0)
            {
                _finishRacePlayer = true;
                _finishRaceTimePlayer = _timer;
            }
        }
    }

    /// <summary>
    /// Only the first opponent finish is kept, stamped with the race clock so it compares directly
    /// with the player's time.
    /// </summary>
    public void onOpponentFinishRace()
    {
        if (_finishRaceOpponent == false && GameMode == eGameMode.Race)
        {
            _finishRaceTimeOpponent = Timer;
            _finishRaceOpponent = true;
        }
    }

    /// <summary>
    /// Repeated states are ignored, so each state's side effects run once per change. The time
    /// scale is set last from GetIngameActive, which freezes scaled time during countdown and
    /// story-mode pause.
    /// </summary>
    public void setGameState(eGameState pState)
    {
        if (_gameState == pState)
        {
            return;
        }

        _gameState = pState;

        if (pState == eGameState.showrevive)
        {
            StartCoroutine(iWaitRevive());
        }

        if (pState == eGameState.countdown)
        {
            SoundManager.Instance.playAllSound();
            GuiManager.Instance.AddGui("UiCountDown");
        }

        if (pState == eGameState.play)
        {
            SoundManager.Instance.playAllSound();
        }

        if (pState == eGameState.pause)
        {
            GuiManager.Instance.ChangeGui("UiGameOptions");
            SoundManager.Instance.stopAllSound();
        }

        if (pState == eGameState.end)
        {
            float posZMax = 0;
            List<IACarController> iacars = new List<IACarController>(FindObjectsOfType<IACarController>());

            foreach (IACarController c in iacars)
            {
                if (c.transform.position.z > posZMax)
                {
                    posZMax = c.transform.position.z;
                }
            }

            // Sent on each entry to end; goRestart and goMainMenu send it again.
            GameMessenger.Broadcast(GameMessageType.endIngame);
            StartCoroutine(iWaitEnd());
        }

        GuiManager.Instance.SetTimeScale(GetIngameActive());
    }

    /// <summary>
    /// Shows the finish screen, then adds the revive offer two seconds later.
    /// </summary>
    IEnumerator iWaitRevive()
    {
        GuiManager.Instance.ChangeGui("UiFinishGame");
        yield return new WaitForSeconds(2f);
        GuiManager.Instance.AddGui("UiRevive");
    }

    /// <summary>
    /// Keeps a finish screen that is already showing, such as one from the revive path. After the
    /// delay, a normal session saves and shows the configured game-over GUI. A demo session goes to
    /// the main menu without saving and logs its finish time and position.
    /// </summary>
    IEnumerator iWaitEnd()
    {
        if (FindObjectOfType<UiFinishGame>() == null)
        {
            GuiManager.Instance.ChangeGui("UiFinishGame");
        }

        yield return new WaitForSeconds(_gameoverDelay);

        if (_demoRaceFinished)
        {
            SavePlayerGameInfo();

            GuiManager.Instance.ChangeGui(Configuration.Instance.GetUiGameOverName());
        }
        else
        {
            Debug.LogError("Revisar Configuration.Instance.GameMode.GetDemoRaceFinished();");
            goMainMenu(false);

            FirebaseManager.Instance.Analytics.SendEvent("FinishFirstRace", "Time", _finishRaceTimePlayer, "Position", "pos " + GetPlayerPosition());
        }
    }

}
