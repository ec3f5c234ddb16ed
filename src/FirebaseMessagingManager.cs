/*
 * Sends push notifications by building a JSON message and posting it over HTTP. Once Init has set
 * the flag, SendNotification starts the FirebaseNotification coroutine. The coroutine puts the
 * body, title and an optional sound and tag under notification, and adds the receiver token, a
 * high or normal priority and any custom data. It posts the result as UTF-8 JSON with content-type
 * and authorization headers. The device token is read back from PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using VELMENIX.Util;
using System;


/// <summary>
/// THIS NOTIFICATION JUST SENDS A FULL MESSAGE NOTIFICATION TO A TOKEN
/// </summary>
public class FirebaseMessagingManager : MonoBehaviour
{

    private bool _initialized = false;


    public Dictionary<string, string> dataReceived = new Dictionary<string, string>();

    public void Init()
    {
        this._initialized = true;
    }

    public string GetOpenedFromNotification(string key)
    {
        return string.Empty;
    }

    public void SendNotification(
        IDictionary<string, string> MessageData,
        string recieverToken,
        string title,
        string description,
        string tag = "",
        bool highPriority = true)
    {
        if (this._initialized)
        {
            Debug.Log("SendNotification " + description + " to " + recieverToken);
            StartCoroutine(this.FirebaseNotification(MessageData, recieverToken, title, description, tag, highPriority));
        }
    }

    public IEnumerator FirebaseNotification(IDictionary<string, string> MessageData, string token, string title, string description, string tag, bool highPriority = true)
    {
        if (this._initialized)
        {
            string url = string.Empty; //FCM URL

            JSONNode notification = new JSONObject();
            notification["body"] = description;
            notification["title"] = title;

            // A high-priority message also carries an empty sound field, and an empty tag leaves
            // the tag field out.
            if (highPriority)
                notification["sound"] = string.Empty;

            if (tag != string.Empty)
                notification["tag"] = tag;

            JSONNode message = new JSONObject();
            message["to"] = token;
            message["notification"] = notification;

            //Priority of the message
            if (highPriority)
                message["priority"] = "high";
            else
                message["priority"] = "normal";

            //If data is not null or empty
            if (MessageData != null && MessageData.Keys.Count > 0)
            {
                JSONNode data = new JSONObject();

                foreach (KeyValuePair<string, string> row in MessageData)
                {
                    data[row.Key] = row.Value;
                }

                message["data"] = data;
            }

            //Send the data to the url provided
            WWW request = new WWW(url, System.Text.Encoding.UTF8.GetBytes(message.ToString()), new Dictionary<string, string>()
        {
            { "Content-Type" , "application/json" },
            { "Authorization" , "key=YOUR_SERVER_KEY" }
        });

            // The coroutine waits for the request to finish and then disposes it; the response is
            // not read.
            yield return request;
            request.Dispose();
        }
    }

    public string GetFirebaseMessagingToken()
    {
        // Returns an empty string if no token was ever saved under FirebaseToken.
        return PlayerPrefs.GetString("FirebaseToken", string.Empty);
    }

    public void OnDestroy()
    {
        if(this._initialized)
        {
        }
    }
}
