/*
 * Keeps a single instance. The first one to wake stores itself in Instance and initializes
 * messaging, analytics and dynamic links in that order, while any later copy destroys its own
 * GameObject. Disable turns off analytics only.
 */
using UnityEngine;

public class FirebaseManager : MonoBehaviour {

    private static FirebaseManager _instance;

    public static FirebaseManager Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// All three must be assigned before Awake, since InitializeFirebase calls Init on each of
    /// them.
    /// </summary>
    public FirebaseMessagingManager Messaging;
    public FirebaseAnalyticsManager_like Analytics;
    public FirebaseDynamicLinksManager_like DynamicLinks;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            InitializeFirebase();
        }
        else
        {
            Destroy(gameObject);
        }

    }

    public void Disable()
    {
        this.Analytics.Disable();
    }

    public void Init(System.Action callback)
    {
    }

    void InitializeFirebase()
    {
        Debug.Log("FirebaseManager.Instance.Messaging.Init();");
        this.Messaging.Init();

        Debug.Log("FirebaseManager.Instance.Analytics.Init();");
        this.Analytics.Init();

        Debug.Log("FirebaseDynamicLinksManager.Init();");
        this.DynamicLinks.Init();

        Debug.Log("Firebase Init finished");
    }
}
