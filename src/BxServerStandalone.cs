/*
 * Downloads a remote configuration text from `_url` and stores its entries in PlayerPrefs, then
 * serves them back as int or string properties. `Initialize` starts a coroutine that runs the
 * blocking HTTP request on a worker thread and polls it once per frame. When the thread ends, the
 * coroutine parses the '#'-separated reply and writes each recognised entry. The static fetch flag
 * is shared between the main thread and the worker thread, and it allows only one fetch at a time
 * across all instances. The getters read what earlier parses stored, so before the first fetch
 * ends they return the defaults.
 */
using System;
using UnityEngine;
using System.Threading;
using System.Net;
using System.IO;
using System.Linq;

public class BxServerStandalone : MonoBehaviour
{
    /// <summary>
    /// Set on the main thread when a fetch starts and cleared by the worker thread when the request
    /// ends, whether it succeeded or failed.
    /// </summary>
    private static bool m_isFetching;
    /// <summary>
    /// Set once a reply has been parsed, including an empty reply from a failed request.
    /// </summary>
    private static bool m_requestFinished;
    [SerializeField] private string _url = string.Empty;

    /// <summary>
    /// The first slot holds the entry type token and the second holds the key, so int entry "lives"
    /// is stored as "rmcfg_setprop_lives".
    /// </summary>
    private static string playerPrefFormat = "rmcfg_{0}_{1}";
    private static string intProp = "setprop";
    private static string stringProp = "setstringprop";
    private static string shouldConsentKey = "should_consent_gdpr";

    private static System.Collections.IEnumerator HttpWebRequestRoutine(string url)
    {
        // A call made while another fetch is running ends at once and writes nothing.
        if (!m_isFetching)
        {
            string response = string.Empty;
            m_isFetching = true;

            // The lambda writes the captured local through the out parameter, and that local is
            // read only after the thread has stopped.
            var thread = new Thread(() => HttpWebRequest(url, out response));
            thread.Start();
            // Yields one frame at a time so the main thread never blocks on the request.
            while (thread.IsAlive)
            {
                yield return null;
            }

            // Runs on the coroutine's thread, the main thread, because PlayerPrefs is written from
            // here.
            ParseHTTPResult(response);

        }

        yield break;
    }

    private static void HttpWebRequest(string url, out string response)
    {
        // ServicePointManager is a static setting, so this callback applies to every later request
        // in the process that goes through it.
        System.Net.ServicePointManager.ServerCertificateValidationCallback = MyRemoteCertificateValidationCallback;
        try
        {
            var httpWebRequest = (HttpWebRequest) WebRequest.Create(url);
            // 45000 ms is 45 seconds for the whole request.
            httpWebRequest.Timeout = 45000;

            using (var httpResponse = (HttpWebResponse) httpWebRequest.GetResponse())
            using (var stream = httpResponse.GetResponseStream())
            using (var streamReader = new StreamReader(stream))
            {
                response = streamReader.ReadToEnd();
            }

        }
        catch (Exception)
        {
            // Any failure, such as a timeout, an error status thrown by GetResponse or a rejected
            // certificate, yields an empty reply, which the parser turns into no stored entries.
            response = string.Empty;
        }

        m_isFetching = false;
    }

    private static bool MyRemoteCertificateValidationCallback(object sender,
        System.Security.Cryptography.X509Certificates.X509Certificate certificate,
        System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        // Returns true when there are no policy errors, and also when the only chain problems are
        // an unknown revocation status.
        bool isOk = true;
        // If there are errors in the certificate chain, look at each error to determine the cause.
        if (sslPolicyErrors != System.Net.Security.SslPolicyErrors.None)
        {
            // A host name mismatch or a missing server certificate is rejected before the chain is
            // examined.
            if ((sslPolicyErrors & (System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch | System.Net.Security.SslPolicyErrors.RemoteCertificateNotAvailable)) != System.Net.Security.SslPolicyErrors.None)
            {
                return false;
            }
            for (int i = 0; i < chain.ChainStatus.Length; i++)
            {
                // For every chain status other than unknown revocation, the chain is rebuilt with
                // online revocation checks over the entire chain and a one-minute retrieval limit,
                // and any failed build makes the result false.
                if (chain.ChainStatus[i].Status != System.Security.Cryptography.X509Certificates.X509ChainStatusFlags.RevocationStatusUnknown)
                {
                    chain.ChainPolicy.RevocationFlag = System.Security.Cryptography.X509Certificates.X509RevocationFlag.EntireChain;
                    chain.ChainPolicy.RevocationMode = System.Security.Cryptography.X509Certificates.X509RevocationMode.Online;
                    chain.ChainPolicy.UrlRetrievalTimeout = new TimeSpan(0, 1, 0);
                    chain.ChainPolicy.VerificationFlags = System.Security.Cryptography.X509Certificates.X509VerificationFlags.NoFlag;
                    bool chainIsValid = chain.Build((System.Security.Cryptography.X509Certificates.X509Certificate2)certificate);
                    if (!chainIsValid)
                    {
                        isOk = false;
                    }
                }
            }
        }
        return isOk;
    }

    private static void ParseHTTPResult(string result)
    {
        // Example: "setprop#lives#3#should_consent_gdpr#1" stores "3" under "rmcfg_setprop_lives"
        // and "1" under "ShouldConsentGDPR".
        string[] props = result.Split('#');
        string[] acceptedTypes = { stringProp, intProp };

        for (int i = 0; i < props.Length; ++i)
        {
            if (props[i] == shouldConsentKey)
            {
                // The token after the consent marker is taken as its value, and the loop then
                // resumes after it.
                ++i;
                PlayerPrefs.SetString("ShouldConsentGDPR", props[i]);
            }
            else if (acceptedTypes.Contains(props[i]))
            {
                string type = props[i];
                ++i;
                string key = props[i];
                ++i;
                string value = props[i];
                // Type, key and value are consumed as three tokens, so "setstringprop#name#Bob" is
                // stored as "rmcfg_setstringprop_name" = "Bob".
                PlayerPrefs.SetString(string.Format(playerPrefFormat, type, key), value);
            }
        }

        m_requestFinished = true;
    }

    public void Initialize()
    {
        Debug.Log("BxServerStandalone.Initialize()");
        StartCoroutine(HttpWebRequestRoutine(_url));
    }

    public int GetIntProperty(string key, int defaultValue)
    {
        // Int entries are stored as strings, so the default is passed in its string form for the
        // case where the key is absent.
        string v = PlayerPrefs.GetString(string.Format(playerPrefFormat, intProp, key), defaultValue.ToString());
        int value;
        // A stored value that is not a valid int, such as "abc", also yields defaultValue.
        if (!int.TryParse(v, out value))
        {
            value = defaultValue;
        }

        return value;
    }

    public string GetStringProperty(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(string.Format(playerPrefFormat, stringProp, key), defaultValue);
    }
}
