// Stand-in for the MoPub Unity SDK (5.x): MoPubManager, the object that raises the SDK's events.
// Behind it is a plain ad network: the SDK finishes starting, a requested interstitial or rewarded
// video loads, and a created banner loads, each LoadDelay seconds of game time later; showing a
// loaded ad raises shown, reward (rewarded videos only) and closed on the next frame. Every event
// is printed. It lives on its own DontDestroyOnLoad object, made again when the engine has
// destroyed it, and keeps the ads' state there.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoPubManager : MonoBehaviour
{
    public static event Action<string> OnSdkInitializedEvent;

    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;

    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialClickedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnInterstitialExpiredEvent;

    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

    private const float LoadDelay = 1f;
    // A standard 320 x 50 banner; its height is reported in pixels.
    private const float BannerHeightDp = 50f;
    private const string RewardLabel = "reward";
    private const float RewardAmount = 1f;

    private static MoPubManager runner;

    // Interstitial and rewarded-video ad units that are loading or loaded.
    private readonly HashSet<string> loadingAds = new HashSet<string>();
    private readonly HashSet<string> loadedAds = new HashSet<string>();
    // Created banners, and whether each is shown.
    private readonly Dictionary<string, bool> banners = new Dictionary<string, bool>();

    internal static MoPubManager Runner
    {
        get
        {
            if (runner == null)
            {
                GameObject runnerObject = new GameObject("MoPubManager", typeof(MoPubManager));
                DontDestroyOnLoad(runnerObject);
                runner = runnerObject.GetComponent<MoPubManager>();
            }
            return runner;
        }
    }

    internal void InitializeSdk(string adUnitId)
    {
        StartCoroutine(InitializeAfterDelay(adUnitId));
    }

    private IEnumerator InitializeAfterDelay(string adUnitId)
    {
        yield return new WaitForSeconds(LoadDelay);
        Log("OnSdkInitializedEvent " + adUnitId);
        if (OnSdkInitializedEvent != null) OnSdkInitializedEvent(adUnitId);
    }

    //banner
    internal void CreateBanner(string adUnitId)
    {
        // A banner shows itself once created; creating it again replaces it.
        banners[adUnitId] = true;
        StartCoroutine(LoadBannerAfterDelay(adUnitId));
    }

    private IEnumerator LoadBannerAfterDelay(string adUnitId)
    {
        yield return new WaitForSeconds(LoadDelay);
        float height = BannerHeightDp * Screen.dpi / 160f;
        Log("OnAdLoadedEvent " + adUnitId + ", height " + height);
        if (OnAdLoadedEvent != null) OnAdLoadedEvent(adUnitId, height);
    }

    internal void ShowBanner(string adUnitId, bool shouldShow)
    {
        if (!banners.ContainsKey(adUnitId))
        {
            Log("no banner created for " + adUnitId);
            return;
        }
        banners[adUnitId] = shouldShow;
        Log("banner " + adUnitId + (shouldShow ? " shown" : " hidden"));
    }

    //Interstitial and rewarded video
    internal void RequestAd(string adUnitId, bool rewarded)
    {
        if (loadedAds.Contains(adUnitId) || loadingAds.Contains(adUnitId))
        {
            Log(adUnitId + " is already " + (loadedAds.Contains(adUnitId) ? "loaded" : "loading"));
            return;
        }
        loadingAds.Add(adUnitId);
        StartCoroutine(LoadAdAfterDelay(adUnitId, rewarded));
    }

    private IEnumerator LoadAdAfterDelay(string adUnitId, bool rewarded)
    {
        yield return new WaitForSeconds(LoadDelay);
        loadingAds.Remove(adUnitId);
        loadedAds.Add(adUnitId);
        if (rewarded)
        {
            Log("OnRewardedVideoLoadedEvent " + adUnitId);
            if (OnRewardedVideoLoadedEvent != null) OnRewardedVideoLoadedEvent(adUnitId);
        }
        else
        {
            Log("OnInterstitialLoadedEvent " + adUnitId);
            if (OnInterstitialLoadedEvent != null) OnInterstitialLoadedEvent(adUnitId);
        }
    }

    internal bool HasAd(string adUnitId)
    {
        return loadedAds.Contains(adUnitId);
    }

    internal void ShowAd(string adUnitId, bool rewarded)
    {
        // Each loaded ad shows once.
        if (!loadedAds.Remove(adUnitId))
        {
            Log(adUnitId + " is not loaded");
            if (rewarded)
            {
                StartCoroutine(FailToPlayNextFrame(adUnitId));
            }
            return;
        }
        StartCoroutine(PlayNextFrame(adUnitId, rewarded));
    }

    private IEnumerator PlayNextFrame(string adUnitId, bool rewarded)
    {
        yield return null;
        if (rewarded)
        {
            Log("OnRewardedVideoShownEvent " + adUnitId);
            if (OnRewardedVideoShownEvent != null) OnRewardedVideoShownEvent(adUnitId);
            Log("OnRewardedVideoReceivedRewardEvent " + adUnitId + ", " + RewardLabel + " " + RewardAmount);
            if (OnRewardedVideoReceivedRewardEvent != null) OnRewardedVideoReceivedRewardEvent(adUnitId, RewardLabel, RewardAmount);
            Log("OnRewardedVideoClosedEvent " + adUnitId);
            if (OnRewardedVideoClosedEvent != null) OnRewardedVideoClosedEvent(adUnitId);
        }
        else
        {
            Log("OnInterstitialShownEvent " + adUnitId);
            if (OnInterstitialShownEvent != null) OnInterstitialShownEvent(adUnitId);
            Log("OnInterstitialDismissedEvent " + adUnitId);
            if (OnInterstitialDismissedEvent != null) OnInterstitialDismissedEvent(adUnitId);
        }
    }

    private IEnumerator FailToPlayNextFrame(string adUnitId)
    {
        yield return null;
        Log("OnRewardedVideoFailedToPlayEvent " + adUnitId + ": VIDEO_NOT_AVAILABLE");
        if (OnRewardedVideoFailedToPlayEvent != null) OnRewardedVideoFailedToPlayEvent(adUnitId, "VIDEO_NOT_AVAILABLE");
    }

    private static void Log(string message)
    {
        Debug.Log("MoPub: " + message);
    }
}
