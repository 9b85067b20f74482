/*
 * Debug buttons that print whether the inspector-assigned GoogleMobileAdsVideo reports a loaded
 * video, ask it to request a rewarded video, and ask it to show the ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdmobVideoAvailability : MonoBehaviour {

    [SerializeField]
    private Text debugText;

    [SerializeField]
    private GoogleMobileAdsVideo googleMobileAdsVideo;

    public void OnClick_Check()
    {
        debugText.text = "video available: " + googleMobileAdsVideo.IsVideoLoaded().ToString();
    }

    public void OnClick_Request()
    {
        googleMobileAdsVideo.RequestRewardedVideo();
    }

    public void OnClick_TryToShow()
    {
        googleMobileAdsVideo.ShowAd();
    }
}
