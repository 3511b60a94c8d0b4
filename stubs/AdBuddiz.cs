// Stand-in for the AdBuddiz plug-in (AdBuddizBinding, AdBuddizManager): no ad network is reached.
// An ad is cached once a publisher key is set; showing a cached ad shows and hides it at once.
using System;

public static class AdBuddizBinding
{
    public enum ABLogLevel { Info }

    private static string publisher_key;
    private static bool cached;

    // The stand-in writes every LogNative line, whatever the level.
    public static void SetLogLevel(ABLogLevel level) { }

    public static void SetAndroidPublisherKey(string publisherKey) { publisher_key = publisherKey; }

    public static void CacheAds()
    {
        if (string.IsNullOrEmpty(publisher_key))
            return;
        cached = true;
        AdBuddizManager.didCacheAd?.Invoke();
    }

    public static void ShowAd()
    {
        if (!cached)
        {
            AdBuddizManager.didFailToShowAd?.Invoke("No ad is cached.");
            return;
        }
        AdBuddizManager.didShowAd?.Invoke();
        AdBuddizManager.didHideAd?.Invoke();
    }

    public static void LogNative(string message) { Console.WriteLine("AdBuddiz: " + message); }
}

// The events of the AdBuddiz plug-in.
public static class AdBuddizManager
{
    public static Action<string> didFailToShowAd;
    public static Action didCacheAd, didShowAd, didClick, didHideAd;
}
