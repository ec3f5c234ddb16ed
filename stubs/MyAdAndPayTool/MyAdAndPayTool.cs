// Stand-in for the publisher's ads and payment tool: a rewarded video plays to the end of the frame
// and is reported watched; while one is on screen another cannot start. Full-screen ads show nothing.
// A purchase is not paid.
using System;
using UnityEngine.StandIn;

public static class MyAdAndPayTool
{
    public enum AdShowType
    {
        TableScreenAd01,
        TableScreenAd03,
        VideoAd01,
        VideoAd04,
        VideoAd05,
        VideoAd06,
        VideoAd07
    }

    /// <summary>
    /// The store's product ids, by slot.
    /// </summary>
    public static string[] PayId = new string[8];

    static bool s_videoOnScreen;

    public static void ShowFullScreenAd(AdShowType type, float delay, bool showLoading)
    {
    }

    public static void ShowVideo(AdShowType type, Action onSuccess, Action onFail = null)
    {
        if (s_videoOnScreen)
        {
            if (onFail != null)
                onFail();
            return;
        }
        s_videoOnScreen = true;
        Action end = null;
        end = () =>
        {
            Runtime.EndOfFrameHooks.Remove(end);
            s_videoOnScreen = false;
            if (onSuccess != null)
                onSuccess();
        };
        Runtime.EndOfFrameHooks.Add(end);
    }

    public static void Purchase(string payId, Action<string> onSuccess, Action<string> onFail)
    {
        if (onFail != null)
            onFail(payId);
    }
}
