// Stand-in for the AppLovin and MoPub ad SDKs (ad services are not rebuilt): it shows nothing and
// prints what it would show. An ad unit is loaded once requested and used up when shown; nothing is
// paid or rewarded.
using System;
using System.Collections.Generic;

public static class AppLovin
{
    public static void SetSdkKey(string sdkKey) { }
    public static void InitializeSdk() { }
}

public class MoPubBase
{
    public enum LogLevel { MPLogLevelDebug }
    public enum AdPosition { BottomCenter }
    public class MediatedNetwork { }

    public class SdkConfiguration
    {
        public string AdUnitId;
        public LogLevel LogLevel;
        public MediatedNetwork[] MediatedNetworks;
    }
}

public class MoPubAndroid : MoPubBase
{
    internal static readonly HashSet<string> loaded = new();

    public static void InitializeSdk(SdkConfiguration sdkConfiguration) { }
    public static void LoadBannerPluginsForAdUnits(string[] bannerAdUnitIds) { }
    public static void LoadInterstitialPluginsForAdUnits(string[] interstitialAdUnitIds) { }
    public static void LoadRewardedVideoPluginsForAdUnits(string[] rewardedVideoAdUnitIds) { }

    public static void CreateBanner(string adUnitId, AdPosition position) =>
        Console.WriteLine($"MoPub: banner {adUnitId} at {position}");

    public static void RequestInterstitialAd(string adUnitId, string keywords, string userDataKeywords) => loaded.Add(adUnitId);
    public static void ShowInterstitialAd(string adUnitId) => Show(adUnitId);

    public static void RequestRewardedVideo(string adUnitId, object mediationSettings, string keywords,
        string userDataKeywords, double latitude, double longitude, string customerId) => loaded.Add(adUnitId);
    public static bool HasRewardedVideo(string adUnitId) => loaded.Contains(adUnitId);
    public static void ShowRewardedVideo(string adUnitId, string customData) => Show(adUnitId);

    static void Show(string adUnitId)
    {
        if (loaded.Remove(adUnitId)) Console.WriteLine("MoPub: shows " + adUnitId);
    }
}
