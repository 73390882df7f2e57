/*
 * Starts the AppLovin and MoPub Android SDKs, keeps itself alive across scene loads, and exposes
 * itself as a static instance through which other scripts request and show banner, interstitial
 * and rewarded video ads; status holds a text label for the last request made.
 */
using UnityEngine;

public class SolbeRelAds : MonoBehaviour
{

    public static SolbeRelAds instance { get; set; }

    public string status;

    private readonly string[] _bannerAdUnits =
    {
        "YOUR_BANNER_AD_UNIT_ID",
    };

    private readonly string[] _interstitialAdUnits =
    {
        "YOUR_INTERSTITIAL_AD_UNIT_ID",
    };

    private readonly string[] _rewardedVideoAdUnits =
    {
        "YOUR_REWARDED_AD_UNIT_ID",
    };

    private readonly string[] _rewardedRichMediaAdUnits =
    {
        "YOUR_REWARDED_AD_UNIT_ID"
    };

    private void Start()
    {
        DontDestroyOnLoad(gameObject);
        // instance is set in Start rather than Awake, so scripts that read it before this Start
        // runs get null.
        instance = this;
        AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");
        AppLovin.InitializeSdk();
        // The MoPub configuration uses the first banner unit as its ad unit id, and initialization
        // comes before every plugin load and ad request below.
        var sdkConfiguration = new MoPubBase.SdkConfiguration
        {
            AdUnitId = _bannerAdUnits[0],
            LogLevel = MoPubBase.LogLevel.MPLogLevelDebug,
            MediatedNetworks = new MoPubBase.MediatedNetwork[] {}
        };

        MoPubAndroid.InitializeSdk(sdkConfiguration);
        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerAdUnits);
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedRichMediaAdUnits);
        // Preloads an interstitial so the first ShowInterstitial call has one to display.
        MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[0],string.Empty,string.Empty);
        ShowBanner();
    }
    
    
    private void Update()
    {

    }
    
    #region Ads
    
    public void ShowBanner()
    {
        status = "Requesting Banner";
        MoPubAndroid.CreateBanner(_bannerAdUnits[0], MoPubBase.AdPosition.BottomCenter);
    }

    public void RequestInterstitial()
    {
        status = "Requesting Interstitial";
        MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[0],string.Empty,string.Empty);
    }

    public void ShowInterstitial()
    {
        MoPubAndroid.ShowInterstitialAd(_interstitialAdUnits[0]);
        // Requests the next interstitial straight after showing, so one is loading for the
        // following call.
        MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[0],string.Empty,string.Empty);
    }

    public void RequestRewardedVideo()
    {
        status = "Requesting Rewarded";
        MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0], null, "rewarded, video, mopub", null, 37.7833, 122.4167, "customer101");
    }

    public void ShowRewardedVideo()
    {
        // When no rewarded video is loaded, nothing is shown, requested or written to status.
        if (MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0])) {
            status = "Showing Rewarded";
            MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[0], null);
            MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0], null, "rewarded, video, mopub", null, 37.7833, 122.4167, "customer101");
        }
    }

    #endregion
}
