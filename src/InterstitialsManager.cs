/*
 * Paces the interstitial ads shown when panels close. Update counts currTimer down and sets
 * readyToShow at zero. A later close click then shows a loaded interstitial through
 * MyMopubManager, unless RemoveAds is set, restarts the wait at duration, and requests the next
 * ad. MyMopubManager's callbacks set and clear the loaded flag, and any watched rewarded video
 * also restarts the wait.
 */
using System;
using System.Collections;

using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class InterstitialsManager : MonoBehaviour
{
    public static InterstitialsManager Instance;

    [SerializeField] Image bundleButton;
    /// <summary>
    /// Swapped into bundleButton once an interstitial has been shown. The persisted
    /// InterstitialWasShown flag reapplies the swap in Start after a restart.
    /// </summary>
    [SerializeField] Sprite removeAdsButtonSpr;

    public float duration = 300f;
    public float firstTimeDelay = 120f;
    public int firstTimeLevelUp = 3;

    private float currTimer;
    private bool readyToShow;

    private bool isInterstitialLoaded;

    public bool interstitials_level_up = true;
    public bool interstitials_upgrade = true;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // The first ad waits firstTimeDelay; later ones a full duration.
        currTimer = firstTimeDelay;

        Invoke("LoadInterstitial", 5.0f);

        if (PlayerPrefs.GetInt("InterstitialWasShown") == 1)
        {
            bundleButton.sprite = removeAdsButtonSpr;
        }
    }

    //X.OnClick
    public void OnClick_ClosePanel()
    {
        if (readyToShow)
        {
            if (PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                // If no ad has loaded yet, readyToShow stays true, so the next close click tries
                // again.
                if (isInterstitialLoaded)
                {
                    print("show interstitial");
                    MyMopubManager.Instance.ShowInterstitial();
                    //FB logging
                    Facebook.FacebookAnalyticsManager.TrackEvent("ad_shown_interstitial");

                    AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Interstitial_Ad);
                    isInterstitialLoaded = false;
                    currTimer = duration;
                    bundleButton.sprite = removeAdsButtonSpr;
                    PlayerPrefs.SetInt("InterstitialWasShown", 1); //for RemoveAds button appearance

                    readyToShow = false;
                }

                // A load is requested on every close click while ready, whether or not an ad was
                // shown.
                LoadInterstitial();

                //второй вызов загрузки на всякий случай
                Invoke("LoadInterstitial", 3f);

            }
        }
    }

    void LoadInterstitial()
    {
        MyMopubManager.Instance.LoadInterstitial();
    }

    void Update()
    {
        if (!readyToShow)
        {
            // Counting happens only while not ready; once ready, the timer stays at or below zero
            // until a show or a watched video resets it.
            if (currTimer > 0)
            {
                currTimer -= Time.deltaTime;
            }
            else
            {
                readyToShow = true;
            }
        }
    }

    public void ResetTimer()
    {
        // Restarts at the shorter first-time delay rather than duration.
        currTimer = firstTimeDelay;
    }

    //X.OnClick
    public void OnAnyVideoWatched()
    {
        currTimer = duration;
        readyToShow = false;
    }

    public void OnInterstitialLoaded()
    {
        isInterstitialLoaded = true;
    }

    public bool IsInterstitialLoaded()
    {
        return isInterstitialLoaded;
    }

    public void OnInterstitialShown()
    {
        isInterstitialLoaded = false;
    }

    public void Test_DecreaseTimer()
    {
        currTimer = 10;
    }

    //Xa.OnClick
    public void OnClick_CloseLevelUpPanel()
    {
        // These toggles let level-up and upgrade panel closes each be excluded from interstitials
        // on their own.
        if (interstitials_level_up)
        {
            OnClick_ClosePanel();
        }
    }

    //Xa.OnClick
    public void OnClick_CloseUpgradesPanel()
    {
        if (interstitials_upgrade)
        {
            OnClick_ClosePanel();
        }
    }

    #region CheckInternetConnection

    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW("http://google.com");

        yield return www;

        // Any request error reports false to the callback; otherwise it reports true.
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }
    #endregion
}
