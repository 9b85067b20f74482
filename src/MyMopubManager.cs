/*
 * Wraps the MoPub Android plugin as a persistent singleton: a duplicate instance destroys itself,
 * and the first one survives scene loads. Start initializes the SDK with the banner ad unit and
 * four mediated networks, then polls every 5 s to request a rewarded video when none is cached.
 * When the SDK reports it is initialized, plugins for the banner, interstitial and rewarded units
 * are loaded. SDK events are subscribed in OnEnable, unsubscribed in OnDisable, and forwarded to
 * AdsManager, InterstitialsManager and VideoButtonsState. Each ad type uses only the first entry
 * of its ad-unit array.
 */
using System;

using UnityEngine;



public class MyMopubManager : MonoBehaviour
{
    public static MyMopubManager Instance;

    private bool bannerShown;
    private readonly string[] _bannerAdUnits = { "YOUR_MOPUB_BANNER_AD_UNIT_ID" };
    private readonly string[] _interstitialAdUnits = { "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID" };
    private readonly string[] _rewardedVideoAdUnits = { "YOUR_MOPUB_REWARDED_VIDEO_AD_UNIT_ID" };

    void Awake()
    {
        // Keeps the first instance so Instance never points at a copy. The return skips
        // DontDestroyOnLoad and the Instance assignment for the copy being destroyed.
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // The banner unit is also the ad unit passed to SDK initialization.
        var adUnitId = _bannerAdUnits[0];
        var sdkConfig = new MoPubBase.SdkConfiguration
        {
            AdUnitId = adUnitId,
            LogLevel = MoPubBase.LogLevel.MPLogLevelDebug,
            MediatedNetworks = new MoPubBase.MediatedNetwork[]
            {
                 new MoPubBase.SupportedNetwork.AdMob(),
                 new MoPubBase.SupportedNetwork.Facebook(),
                 new MoPubBase.SupportedNetwork.AppLovin(),
                 new MoPubBase.SupportedNetwork.IronSource()     
            }
        };
        MoPubAndroid.InitializeSdk(sdkConfig);
        // Polling runs for the object's whole lifetime. RequestRewardedVideo makes no request
        // while a video is already cached, so repeated calls are cheap.
        InvokeRepeating("RequestRewardedVideo", 5, 5);
    }

    private void OnEnable()
    {
        // The same handlers are attached here and detached in OnDisable, so each enable adds one
        // subscription that the matching disable removes, and a disabled manager gets no SDK
        // events.
        MoPubManager.OnSdkInitializedEvent += OnSdkInitializedEvent;

        //Добавил
        MoPubManager.OnAdLoadedEvent += MoPubManagerOnOnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent += MoPubManagerOnOnAdFailedEvent;

        MoPubManager.OnInterstitialLoadedEvent += OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent += OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent += OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
    }

    private void OnDisable()
    {
        MoPubManager.OnSdkInitializedEvent -= OnSdkInitializedEvent;

        //Добавил
        MoPubManager.OnAdLoadedEvent -= MoPubManagerOnOnAdLoadedEvent;
        MoPubManager.OnAdFailedEvent -= MoPubManagerOnOnAdFailedEvent;

        MoPubManager.OnInterstitialLoadedEvent -= OnInterstitialLoadedEvent;
        MoPubManager.OnInterstitialFailedEvent -= OnInterstitialFailedEvent;
        MoPubManager.OnInterstitialShownEvent -= OnInterstitialShownEvent;
        MoPubManager.OnInterstitialClickedEvent -= OnInterstitialClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= OnInterstitialDismissedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= OnInterstitialExpiredEvent;

        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;
    }

    public void OnSdkInitializedEvent(string adUnitId)
    {
        Debug.Log("OnSdkInitializedEvent: " + adUnitId);
        // Ad plugins are loaded only after the SDK confirms initialization.
        LoadAdsWithDelay();
    }

    private void MoPubManagerOnOnAdLoadedEvent(string arg1, float arg2)
    {

        // Both arguments are ignored; AdsManager is simply told that a banner loaded.
        AdsManager.Instance.OnBannerLoaded();
    }

    private void MoPubManagerOnOnAdFailedEvent(string arg1, string arg2)
    {
        // A failed banner is recreated after 2 s, and each later failure schedules another
        // attempt. CreateBanner itself skips creation when RemoveAds is set.
        Invoke("CreateBanner", 2f);
    }

