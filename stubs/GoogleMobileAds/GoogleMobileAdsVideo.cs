// Stand-in for the AdMob rewarded video (Google Mobile Ads SDK) as the game reaches it through its
// GoogleMobileAdsVideo component: a plain ad network. A requested video loads LoadDelay seconds of
// game time later; showing a loaded video raises shown, reward and closed on the next frame. Calls
// and events are printed.
using System.Collections;
using UnityEngine;

public class GoogleMobileAdsVideo : MonoBehaviour
{
    private const float LoadDelay = 1f;

    private bool videoLoading;
    private bool videoLoaded;

    public bool IsVideoLoaded()
    {
        Debug.Log("AdMob: IsVideoLoaded " + videoLoaded);
        return videoLoaded;
    }

    public void RequestRewardedVideo()
    {
        Debug.Log("AdMob: RequestRewardedVideo");
        if (videoLoading || videoLoaded)
        {
            Debug.Log("AdMob: the video is already loading or loaded");
            return;
        }
        videoLoading = true;
        Invoke("OnVideoLoaded", LoadDelay);
    }

    private void OnVideoLoaded()
    {
        videoLoading = false;
        videoLoaded = true;
        Debug.Log("AdMob: OnAdLoaded");
    }

    public void ShowAd()
    {
        Debug.Log("AdMob: ShowAd");
        if (!videoLoaded)
        {
            Debug.Log("AdMob: the video is not loaded");
            return;
        }
        // Each loaded video shows once.
        videoLoaded = false;
        StartCoroutine(PlayNextFrame());
    }

    private IEnumerator PlayNextFrame()
    {
        yield return null;
        Debug.Log("AdMob: OnAdOpening");
        Debug.Log("AdMob: OnAdRewarded");
        Debug.Log("AdMob: OnAdClosed");
    }
}
