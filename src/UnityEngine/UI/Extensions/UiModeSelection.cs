/*
 * Runs the game-mode selection screen: one-way, two-way, race against AI, race against a ghost, or
 * a challenge. Start applies any pending first-play mode to Configuration and copies the resulting
 * modes into _gameMode and _raceMode; 0.1 s later setDefaultOptions highlights the matching
 * button. Selection handlers change only those fields and the button visuals. goPlay writes the
 * fields back to Configuration and routes to a ghost quickmatch, the game scene, difficulty
 * selection or the challenge flow. Quickmatch and challenge are gated by an internet check whose
 * failure restores this screen and _active.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using UI;
using Language.Components;

namespace UnityEngine.UI.Extensions
{
    public class UiModeSelection : MonoBehaviour
    {
        [SerializeField]
        private ButtonModeSelection _buttonOneOnOne;
        [SerializeField]
        private ButtonModeSelection _buttonRaceVsGhost;
        [SerializeField]
        private ButtonModeSelection _buttonOnWay;
        [SerializeField]
        private ButtonModeSelection _buttonTwoWay;
        [SerializeField]
        private ButtonModeSelection _buttonChallenge;
        [SerializeField]
        private ButtonModeSelection _buttonLoginReward;
        [SerializeField]
        private GameObject _buttonPlay;
        /// <summary>
        /// Optional in the inspector; every use checks it first. It ends up visible only after a
        /// ghost-race selection.
        /// </summary>
        [SerializeField]
        private GameObject _weatherBlockImage;

        [SerializeField]
        private StringLanguageSettings _loginText;

        private Animator _animator;
        private eGameMode _gameMode;
        private bool _nightMode = false;
        /// <summary>
        /// Defaults to RaceIA, the same value the one-argument SetButtons stores for non-race
        /// modes.
        /// </summary>
        private eRaceMode _raceMode = eRaceMode.RaceIA;
        /// <summary>
        /// Set by animExit once the exit animation ends; removed by the no-internet popup
        /// callbacks.
        /// </summary>
        private GameObject _loadingScreen;
        /// <summary>
        /// Guards goPlay only; the other handlers ignore it.
        /// </summary>
        private bool _active = true;
        // Use this for initialization
        void Start()
        {
            // The delay lets the rest of Start fill _gameMode and _raceMode before the default
            // selection reads them.
            Invoke("setDefaultOptions", 0.1f);

            // animations
            _animator = GetComponent<Animator>();


            // estamos avisados de algun tutorial
            switch (Configuration.Instance.GameMode.GetFirstPlayMode())
            {
                case (int)Configuration.eFirstPlayMode.Quickmatch:
                    Configuration.Instance.GameMode.setGameMode(eGameMode.Race);
                    Configuration.Instance.GameMode.setRaceMode(eRaceMode.RaceGhostLocal);
                    break;
                case (int)Configuration.eFirstPlayMode.Training:
                    Configuration.Instance.GameMode.setGameMode(eGameMode.Race);
                    Configuration.Instance.GameMode.setRaceMode(eRaceMode.RaceIA);
                    break;
                case (int)Configuration.eFirstPlayMode.Oneway:
                    Configuration.Instance.GameMode.setGameMode(eGameMode.OneWay);
                    break;
                case (int)Configuration.eFirstPlayMode.Twoway:
                    Configuration.Instance.GameMode.setGameMode(eGameMode.TwoWay);
                    break;
            }
            _gameMode = Configuration.Instance.GameMode.getGameMode();
            _raceMode = Configuration.Instance.GameMode.getRaceMode();

            ChallengeVersion();
        }

        /// <summary>
        /// Hides the login-reward and challenge buttons at start; the reward amount is written to
        /// the label only when the login-reward button is active.
        /// </summary>
        private void ChallengeVersion()
        {
            _buttonLoginReward.gameObject.SetActive(false);
            _buttonChallenge.gameObject.SetActive(false);

            if (_buttonLoginReward.gameObject.activeSelf)
            {
                _loginText.SetAttribute(ScoresManager.Instance.GetFacebookLoginReward());
            }
        }

        private void InviteToChallengeResult(bool pResult)
        {
            if (pResult)
            {

            }
        }

        /// <summary>
        /// Re-selects the button matching the stored modes. A race mode other than the three listed
        /// selects nothing, and an unlisted game mode falls back to one-way.
        /// </summary>
        private void setDefaultOptions()
        {
            switch (_gameMode)
            {
                case eGameMode.OneWay:
                    goOneWay();
                    break;
                case eGameMode.TwoWay:
                    goTwoWay();
                    break;
                case eGameMode.Race:
                    switch (_raceMode)
                    {
                        case eRaceMode.RaceIA:
                            goOneOnOne();
                            break;
                        case eRaceMode.RaceGhostLocal:
                            goRaceVsGhost();
                            break;
                        case eRaceMode.RaceFBChallenge:
                            goChallenge();
                            break;
                    }
                    break;
                default:
                    goOneWay();
                    break;
            }
        }

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GuiManager.Instance.getIsFrontGui(this.gameObject))
                {
                    goBack();
                }
            }
        }

        #region AnimatedExit

        /// <summary>
        /// Plays the exit animation, waits half the current state's length (e.g. 0.8 s gives 0.4
        /// s), then switches GUI.
        /// </summary>
        IEnumerator animAndChangeGui(string _targetGui)
        {
            _animator.Play("exit");
            float _time = _animator.GetCurrentAnimatorStateInfo(0).length / 2;
            while (_time > 0)
            {
                _time -= Time.deltaTime;
                yield return null;
            }
            GuiManager.Instance.ChangeGui(_targetGui);
        }

        /// <summary>
        /// Uses the same half-length wait, then adds the simple loading overlay instead of
        /// switching, keeping it so a failed connection check can remove it.
        /// </summary>
        IEnumerator animExit()
        {
            _animator.Play("exit");
            float _time = _animator.GetCurrentAnimatorStateInfo(0).length / 2;
            while (_time > 0)
            {
                _time -= Time.deltaTime;
                yield return null;
            }
            _loadingScreen = GuiManager.Instance.AddGui("UiLoadingSimple");
        }

        /// <summary>
        /// Waits until the current state's normalizedTime reaches 1, one full pass of the clip,
        /// before switching.
        /// </summary>
        IEnumerator animNextGui(string _targetGui)
        {
            while (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
            {
                yield return null;
            }
            GuiManager.Instance.ChangeGui(_targetGui);
        }

        #endregion

        /// <summary>
        /// Not guarded by _active, so it can start while another transition is animating.
        /// </summary>
        public void goBack()
        {
            SoundManager.Instance.UiSoundController.playButtonSound();
            GarageBackground _garageBackground = FindObjectOfType<GarageBackground>();

            if (_garageBackground)
            {
                _garageBackground.moveLeft();
                _garageBackground.moveLeft();
            }

            StartCoroutine(animAndChangeGui("UiMotoSelection"));

            JPAnalyticsController.Instance.ButtonPress("goBack");
        }

        /// <summary>
        /// These handlers change only the local selection and highlighting; Configuration is
        /// written later by goPlay or goWeatherSelection.
        /// </summary>
        public void goOneWay()
        {
            SetButtons(eGameMode.OneWay);

        }

        public void goTwoWay()
        {
            SetButtons(eGameMode.TwoWay);
        }

        public void goOneOnOne()
        {
            SetButtons(eGameMode.Race, eRaceMode.RaceIA);
        }

        public void goRaceVsGhost()
        {
            SetButtons(eGameMode.Race, eRaceMode.RaceGhostLocal);

            // SetButtons hides this image, so it has to be shown again after that call.
            if (_weatherBlockImage)
            {
                _weatherBlockImage.SetActive(true);
            }
        }

        public void goChallenge()
        {
            // setChallenge does not touch the weather image, so it is hidden here.
            setChallenge();

            if (_weatherBlockImage)
            {
                _weatherBlockImage.SetActive(false);
            }
        }

        public void goLoginReward()
        {
            // Only the no-connection case is handled here; the popup's callback does nothing.
            Main.Instance.ChallengesWebService.GetInternetConnectionAvailable((bool available) =>
            {
                if (!available)
                {

                    UIGenericPopUp _confirmationPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                    _confirmationPopup.SetProperties(ePopUpType.Warning, Language.LanguageSettings.GetString("txtNoInternetTitle"),
                                                    Language.LanguageSettings.GetString("txtNoInternetDesc"),
                                                    delegate(bool b) { });
                }
            });
        }

        /// <summary>
        /// _advanceToMotoSelection is true for one-way, two-way and ghost race, and false for race
        /// against AI (difficulty selection) and challenge (loadChallengeUI). On the true path,
        /// ghost race goes to goQuickmatch and the others load the game scene directly. _active
        /// stays false unless a failed connection check restores it.
        /// </summary>
        public void goPlay()
        {
            if (_active)
            {
                _active = false;
                bool _advanceToMotoSelection = (_gameMode != eGameMode.Race) || (_gameMode == eGameMode.Race && _raceMode == eRaceMode.RaceGhostLocal);

                Configuration.Instance.GameMode.setGameMode(_gameMode);
                Configuration.Instance.GameMode.setRaceMode(_raceMode);

                if (_advanceToMotoSelection)
                {
                    Configuration.Instance.GameMode.SetFirstPlayModePlayed(false);

                    if (_raceMode == eRaceMode.RaceGhostLocal)
                    {
                        goQuickmatch();
                    }
                    else
                    {
                        GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                        GuiManager.Instance.LoadScene(eScenes.SceneInGame, null);
                    }
                }
                else
                {
                    switch (_raceMode)
                    {
                        case eRaceMode.RaceIA:
                            StartCoroutine(animAndChangeGui("UiDifficultySelection"));
                            break;
                        default:
                            loadChallengeUI();
                            break;
                    }
                }

                UISoundController.Instance.playButtonSound();
                JPAnalyticsController.Instance.ButtonPress("goPlay");
            }
        }

        /// <summary>
        /// Skipped for ghost races because goQuickmatch takes weather and night mode from the
        /// ghost. Not guarded by _active.
        /// </summary>
        public void goWeatherSelection()
        {
            if ((_gameMode != eGameMode.Race) || (_gameMode == eGameMode.Race && _raceMode != eRaceMode.RaceGhostLocal))
            {
                Configuration.Instance.GameMode.setGameMode(_gameMode);
                Configuration.Instance.GameMode.setRaceMode(_raceMode);

                StartCoroutine(animAndChangeGui("UiWeatherSelection"));

                JPAnalyticsController.Instance.ButtonPress("goWeatherSelection");
            }
        }

        /// <summary>
        /// Non-race modes store RaceIA as their race mode.
        /// </summary>
        private void SetButtons(eGameMode mode)
        {
            SetButtons(mode, eRaceMode.RaceIA);
        }

        /// <summary>
        /// Highlights the one button matching the mode pair, deselects challenge and hides the
        /// weather image. The analytics name is "set" plus the mode, with "_" and the race mode
        /// appended for races: OneWay gives "setOneWay", and a ghost race gives
        /// "setRace_RaceGhostLocal".
        /// </summary>
        private void SetButtons(eGameMode mode, eRaceMode racemode)
        {
            GuiManager.Instance.FirstGui = "UiMotoSelection";

            if (_weatherBlockImage)
            {
                _weatherBlockImage.SetActive(false);
            }

            _buttonOneOnOne.selectButton((mode == eGameMode.Race && racemode == eRaceMode.RaceIA));
            _buttonOnWay.selectButton((mode == eGameMode.OneWay));
            _buttonTwoWay.selectButton((mode == eGameMode.TwoWay));
            if (_buttonRaceVsGhost)
            {
                _buttonRaceVsGhost.selectButton((mode == eGameMode.Race && racemode == eRaceMode.RaceGhostLocal));
            }
            if (_buttonChallenge)
            {
                _buttonChallenge.selectButton(false);
            }
            _gameMode = mode;
            _raceMode = racemode;

            string btn_name = "set" + mode.ToString();

            if (mode == eGameMode.Race)
            {
                btn_name += "_" + racemode;
            }

            JPAnalyticsController.Instance.ButtonPress(btn_name);
            UISoundController.Instance.playScrollSound();
        }

        /// <summary>
        /// Like SetButtons, checks _buttonRaceVsGhost and _buttonChallenge for null; only the
        /// challenge button is shown selected.
        /// </summary>
        private void setChallenge()
        {
            // SetButtons puts moto selection here; the challenge selection sets the challenge
            // screen instead.
            GuiManager.Instance.FirstGui = "UiChallenge";

            _buttonOneOnOne.selectButton(false);
            _buttonOnWay.selectButton(false);
            _buttonTwoWay.selectButton(false);
            if (_buttonRaceVsGhost)
            {
                _buttonRaceVsGhost.selectButton(false);
            }
            if (_buttonChallenge)
            {
                _buttonChallenge.selectButton(true);
            }
            _gameMode = eGameMode.Race;
            _raceMode = eRaceMode.RaceFBChallenge;

            string btn_name = "go" + eGameMode.Race.ToString();
            btn_name += "_" + _raceMode;

            JPAnalyticsController.Instance.ButtonPress("btn_setChallenge");
            UISoundController.Instance.playScrollSound();
        }

        /// <summary>
        /// Starts the exit animation and loading overlay while setup runs: clears any challenge,
        /// sets the quickmatch level from the current bike's category, and copies weather and night
        /// mode from the first ghost at that level.
        /// </summary>
        private void goQuickmatch()
        {
            StartCoroutine(animExit());

            Main.Instance.GhostBikeManager.SetNoChallenge();

            eBikeCategory category = PrefabsList.Instance.getBike(Configuration.Instance.Bike.GetBike()).GetComponent<CarController>().BikeCategory;
            Configuration.Instance.GameMode.SetQuickmatchLevel(category);

            // Indexing [0] requires at least one ghost for this opponent number and category.
            GhostBike ghost = Main.Instance.GhostBikeManager.GetGhostBikes(Configuration.Instance.GameMode.GetQuickmatchOpponentNumber(), category)[0];
            Configuration.Instance.Weather.setWeather(ghost.Weather, false, true, false);
            Configuration.Instance.Weather.setNightMode(ghost.Night, false, true, false);

            // With a connection, the first-quickmatch flag is stored and the searching-players
            // screen is shown; its completion callback loads the game scene. Without one, a
            // warning popup's callback removes the loading overlay and replays this screen's
            // animation, and _active is restored so Play works again.
            Main.Instance.ChallengesWebService.GetInternetConnectionAvailable((bool available) => {
                if (available)
                {
                    PlayerPrefs.SetInt("first_quickmatch_played", 1);
                    GuiManager.Instance.ChangeGui(Configuration.Instance.GetUiSearchingPlayersName()).GetComponent<UiSearchingPlayers>().SetProperties(5f, 8f, () =>
                    {
                        string name = Configuration.Instance.GetPlayerName();
                        GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                        GuiManager.Instance.LoadScene(eScenes.SceneInGame, null);
                    });

                }
                else
                {
                    UIGenericPopUp _confirmationPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                    _confirmationPopup.SetProperties(ePopUpType.Warning, Language.LanguageSettings.GetString("txtNoInternetTitle"),
                                                    Language.LanguageSettings.GetString("txtNoInternetDesc"),
                                                    (bool yes) =>
                                                    {
                                                        GuiManager.Instance.DestroyGui(_loadingScreen);
                                                        _animator.Play("ui_mode_selection");
                                                    });
                    _active = true;
                }
            });
        }

        /// <summary>
        /// Starts the exit animation and overlay, then checks the connection; only the
        /// no-connection case is handled here, by restoring the screen and _active.
        /// </summary>
        private void loadChallengeUI()
        {

            StartCoroutine(animExit());

            Main.Instance.ChallengesWebService.GetInternetConnectionAvailable((bool available) => {
                if (!available)
                {
                    UIGenericPopUp _confirmationPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                    _confirmationPopup.SetProperties(ePopUpType.Warning, Language.LanguageSettings.GetString("txtNoInternetTitle"),
                                                    Language.LanguageSettings.GetString("txtNoInternetDesc"),
                                                    (bool yes) => {
                                                        GuiManager.Instance.DestroyGui(_loadingScreen);
                                                        _animator.Play("ui_mode_selection");
                                                    });
                    _active = true;
                }
            });
        }

        /// <summary>
        /// Notification popup with no callback; the body appends the login-reward requirement on a
        /// new line prefixed with " -".
        /// </summary>
        public void ChallengeLockedPopup()
        {
            UIGenericPopUp _confirmationPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
            _confirmationPopup.SetProperties(ePopUpType.Notification, Language.LanguageSettings.GetString("txtToUnlockTitle"),
                                                Language.LanguageSettings.GetString("txtToUnlockDesc") + "\n -" + Language.LanguageSettings.GetString("txtLoginToGetRewardTitle"),
                                                null);
        }
    }
}
