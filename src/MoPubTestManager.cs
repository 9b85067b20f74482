/*
 * Debug buttons for MoPub ads. Some write the banner, interstitial or rewarded-video unit ID, or a
 * readiness flag, into debugText. Others load or show an ad through MyMopubManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoPubTestManager : MonoBehaviour {

    [SerializeField] private Text debugText;
    
    public void ShowBannerID()
    {
        debugText.text = MyMopubManager.Instance.GetBannerID();
    }

    public void ShowInterstitialID()
    {
        debugText.text = MyMopubManager.Instance.GetInterstitialID();
    }

    public void LoadInterstitialID()
    {
        MyMopubManager.Instance.LoadInterstitial();
    }

    public void CheckInterstitialStatus()
    {
        // Interstitial readiness is read from the InterstitialsManager component on AdsManager's
        // GameObject, not from MyMopubManager.
        debugText.text = AdsManager.Instance.gameObject.GetComponent<InterstitialsManager>().IsInterstitialLoaded().ToString();
    }

    public void ShowInterstitial()
    {
        MyMopubManager.Instance.ShowInterstitial();
    }

    public void ShowRewardedVideoID()
    {
        debugText.text = MyMopubManager.Instance.GetRBID();
    }

    public void LoadRewardedVideo()
    {
        MyMopubManager.Instance.RequestRewardedVideo();
    }

    public void CheckRewardedVideoStatus()
    {
        // Queries MoPubAndroid directly with the rewarded unit ID returned by GetRBID.
        debugText.text = MoPubAndroid.HasRewardedVideo(MyMopubManager.Instance.GetRBID()).ToString();
    }

    public void ShowRewardedVideo()
    {
        MyMopubManager.Instance.ShowRewardedVideo();
    }
}
