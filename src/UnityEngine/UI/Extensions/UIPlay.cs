/*
 * Runs the main menu screen. On start it requests a full-screen ad, shows how many quests are
 * active with a live countdown for the one that expires soonest, and then either offers a starter
 * pack (when the app was opened from that notification) or considers the daily gift. The button
 * handlers share the _active flag so that only one of them acts at a time. Screen-changing buttons
 * leave it false because the menu is replaced, while share, rate and a cancelled exit set it back
 * to true. Screen changes go through animAndChangeGui, which plays the exit animation before
 * asking GuiManager to switch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UI;

namespace UnityEngine.UI.Extensions
{
    public class UiPlay : MonoBehaviour
    {

        [SerializeField]
        private GameObject _questContainer;
        [SerializeField]
        private GameObject _questCountContainer;
        [SerializeField]
        private Text _questText;
        [SerializeField]
        private Text _questCountText;
        [SerializeField]
        private Image _questIcon;
        [SerializeField]
        private Image _gpgConected;
        /// <summary>
        /// Accepted Google Play Games quest with the least time left, chosen by GetQuestCallback;
        /// its IconUrl is what DownloadImage fetches.
        /// </summary>
        private GooglePlayGames.BasicApi.Quests.IQuest _lessTimeQuest;
        /// <summary>
        /// Activated local quest with the nearest expiration, chosen by showQuestCount and re-read
        /// every frame by updateTimeString.
        /// </summary>
        private Quest _lessTimeLocalQuest;
        /// <summary>
        /// Remaining time of the chosen quest; Start resets it to zero, and the first activated
        /// quest always replaces it because the chosen-quest null check succeeds before the
        /// comparison is used.
        /// </summary>
        private TimeSpan _questTime;
        /// <summary>
        /// Not reset between scans, so showQuestCount and GetQuestCallback both add to the same
        /// count; _initialized turns true once either finds a quest and gates the quest panels.
        /// </summary>
        private int _questCount;
        private bool _initialized;

        private Animator _animator;

        /// <summary>
        /// Cleared when a guarded button starts acting so that repeated taps during the exit
        /// animation cannot start a second transition.
        /// </summary>
        private bool _active = true;

        void Awake()
        {
            MyAdAndPayTool.ShowFullScreenAd(MyAdAndPayTool.AdShowType.TableScreenAd01, 0, true);
        }

        void Start()
        {
            // Destroying before adding means re-entering the menu replaces an existing test
            // overlay instead of stacking another.
            if (Main.Instance.DebugTools)
            {
                GuiManager.Instance.DestroyGui("UiTest");
                GuiManager.Instance.AddGui("UiTest");
            }

            // Both quest panels start hidden and are shown by showQuestCount only when at least
            // one activated quest exists.
            _questContainer.SetActive(false);
            _questCountContainer.SetActive(false);
            _questTime = TimeSpan.Zero;
            _initialized = false;

            showQuestCount();
            // Keeps the connection indicator refreshed once per second for as long as the
            // coroutine runs.
            StartCoroutine(iSetColorGPGConected());
            _animator = GetComponent<Animator>();

            // The starter-pack offer takes precedence: the daily gift is considered only when no
            // offer was opened.
            if (!ShowStarterFromNotification())
            {
                ShowDailyGift();
            }
        }

        /// <summary>
        /// Walks the local quest list, counting activated quests and keeping the one that expires
        /// soonest. For example, with quests expiring in 3 h and in 40 min, the first is taken
        /// because none is chosen yet; then Compare(3h, 40m) returns 1, so the 40-minute quest
        /// replaces it. If any quest was found, the label, icon and count are filled in and
        /// updateTimeString takes over the label.
        /// </summary>
        private void showQuestCount()
        {
            foreach (Quest q in BxQuestManager.Instance.getQuesets())
            {
                if (q.State == Quest.QuestState.Actived)
                {
                    _questCount++;
                    _initialized = true;

                    TimeSpan time = q.ExpirationTime - DateTime.Now;
                    // Compare returns 1 only when the stored time is strictly longer, so on a tie
                    // the quest seen first is kept.
                    if (_lessTimeLocalQuest == null || TimeSpan.Compare(_questTime, time) == 1)
                    {
                        _lessTimeLocalQuest = q;
                        _questTime = time;
                    }
                }
            }

            if (_initialized)
            {
                string timeString = string.Empty;
                // Shows the two largest units: 1 d 5 h 30 m gives "1D 5H", 2 h 15 m gives "2H
                // 15M", and anything under an hour gives minutes and seconds.
                if (_questTime.Days > 0)
                {
                    timeString = _questTime.Days.ToString() + "D " + _questTime.Hours.ToString() + "H";
                }
                else if (_questTime.Hours > 0)
                {
                    timeString = _questTime.Hours.ToString() + "H " + _questTime.Minutes.ToString() + "M";
                }
                else
                {
                    timeString = _questTime.Minutes.ToString() + "M " + _questTime.Seconds.ToString() + "S";
                }
                _questText.text = timeString;

                _questContainer.SetActive(true);
                _questIcon.sprite = _lessTimeLocalQuest.IconSprite;

                // From the next frame on, this coroutine rewrites the label in its spaced format
                // until the quest expires.
                StartCoroutine(updateTimeString());

                _questCountText.text = _questCount.ToString();
                _questCountContainer.SetActive(true);
            }
        }

        void Update()
        {
            // Escape is also what Unity reports for the Android back button; the exit prompt opens
            // only while this menu is the front GUI.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (GuiManager.Instance.getIsFrontGui(this.gameObject))
                {
                    goExit();
                }
            }
        }

        /// <summary>
        /// The loop has no exit, so it runs until the coroutine is stopped or the component's
        /// object is disabled or destroyed.
        /// </summary>
        private IEnumerator iSetColorGPGConected()
        {
            for (; ; )
            {
                SetColorGPGConected();
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Sets green with no condition; called both by the repeating coroutine and by goConectGPS.
        /// </summary>
        private void SetColorGPGConected()
        {
            _gpgConected.color = Color.green;
        }

        /// <summary>
        /// When the download has no error, builds a sprite from the whole texture with a centred
        /// pivot and 56 pixels per unit, shows the container and sets it as the quest icon. A
        /// download error is skipped silently; an exception while building the sprite is logged.
        /// </summary>
        private IEnumerator DownloadImage(string imageUrl, Sprite sprite, GameObject container)
        {
            WWW www = new WWW(imageUrl);
            // Yielding the WWW object suspends the coroutine until the request completes.
            yield return www;
            if (www.error == null)
            {
                try
                {
                    sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.one * 0.5f, 56f);
                    container.SetActive(true);
                    _questIcon.sprite = sprite;
                }
                catch (Exception ex)
                {
                    Debug.Log("BxAds image download error: " + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Recomputes the remaining time each frame from the chosen local quest, stores it in
        /// _questTime and rewrites the label. Once the remaining time is zero or negative, the loop
        /// ends and the quest panel is hidden.
        /// </summary>
        private IEnumerator updateTimeString()
        {
            TimeSpan _questRemainingTime = _lessTimeLocalQuest.ExpirationTime - DateTime.Now;
            while (_questRemainingTime > TimeSpan.Zero)
            {
                _questRemainingTime = _lessTimeLocalQuest.ExpirationTime - DateTime.Now;
                _questTime = _questRemainingTime;

                string timeString = string.Empty;
                if (_questTime.Days > 0)
                {
                    // Same unit choice as showQuestCount but with spaces, e.g. "1 D 5 H".
                    timeString = _questTime.Days.ToString() + " D " + _questTime.Hours.ToString() + " H";
                }
                else if (_questTime.Hours > 0)
                {
                    timeString = _questTime.Hours.ToString() + " H " + _questTime.Minutes.ToString() + " M";
                }
                else
                {
                    timeString = _questTime.Minutes.ToString() + " M " + _questTime.Seconds.ToString() + " S";
                }
                _questText.text = timeString;

                // Yielding null resumes the loop on the next frame, so the label updates once per
                // frame.
                yield return null;
            }
            _questContainer.SetActive(false);
        }

        /// <summary>
        /// Uses the same nearest-expiration selection as showQuestCount, but over Google Play Games
        /// quests in the Accepted state. The icon comes from the quest's IconUrl through
        /// DownloadImage, which also shows the quest container.
        /// </summary>
        private void GetQuestCallback(List<GooglePlayGames.BasicApi.Quests.IQuest> _questList)
        {
            foreach (var q in _questList)
            {
                if (q.State == GooglePlayGames.BasicApi.Quests.QuestState.Accepted)
                {
                    _questCount++;
                    _initialized = true;

                    TimeSpan time = q.ExpirationTime - DateTime.Now;
                    if (_lessTimeQuest == null || TimeSpan.Compare(_questTime, time) == 1)
                    {
                        _lessTimeQuest = q;
                        _questTime = time;
                    }
                }
            }

            if (_initialized)
            {
                string timeString = string.Empty;
                if (_questTime.Days > 0)
                {
                    timeString = _questTime.Days.ToString() + " D " + _questTime.Hours.ToString() + "H";
                }
                else if (_questTime.Hours > 0)
                {
                    timeString = _questTime.Hours.ToString() + " H " + _questTime.Minutes.ToString() + "M";
                }
                else
                {
                    timeString = _questTime.Minutes.ToString() + " M " + _questTime.Seconds.ToString() + "S";
                }
                _questText.text = timeString;
                StartCoroutine(DownloadImage(_lessTimeQuest.IconUrl, _questIcon.sprite, _questContainer));
                StartCoroutine(updateTimeString());

                _questCountText.text = _questCount.ToString();
                _questCountContainer.SetActive(true);
            }

        }

        /// <summary>
        /// With no stored next time (MinValue), the gift shows only if at least one game was played
        /// this session. Otherwise it shows once the stored time has passed, or when the app was
        /// opened from the daily-gift notification. An unfinished tutorial overrides every case and
        /// suppresses the gift.
        /// </summary>
        private void ShowDailyGift()
        {
            bool _showGift = false;

            var _nextDate = DailyGiftManager.Instance.GetTime();
            if (_nextDate == DateTime.MinValue)
            {
                // si no se encuentra la hora configurada o es la primera vez
                if (Configuration.Instance.GameMode.GamesPlayedSession > 0)
                    _showGift = true;
            }
            else
            {
                if (_nextDate < DateTime.Now)
                    _showGift = true;

                // check push notification
                if (!Configuration.Instance.OpenFromNotificationShowed)
                {
                    // The flag is set before the id is read, so any notification id is consumed
                    // here once, not just the daily-gift one.
                    Configuration.Instance.OpenFromNotificationShowed = true;

                    string _notifId = NotificationsAdapter.GetInstance().GameOpenedFromNotification();
                    if (_notifId == "NotificationDailyGift")
                    {
                        FirebaseManager.Instance.Analytics.SendEvent("OpenFromNotification", "NotificationId", _notifId);
                        _showGift = true;
                    }
                }
            }

            // Checked last so that it cancels a gift chosen by either branch above.
            if (Configuration.Instance.GetTutorialState() != MenuTutorial.eTutorialState.finished)
            {
                _showGift = false;
            }
            if (_showGift)
            {
                GuiManager.Instance.AddGui("UiDailyGift");
            }
        }

        /// <summary>
        /// Returns true only when it opens a starter-pack offer. That requires the app to have been
        /// opened from the starter-pack notification and at least one of the two packs to be
        /// unbought. The shown-flag is set only on a matching id, so a different id is still left
        /// for ShowDailyGift, which Start calls when this returns false.
        /// </summary>
        private bool ShowStarterFromNotification()
        {
            bool _shown = false;

            // check push notification
            if (!Configuration.Instance.OpenFromNotificationShowed)
            {
                string _notifId = NotificationsAdapter.GetInstance().GameOpenedFromNotification();
                if (_notifId == "NotificationStarterPack")
                {
                    Configuration.Instance.OpenFromNotificationShowed = true;
                    FirebaseManager.Instance.Analytics.SendEvent("OpenFromNotification", "NotificationId", _notifId);

                    bool pack1 = MyStore.Instance.FindProduct(eStoreId.StarterPack1).IsBought();
                    bool pack2 = MyStore.Instance.FindProduct(eStoreId.StarterPack2).IsBought();
                    if (!pack1 || !pack2)
                    {
                        _shown = true;
                        eStoreId _iapPack;
                        // After any earlier purchase, pack 2 is offered unless it is owned. With
                        // no purchases, pack 1 is offered unless it is owned. For example, with no
                        // purchases and neither pack owned, pack 1 is offered.
                        if (MyStore.Instance.GetIapBought())
                        {
                            if (!pack2) _iapPack = eStoreId.StarterPack2;
                            else _iapPack = eStoreId.StarterPack1;
                        }
                        else
                        {
                            if (pack1) _iapPack = eStoreId.StarterPack2;
                            else _iapPack = eStoreId.StarterPack1;
                        }
                        GuiManager.Instance.AddGui("UiPushIap").GetComponent<UiPushIap>().SetPack(_iapPack, buyStarterCallback, true);
                    }
                }
            }

            return _shown;
        }

        /// <summary>
        /// Only a true result leaves the menu for moto selection; false keeps this screen.
        /// </summary>
        void buyStarterCallback(bool p)
        {
            if (p)
            {
                GuiManager.Instance.ChangeGui("UiMotoSelection");
            }
        }

        #region AnimatedExit

        /// <summary>
        /// Waits one frame after Play so the state info reflects the exit state, then counts half
        /// its length down with deltaTime before switching. For example, a 1 s clip switches after
        /// about 0.5 s.
        /// </summary>
        IEnumerator animAndChangeGui(string _targetGui)
        {
            _animator.Play("exit");
            yield return null;
            float _time = _animator.GetCurrentAnimatorStateInfo(0).length / 2;
            while (_time > 0)
            {
                _time -= Time.deltaTime;
                yield return null;
            }
            GuiManager.Instance.ChangeGui(_targetGui);
        }

        #endregion

        /// <summary>
        /// Like goQuests, goAchievements and goLeaderboard, this clears _active and never restores
        /// it, since the menu is replaced when the animation ends.
        /// </summary>
        public void goConfiguration()
        {
            if (_active)
            {
                _active = false;
                UISoundController.Instance.playButtonSound();

                StartCoroutine(animAndChangeGui("UiGameOptions"));

                JPAnalyticsController.Instance.ButtonPress("Configuration");
            }
        }

        public void goQuests()
        {
            if (_active)
            {
                _active = false;
                UISoundController.Instance.playButtonSound();

                StartCoroutine(animAndChangeGui("UiQuest"));

                JPAnalyticsController.Instance.ButtonPress("goQuests");
            }
        }

        public void goAchievements()
        {
            if (_active)
            {
                _active = false;
                UISoundController.Instance.playButtonSound();

                StartCoroutine(animAndChangeGui("UiAchievements"));

                JPAnalyticsController.Instance.ButtonPress("goAchievements");
            }
        }

        public void goLeaderboard()
        {
            if (_active)
            {
                _active = false;
                UISoundController.Instance.playButtonSound();

                StartCoroutine(animAndChangeGui("UiLeaderboards"));

                JPAnalyticsController.Instance.ButtonPress("goLeaderboard");
            }
        }

        /// <summary>
        /// Checks _active without clearing it, so it does not block other buttons; it only
        /// reapplies the indicator color.
        /// </summary>
        public void goConectGPS()
        {
            if (_active)
            {
                UISoundController.Instance.playButtonSound();

                SetColorGPGConected();
                JPAnalyticsController.Instance.ButtonPress("goConectGPS");
            }
        }

        /// <summary>
        /// _active is cleared and restored within the same call, so this button blocks nothing
        /// afterwards.
        /// </summary>
        public void goShare()
        {
            if (_active)
            {
                _active = false;
                UISoundController.Instance.playButtonSound();

                BxWrapper.Instance.Share("", "Hey! I'm playing Moto Traffic Race. Get your motorcycle and let's ride!");

                JPAnalyticsController.Instance.ButtonPress("goShare");
                _active = true;
            }
        }

        /// <summary>
        /// Sets _active back once pressed, so the menu's other guarded buttons stay usable.
        /// </summary>
        public void goRate()
        {
            if (_active)
            {
                _active = false;
                UISoundController.Instance.playButtonSound();
                JPAnalyticsController.Instance.ButtonPress("goRate");
                _active = true;
            }
        }

        /// <summary>
        /// Nudges the garage background, then picks between the demo first race and the normal
        /// flow. While the demo race is unfinished, it is marked finished and skipped if any bike
        /// was bought, the app came from a dynamic link, or the remote demo_race_mode is 0.
        /// Otherwise a welcome popup is shown whose callback FirstRace starts the demo.
        /// </summary>
        public void goPlay()
        {
            if (_active)
            {
                _active = false;
                UISoundController.Instance.playButtonSound();

                GarageBackground _garageBackground = FindObjectOfType<GarageBackground>();

                if (_garageBackground)
                {
                    _garageBackground.moveRight();
                }

                bool _mustShowFirstRace = false;

                if (Configuration.Instance.GameMode.GetDemoRaceFinished() == false)
                {
                    bool _buyBikeByPass = MyStore.Instance.GetAnyBikeBought();
                    bool _DynamicLink_CarBuyByPass = Configuration.Instance.OpenFromDynamicLink;
                    // The fallback passed here is also 0, so when the property is missing the demo
                    // race is skipped.
                    bool _firebaseConditionForceFirstRace = (BxWrapper.Instance.GetIntProperty("demo_race_mode", 0) == 0);
                    if (_buyBikeByPass || _DynamicLink_CarBuyByPass || _firebaseConditionForceFirstRace)
                        Configuration.Instance.GameMode.SetDemoRaceFinished();
                    else
                    {
                        _mustShowFirstRace = true;
                        UIGenericPopUp _confirmationPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                        _confirmationPopup.SetProperties(ePopUpType.Notification, Language.LanguageSettings.GetString("txtTutorialTitle"),
                                                        Language.LanguageSettings.GetString("txtWelcomeDesc") + "\n" + Language.LanguageSettings.GetString("txtFirstBike"),
                                                        FirstRace);
                    }
                }

                if (!_mustShowFirstRace)
                {
                    // The character-selection tutorial step goes to character selection instead of
                    // moto selection.
                    string gui_name = "UiMotoSelection";

                    if (Configuration.Instance.GetTutorialState() == MenuTutorial.eTutorialState.eCharacterSelection)
                        gui_name = "UiCharacterSelection";

                    StartCoroutine(animAndChangeGui(gui_name));
                }

                JPAnalyticsController.Instance.ButtonPress("Play");
            }
        }

        /// <summary>
        /// Not guarded by _active, so the controls tutorial can open even while a transition runs.
        /// </summary>
        public void goTutorial()
        {
            UISoundController.Instance.playButtonSound();
            GuiManager.Instance.AddGui("UiTutorialControls");
            JPAnalyticsController.Instance.ButtonPress("Tutorial");
        }

        /// <summary>
        /// Both branches open a confirmation whose answer goes to Exit. With ads enabled, the
        /// dedicated exit popup is used and a native ad is shown alongside it.
        /// </summary>
        public void goExit()
        {
            if (_active)
            {
                _active = false;
                UISoundController.Instance.playButtonSound();

                if (BxWrapper.Instance.IsAdsEnabled())
                {
                    UIGenericPopUp _confirmationPopup = GuiManager.Instance.AddGui("UiExit").GetComponent<UIGenericPopUp>();
                    _confirmationPopup.SetProperties(ePopUpType.Desition, Language.LanguageSettings.GetString("txtExitGame"), Language.LanguageSettings.GetString("txtExitGameDescription"), Exit);
                    BxWrapper.Instance.ShowNativeAd();
                }
                else
                {
                    UIGenericPopUp _confirmationPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                    _confirmationPopup.SetProperties(ePopUpType.Desition, Language.LanguageSettings.GetString("txtExitGame"), Language.LanguageSettings.GetString("txtExitGameDescription"), Exit);
                }
            }
        }

        /// <summary>
        /// Applies the demo game and race modes stored in Configuration, ignoring the popup's
        /// answer. For a ghost race it sets the quickmatch level from a fixed bike's category and
        /// takes the first ghost, so that list must not be empty. It then shows the loading tips
        /// and loads the game scene.
        /// </summary>
        private void FirstRace(bool value)
        {
            eGameMode _demoGameMode = Configuration.Instance.GameMode.GetDemoGameMode();
            eRaceMode _demoRaceMode = Configuration.Instance.GameMode.GetDemoRameMode();

            Configuration.Instance.GameMode.setGameMode(_demoGameMode);
            Configuration.Instance.GameMode.setRaceMode(_demoRaceMode);

            if (_demoGameMode == eGameMode.Race && _demoRaceMode == eRaceMode.RaceGhostLocal)
            {
                eBikeCategory category = PrefabsList.Instance.getBike(eBike.BmwR1200).GetComponent<CarController>().BikeCategory;
                Configuration.Instance.GameMode.SetQuickmatchLevel(category);

                GhostBike ghost = Main.Instance.GhostBikeManager.GetGhostBikes(Configuration.Instance.GameMode.GetQuickmatchOpponentNumber(), category)[0];
            }

            GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
            GuiManager.Instance.LoadScene(eScenes.SceneInGame, null);
        }

        /// <summary>
        /// Confirming hands quitting to BxWrapper with ExitCallback. Cancelling hides the native ad
        /// and re-enables the guarded buttons.
        /// </summary>
        private void Exit(bool exit)
        {
            if (exit)
            {
                BxWrapper.Instance.OnApplicationExit(ExitCallback);
            }
            else
            {
                BxWrapper.Instance.HideNativeAd();
                _active = true;
            }
        }

        private void ExitCallback()
        {
            Application.Quit();
        }
    }
}
