/*
 * Debug buttons that print the IronSource agent's rewarded video availability and
 * InterstitialsManager's interstitial state, and show a rewarded video through the IronSource
 * agent.
 */
using UnityEngine;
using UnityEngine.UI;

public class IronSourceAvailability : MonoBehaviour {

    [SerializeField]
    private Text debugText;

    public void OnClick_Check()
    {
        debugText.text = "video available: " + IronSource.Agent.isRewardedVideoAvailable().ToString();
    }

    public void OnClick_ShowVideo()
    {
        IronSource.Agent.showRewardedVideo();
    }

    public void OnClick_CheckInterstitialReady()
    {
        debugText.text = "Interstitial ready: " + InterstitialsManager.Instance.IsInterstitialLoaded().ToString();
    }
}
