/*
 * Holds a URL string, exposed through Url, and an initialized flag that Init sets; each other
 * method checks that flag first.
 */
using UnityEngine;

public class FirebaseDynamicLinksManager_like : MonoBehaviour
{

    private string _url;

    /// <summary>
    /// Init sets it to true, and no method in this class sets it back.
    /// </summary>
    private bool _initialized = false;

    public string Url
    {
        get
        {
            return this._url;
        }
        set
        {
            this._url = value;
        }
    }

    public void Init()
    {
        this._initialized = true;
    }

    private void OnDynamicLink(object sender, System.EventArgs args)
    {
        if (this._initialized)
        {
        }
    }

    void OnDestroy()
    {
        if (this._initialized)
        {
        }
    }

    public void CreateLongDynamicLink(string pUserId, string pTitle, string pDescription)
    {
        if (this._initialized)
        {
        }
    }

    private void createShortDynamicLink()
    {
        if (this._initialized)
        {

        }
    }
}