    private void LoadAdsWithDelay()
    {  
        MoPubAndroid.LoadBannerPluginsForAdUnits(_bannerAdUnits);

        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits);

        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);
        // Asks for the first rewarded video right away instead of waiting for the next 5 s poll.
        RequestRewardedVideo();
    }

    public bool IsVideoAvailable()
    {
        // Availability is checked on the first rewarded unit only.
        return MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]);
    }

    //banner
    public void CreateBanner()
    {
        // Only banner creation checks RemoveAds; ShowBanner and HideBanner do not. banner_shown is
        // logged when the banner is created.
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            if (Configuration.SimpleVersion.Instance.Enabled)
            {
                MoPubAndroid.CreateBanner(_bannerAdUnits[0], MoPubBase.AdPosition.BottomCenter);
            }
            else
            {
                MoPubAndroid.CreateBanner(_bannerAdUnits[0], MoPubBase.AdPosition.TopCenter);
            }
            Facebook.FacebookAnalyticsManager.TrackEvent("banner_shown");
        }
    }

    public void ShowBanner()
    {
        MoPubAndroid.ShowBanner(_bannerAdUnits[0], true);
    }

    public void HideBanner()
    {
        // Hiding uses the same ShowBanner call with false on the same unit.
        MoPubAndroid.ShowBanner(_bannerAdUnits[0], false);
    }

    public string GetBannerID()
    {
        return _bannerAdUnits[0];
    }

    //Interstitial ----------------------------
    public void LoadInterstitial()
    {
        // Loading is not gated on RemoveAds; only ShowInterstitial checks it.
        MoPubAndroid.RequestInterstitialAd(_interstitialAdUnits[0], String.Empty, String.Empty);
    }

    public void ShowInterstitial()
    {
        if (PlayerPrefs.GetInt("RemoveAds") == 0)
        {
            MoPubAndroid.ShowInterstitialAd(_interstitialAdUnits[0]);
        }
    }

    public string GetInterstitialID()
    {
        return _interstitialAdUnits[0];
    }

    private void OnInterstitialLoadedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialLoadedEvent: " + adUnitId);
        // Sets InterstitialsManager's loaded flag so that its next ready close click shows the ad.
        InterstitialsManager.Instance.OnInterstitialLoaded();
    }

    private void OnInterstitialFailedEvent(string adUnitId, string error)
    {
        // A failed load is only logged to analytics; reloading comes from InterstitialsManager's
        // close-click requests.
        Facebook.FacebookAnalyticsManager.TrackEvent("ad_interstitial_failed");
    }

    private void OnInterstitialShownEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialShownEvent: " + adUnitId);
        // Clears InterstitialsManager's loaded flag, which that class also clears right after
        // calling ShowInterstitial.
        InterstitialsManager.Instance.OnInterstitialShown();
    }

    private void OnInterstitialClickedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialClickedEvent: " + adUnitId);
    }

    private void OnInterstitialDismissedEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialDismissedEvent: " + adUnitId);
    }

    private void OnInterstitialExpiredEvent(string adUnitId)
    {
        Debug.Log("OnInterstitialExpiredEvent: " + adUnitId);
    }


    //Rewarded video ----------------
    public void RequestRewardedVideo()
    {
        if (!MoPubAndroid.HasRewardedVideo(_rewardedVideoAdUnits[0]))
        {
            // LatLongSentinel is passed for both coordinates in place of a real location.
            MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0],null,null,null, MoPubBase.LatLongSentinel,MoPubBase.LatLongSentinel,null);
        }
    }

    public void ShowRewardedVideo()
    {
        MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[0]);
        // A follow-up request runs 1 s after showing. Because RequestRewardedVideo skips cached
        // videos, it only fires once the shown video is no longer reported as available.
        Invoke("RequestRewardedVideo", 1f);
    }

    public string GetRBID()
    {
        return _rewardedVideoAdUnits[0];
    }

    private void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        // Forwards the load to VideoButtonsState.
        Ads.VideoButtonsState.Instance.OnVideoLoaded();
    }

    private void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
        // Load failure, play failure and close all call OnVideoWatched, so VideoButtonsState gets
        // the same signal whenever a video attempt ends.
        Ads.VideoButtonsState.Instance.OnVideoWatched();
    }

    private void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoExpiredEvent: " + adUnitId);
    }

    private void OnRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoShownEvent: " + adUnitId);
    }

    private void OnRewardedVideoClickedEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoClickedEvent: " + adUnitId);
    }

    private void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        Ads.VideoButtonsState.Instance.OnVideoWatched();
    }

    private void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        Debug.Log("OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId + " currency:" + label +
            " amount:" + amount);

        // The reward is granted only from this event; closing a video without it gives nothing.
        AdsManager.Instance.GiveReward();


    }

    private void OnRewardedVideoClosedEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoClosedEvent: " + adUnitId);
        Ads.VideoButtonsState.Instance.OnVideoWatched();
    }

    private void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Debug.Log("OnRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }
}
