 /*
  * Gates every analytics call on a flag that Init sets and Disable clears. While the flag is set,
  * the login, progress, score and group-join methods and the one-argument SendEvent write a line
  * to the Unity log.
  */
 using UnityEngine;

public class FirebaseAnalyticsManager_like : MonoBehaviour {

    /// <summary>
    /// False until Init runs, so calls made before it, or after Disable, are ignored.
    /// </summary>
    private bool _initialized = false;

	public void Init()
    {
        this._initialized = true;
    }

    public void Disable()
    {
        this._initialized = false;
    }
    
    public void AnalyticsLogin()
    {
        if(this._initialized)
            Debug.Log("Logging a login event.");
    }

    public void AnalyticsProgress()
    {
        if (this._initialized)
            Debug.Log("Logging a progress event.");
    }

    public void AnalyticsScore(int pScore)
    {
        if (this._initialized)
            Debug.Log("Logging a post-score event.");
    }

    public void AnalyticsGroupJoin()
    {
        if (this._initialized)
            Debug.Log("Logging a group join event.");
    }

    public void SendEvent(string pEvent, string name, string value)
    {
        if (this._initialized)
        {
        }
    }

    public void SendEvent(string pEvent, string name, float value)
    {
        if (this._initialized)
        {
        }
    }

    public void SendEvent(string pEvent, string name, float value, string name2, string value2)
    {
        if (this._initialized)
        {
        }
    }

    public void SendEvent(string pEvent, string name, string value, string name2, string value2, string name3, int value3)
    {
        if (this._initialized)
        {
        }
    }

    public void SendEvent(string pEvent)
    {
        if(this._initialized)
        {
            // Only the event name is logged, after a FirebaseAnalytics prefix.
            Debug.Log("FirebaseAnalytics: " + pEvent);
        }
    }
}
