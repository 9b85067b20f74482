// Stand-in for the MoPub Unity SDK (5.x): MoPubAndroid, the calls into the Android plug-in. Each
// call is printed and handed to the plain ad network in MoPubManager.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each call is logged and handed to MoPubManager's simulated ad network, not the Android plug-in.
/// </summary>
public class MoPubAndroid : MoPubBase
{
    public static void InitializeSdk(SdkConfiguration sdkConfiguration)
    {
        string networks = string.Empty;
        for (int i = 0; i < sdkConfiguration.MediatedNetworks.Length; i++)
        {
            networks += (i > 0 ? ", " : string.Empty) + sdkConfiguration.MediatedNetworks[i].GetType().Name;
        }
        Log("InitializeSdk " + sdkConfiguration.AdUnitId + ", log level " + sdkConfiguration.LogLevel + ", networks: " + networks);
        MoPubManager.Runner.InitializeSdk(sdkConfiguration.AdUnitId);
    }

    /// <summary>
    /// Like the other two plug-in loaders, this only logs, while the SDK creates plug-in objects
    /// for each ad unit.
    /// </summary>
    public static void LoadBannerPluginsForAdUnits(string[] bannerAdUnitIds)
    {
        Log("LoadBannerPluginsForAdUnits " + string.Join(", ", bannerAdUnitIds));
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] interstitialAdUnitIds)
    {
        Log("LoadInterstitialPluginsForAdUnits " + string.Join(", ", interstitialAdUnitIds));
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] rewardedVideoAdUnitIds)
    {
        Log("LoadRewardedVideoPluginsForAdUnits " + string.Join(", ", rewardedVideoAdUnitIds));
    }

    //banner
    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        Log("CreateBanner " + adUnitId + " at " + position);
        MoPubManager.Runner.CreateBanner(adUnitId);
    }

    public static void ShowBanner(string adUnitId, bool shouldShow)
    {
        Log("ShowBanner " + adUnitId + " " + shouldShow);
        MoPubManager.Runner.ShowBanner(adUnitId, shouldShow);
    }

    //Interstitial
    public static void RequestInterstitialAd(string adUnitId, string keywords, string userDataKeywords)
    {
        Log("RequestInterstitialAd " + adUnitId);
        MoPubManager.Runner.RequestAd(adUnitId, false);
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        Log("ShowInterstitialAd " + adUnitId);
        MoPubManager.Runner.ShowAd(adUnitId, false);
    }

    //Rewarded video
    public static bool HasRewardedVideo(string adUnitId)
    {
        bool hasVideo = MoPubManager.Runner.HasAd(adUnitId);
        Log("HasRewardedVideo " + adUnitId + ": " + hasVideo);
        return hasVideo;
    }

    /// <summary>
    /// Ignores the mediation settings, keywords and customer id, which the SDK passes on.
    /// </summary>
    public static void RequestRewardedVideo(string adUnitId, List<LocalMediationSetting> mediationSettings, string keywords,
        string userDataKeywords, double latitude, double longitude, string customerId)
    {
        string location = latitude == LatLongSentinel && longitude == LatLongSentinel ? "no location" : latitude + ", " + longitude;
        Log("RequestRewardedVideo " + adUnitId + " (" + location + ")");
        MoPubManager.Runner.RequestAd(adUnitId, true);
    }

    public static void ShowRewardedVideo(string adUnitId)
    {
        Log("ShowRewardedVideo " + adUnitId);
        MoPubManager.Runner.ShowAd(adUnitId, true);
    }

    /// <summary>
    /// Consent for the mediated partners (GDPR).
    /// </summary>
    public static class PartnerApi
    {
        /// <summary>
        /// Only logs, unlike the SDK, which records the consent.
        /// </summary>
        public static void GrantConsent()
        {
            Log("PartnerApi.GrantConsent");
        }
    }

    private static void Log(string call)
    {
        Debug.Log("MoPub: " + call);
    }
}
