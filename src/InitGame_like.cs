/*
 * Boot script. It keeps the screen awake, resets the time scale and initialises the wrapper, then
 * a coroutine sets up cross-promotion, assets, sound, analytics, notifications, starter packs and
 * stored bike and driver choices. Finally it loads the menu scene asynchronously and activates it
 * once loading is ready. LoginGPS and GetPlayerStatType call their callbacks immediately, so the
 * menu load starts within the same coroutine step.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using AdsBehaviour;
using BxLib.BxUtils;
using Facebook.Unity;
using BxLib.Social;

public class InitGame_like : MonoBehaviour
{
    bool _wait;

    AsyncOperation _loadSceneOperation;

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Restores normal game speed in case a previous scene left it scaled.
        Time.timeScale = 1;

        BxWrapper.Instance.Init();
        Debug.Log("BxWrapper.Instance.OnLoaded(LoadGame)");
        LoadGame();
    }

    void LoadGame()
    {
        StartCoroutine(iLoadGame());
    }

    IEnumerator iLoadGame()
    {
        Debug.Log("BxWrapper.Instance.OnLoaded(LoadGame) callback");
        // Waits one frame after Start before the rest of the setup.
        yield return null;
        // Init crosspromotion
        BxLib.BxAds.CrossPromotion.CrossPromotionManager.GetInstance().SetAds(BxWrapper.Instance.GetCrossPromotionString());

        // Todos los otros Loads se llaman en Gui global y sus hijos
        PrefabsList.Instance.LoadAssets(() =>
        {
            SoundManager.Instance.Init();
        });

        JPAnalyticsController.Instance.Init();
        CheckSegmentID();
        CheckNotification();
        NotificationSchedduler.Instance.Init();

        Configuration.Instance.Pushiap.InitStarterPacks();

        // Clears the first-play flag once more than one game has been played.
        if (Configuration.Instance.GameMode.GetGamesPlayed() > 1)
            Configuration.Instance.GameMode.SetFirstPlayModePlayed(false);

        Configuration.Instance.Bike.LastViewedBike = Configuration.Instance.Bike.GetBike();
        Configuration.Instance.LastDriverViewed = Configuration.Instance.getDriverType();

        LoginGPS((bool success) =>
        {
            Debug.Log("LoginGPS finished");
            GetPlayerStatType(() =>
            {
                StartCoroutine(iLoadMainMenu());
            });
        });
        yield break;
    }

    void CheckNotification()
    {
        string notificationType = FirebaseManager.Instance.Messaging.GetOpenedFromNotification("NotificationType");
        // Only a non-empty notification type is reported to analytics.
        if (notificationType != null && notificationType != string.Empty)
        {
            FirebaseManager.Instance.Analytics.SendEvent("OpenFromNotification", "NotificationId", notificationType);
        }
    }

    /// <summary>
    /// Reports success at once without doing any login work.
    /// </summary>
    public void LoginGPS(LoginDelegate callback)
    {
        callback(true);
    }

    void GetPlayerStatType(Action callback)
    {
        callback();
    }

    /// <summary>
    /// With activation off, Unity holds async load progress at 0.9. The loop waits for that, waits
    /// one more frame, then allows the switch. InitAdsEnabled runs right after, before the new
    /// scene is necessarily active.
    /// </summary>
    IEnumerator iLoadMainMenu()
    {
        string scene = eScenes.SceneMenu.ToString();
        Debug.Log("iLoadMainMenu");
        _loadSceneOperation = SceneManager.LoadSceneAsync(scene);
        _loadSceneOperation.allowSceneActivation = false;
        while (_loadSceneOperation.progress < 0.9f)
        {
            yield return null;
        }
        yield return null;

        _loadSceneOperation.allowSceneActivation = true;

        Configuration.Instance.InitAdsEnabled();

        yield break;
    }

    /// <summary>
    /// Only the two challenge notification types change the first screen; any other value leaves
    /// FirstGui as it is.
    /// </summary>
    void SetFirstGui(string notificationType)
    {
        if(notificationType=="NotificationChallenged" || notificationType == "NotificationChallengeFinished")
            GuiManager.Instance.FirstGui = "UiChallenge";
    }

    /// <summary>
    /// Runs only when the experiment id differs from the one last stored. The first time this
    /// happens for a player who already has tutorial progress or a bike, the A/B flag is switched
    /// off permanently, and the event is then sent as "SegmentId_default_old". A fresh player keeps
    /// the flag and sends "SegmentId_" plus the new id. Setting segment_id_checked stops later id
    /// changes from switching the flag off.
    /// </summary>
    public void CheckSegmentID()
    {
        string segmentId = BxWrapper.Instance.GetStringProperty("experiment_id", "default");
        string lastSegmentId = PlayerPrefs.GetString("last_experiment_id", "not_set");
        if (segmentId != lastSegmentId)
        {
            bool segmentIdChecked = PlayerPrefs.GetInt("segment_id_checked", 0) == 1;
            bool hasBoughtSomething = Configuration.Instance.GetTutorialState() != 0  || MyStore.Instance.GetAnyBikeBought();
            bool abTestActive = PlayerPrefs.GetInt("test_ab_active", 1) == 1;

            if (!segmentIdChecked && hasBoughtSomething)
            {
                PlayerPrefs.SetInt("test_ab_active", 0);
                abTestActive = false;
            }

            PlayerPrefs.SetInt("segment_id_checked", 1);
            PlayerPrefs.SetString("last_experiment_id", segmentId);
            if (!abTestActive)
            {
                segmentId = "default_old";
            }
            FirebaseManager.Instance.Analytics.SendEvent("SegmentId_" + segmentId);
            if (Main.Instance.DebugTools)
                Debug.Log("SendEvent Segment ID " + segmentId);
        }
    }
}
