// Stand-in for the AppLovin Unity plug-in (the static AppLovin class): a plain ad network. A
// preloaded interstitial or rewarded interstitial loads LoadDelay seconds of game time later;
// showing a loaded one raises shown, reward (rewarded only) and closed on the next frame. Calls and
// events are printed. The ads' state is kept on its own DontDestroyOnLoad object, made again when
// the engine has destroyed it.
using System.Collections;
using UnityEngine;

public class AppLovin
{
    public static void SetSdkKey(string sdkKey)
    {
        Debug.Log("AppLovin: SetSdkKey " + sdkKey);
    }

    public static void InitializeSdk()
    {
        Debug.Log("AppLovin: InitializeSdk");
    }

    public static void PreloadInterstitial()
    {
        Debug.Log("AppLovin: PreloadInterstitial");
        AppLovinAds.Runner.Load(false);
    }

    public static void ShowInterstitial()
    {
        Debug.Log("AppLovin: ShowInterstitial");
        AppLovinAds.Runner.Show(false);
    }

    public static void LoadRewardedInterstitial()
    {
        Debug.Log("AppLovin: LoadRewardedInterstitial");
        AppLovinAds.Runner.Load(true);
    }

    public static void ShowRewardedInterstitial()
    {
        Debug.Log("AppLovin: ShowRewardedInterstitial");
        AppLovinAds.Runner.Show(true);
    }
}

/// <summary>
/// Loads and plays the AppLovin stand-in's ads in game time.
/// </summary>
public class AppLovinAds : MonoBehaviour
{
    private const float LoadDelay = 1f;

    private static AppLovinAds runner;

    private bool interstitialLoading;
    private bool interstitialLoaded;
    private bool rewardedLoading;
    private bool rewardedLoaded;

    internal static AppLovinAds Runner
    {
        get
        {
            if (runner == null)
            {
                GameObject runnerObject = new GameObject("AppLovinAds", typeof(AppLovinAds));
                DontDestroyOnLoad(runnerObject);
                runner = runnerObject.GetComponent<AppLovinAds>();
            }
            return runner;
        }
    }

    internal void Load(bool rewarded)
    {
        if (rewarded ? rewardedLoading || rewardedLoaded : interstitialLoading || interstitialLoaded)
        {
            Debug.Log("AppLovin: " + Kind(rewarded) + " is already loading or loaded");
            return;
        }
        if (rewarded)
        {
            rewardedLoading = true;
        }
        else
        {
            interstitialLoading = true;
        }
        StartCoroutine(LoadAfterDelay(rewarded));
    }

    private IEnumerator LoadAfterDelay(bool rewarded)
    {
        yield return new WaitForSeconds(LoadDelay);
        if (rewarded)
        {
            rewardedLoading = false;
            rewardedLoaded = true;
        }
        else
        {
            interstitialLoading = false;
            interstitialLoaded = true;
        }
        Debug.Log("AppLovin: " + Kind(rewarded) + " loaded");
    }

    internal void Show(bool rewarded)
    {
        if (!(rewarded ? rewardedLoaded : interstitialLoaded))
        {
            Debug.Log("AppLovin: " + Kind(rewarded) + " is not loaded");
            return;
        }
        // Each loaded ad shows once.
        if (rewarded)
        {
            rewardedLoaded = false;
        }
        else
        {
            interstitialLoaded = false;
        }
        StartCoroutine(PlayNextFrame(rewarded));
    }

    private IEnumerator PlayNextFrame(bool rewarded)
    {
        yield return null;
        Debug.Log("AppLovin: " + Kind(rewarded) + " shown");
        if (rewarded)
        {
            Debug.Log("AppLovin: reward approved");
        }
        Debug.Log("AppLovin: " + Kind(rewarded) + " closed");
    }

    private static string Kind(bool rewarded)
    {
        return rewarded ? "rewarded interstitial" : "interstitial";
    }
}
