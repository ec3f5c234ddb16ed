// Stand-in for the publisher's ads and payment tool: a rewarded video is watched to the end; a purchase is not paid.
using System;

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

    public static void ShowFullScreenAd(AdShowType type, float delay, bool showLoading)
    {
    }

    public static void ShowVideo(AdShowType type, Action onSuccess, Action onFail = null)
    {
        if (onSuccess != null)
            onSuccess();
    }

    public static void Purchase(string payId, Action<string> onSuccess, Action<string> onFail)
    {
        if (onFail != null)
            onFail(payId);
    }
}
