/*
 * Shows rewarded videos and banners through MyMopubManager and hands each finished video to the
 * feature that asked for it. ShowRewardedVideo stores the caller's VideoType, and GiveReward later
 * switches on that stored value to call one feature handler. After the switch, GiveReward tells
 * the unlock-cell feature and the InterstitialsManager that a video was watched, requests the next
 * video, and reports the view to Tenjin and Facebook analytics. CreateBanner and ShowBanner act
 * only after the tutorial is finished, when the config flag is on, when the RemoveAds pref is 0,
 * and when none of the four shop or bundle panels is open. In the simple version, the bottom UI
 * slides up to y 62 when a banner loads and back to 0 when ads are removed.
 */
using DG.Tweening;
using Facebook;
using GameEvents.SpeedBoost;
using GameEvents.TwoInOne;
using GameEvents.WeaponBox;
using Levels;
using LionSdk;
using Pinata;
using Tickets;
using UnityEngine;
using UnityEngine.UI;
using Upgrades;

public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened AdsManager is the one every static caller
    /// reaches.
    /// </summary>
    public static AdsManager Instance;
    public Image WelcomeBackWatchButtonImg;
    public Pinata.Pinata Pinata;
    public TicketForVideo TicketForVideo;
    public AudioSource Music;
    public GameObject ShopPanel;
    public GameObject SelectBundlePanel;
    public GameObject GamerPanel;
    public GameObject MasterPanel;
    public TenjinManager tenjinManager;
    public MagnetBoxManager magnetBoxManager;
    public CoinsBoxManager coinsBoxManager;
    public SpeedBoostManager speedBoostManager;
    public Prestige.GoldPrestige GoldPrestige;
    public ExtendBonusForVideo ExtendBonusForVideo;
    public Features.UnlockCellForVideo unlockCellForVideo;
    public RectTransform bottomElementsRT;
    /// <summary>
    /// Stays true until OnLoadedBannerSettingsFromConfig overwrites it.
    /// </summary>
    public bool BannerEnabledInConfig = true;
    public Features.FlyingItem.Reward reward;
    public Upgrades.UpgradePrestige upgradePrestige;
    /// <summary>
    /// There is only one pending slot. If a second ShowRewardedVideo call comes before GiveReward,
    /// it overwrites the first, and the reward goes to the later caller.
    /// </summary>
    private VideoType currVideoType;
    /// <summary>
    /// Records whether the slide-up tween was applied, so SetBottomElementsPos does not start the
    /// same tween twice.
    /// </summary>
    private bool bottomElementsUp;
    /// <summary>
    /// Read only in the SuperUpgrade case of GiveReward.
    /// </summary>
    private UpgradeUIItem upgrade;

    [SerializeField] private GameObject testBannerObject;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
    }

    public void ShowRewardedVideo(VideoType vt)
    {
        // The type has to be stored before the video starts, because the reward only arrives later
        // through GiveReward.
        currVideoType = vt;
        MyMopubManager.Instance.ShowRewardedVideo();
    }

    public bool IsVideoAvailable()
    {
        return MyMopubManager.Instance.IsVideoAvailable();
    }

    public void GiveReward()
    {
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_Total);
        // A VideoType with no case here skips the feature handler but still gets the common
        // follow-up after the switch.
        switch (currVideoType)
        {
            case VideoType.DoubleCoinsProduction:
                DoubleCoinsProduction.Instance.VideoWatchedCallback();
                break;

            case VideoType.WelcomeBack:
                WelcomeBack.Instance.OnVideoWatched();
                break;

            case VideoType.GetMinionFromShop:
                WatchToGetMinionFromShop.Instance.OnVideoWatched();
                break;

            case VideoType.DoublePinata:
                Pinata.VideoWatched();
                break;
            case VideoType.Ticket:
                TicketForVideo.OnVideoWatched();
                break;

            case VideoType.WeaponBox:
                WeaponBoxManager.Instance.OnVideoWatched(false);
                break;

            case VideoType.TwoInOne:
                TwoInOneManager.Instance.OnVideoWatched();
                break;

            case VideoType.MagnetBox:
                magnetBoxManager.OnVideoWatched();
                break;

            case VideoType.CoinsBox:
                coinsBoxManager.OnVideoWatched();
                break;

            case VideoType.LevelUp:
                LevelsManager.Instance.OnVideoWatched();
                break;
            // The same video type rewards a different object depending on whether the simple
            // version is enabled.
            case VideoType.PrestigeBoost:
                if(Configuration.SimpleVersion.Instance.Enabled)
                {
                    upgradePrestige.OnVideoWatched();
                }
                else
                {
                    GoldPrestige.OnVideoWatched();
                }             
                break;
            case VideoType.SpeedBoostBox:
                speedBoostManager.OnVideoWatched();
                break;
            case VideoType.DiscoBomb:
                DiscoBombManager.Instance.OnVideoWatched();
                break;
            case VideoType.NotEnoughCoinsUpgrade:
                UpgradesManager.Instance.UpgradeForVideoIfNotEnoughCoins.OnVideoWatched();
                break;
            case VideoType.ExtendBonus:
                ExtendBonusForVideo.OnVideoWatched();
                break;
            case VideoType.SuperUpgrade:
                // This is whatever item was last passed to ShowRewardedVideoForSuperUpgrade.
                upgrade.OnVideoWatched();
                break;
            case VideoType.GoldenWeaponsBox:
                GameEvents.WeaponBox.Golden.GoldenBoxManager.Instance.OnVideoWatched();
                break;
            case VideoType.RoundBooster:
                RoundBooster.RoundBoosterManager.Instance.OnVideoWatched();
                break;
            case VideoType.UnlockCell:
                unlockCellForVideo.OnVideoWatched();
                break;
            case VideoType.PinataHead:
                Pinata.OnPinataHeadVideoWatched();
                break;
            case VideoType.FlyingItem:
                reward.OnVideoWatched();
                break;
        }
        // An UnlockCell video was already rewarded in the switch above, so it is not also counted
        // as a generic watched video here.
        if(unlockCellForVideo != null && currVideoType != VideoType.UnlockCell)
        {
            unlockCellForVideo.OnAnyVideoWatched();
        }
        // Requires an InterstitialsManager on the same GameObject as this component.
        GetComponent<InterstitialsManager>().OnAnyVideoWatched();
        // Asks for the next rewarded video once each reward has been handed out.
        MyMopubManager.Instance.RequestRewardedVideo();     
        tenjinManager.OnVideoWatched();
        Facebook.FacebookAnalyticsManager.TrackEvent("rewarded_shown");
    }
    public void ShowRewardedVideoForSuperUpgrade(UpgradeUIItem upg)
    {
        // Stored before the video is shown, so GiveReward knows which item to upgrade.
        this.upgrade = upg;
        ShowRewardedVideo(VideoType.SuperUpgrade);
    }


    /// <summary>
    /// A value of true only creates the banner. Showing it is a separate ShowBanner call.
    /// </summary>
    public void OnLoadedBannerSettingsFromConfig(bool bannerEnable)
    {
        BannerEnabledInConfig = bannerEnable;
        if (!BannerEnabledInConfig)
        {
            HideBanner();
        }
        else
        {
            CreateBanner();
        }
    }
    public void ShowBannerWithDelay(int seconds)
    {
        CreateBanner();
        // Invoke calls ShowBanner by name after the delay, and ShowBanner checks its conditions
        // again at that moment. If a shop panel opens during the delay, the banner stays hidden.
        Invoke("ShowBanner", seconds);
    }
    public void CreateBanner()
    {
        // These conditions are the same as the ones in ShowBanner, so a change here needs the same
        // change there.
        if (TutorialManager.Instance.currentStep == TutorialStep.Finished && BannerEnabledInConfig && PlayerPrefs.GetInt("RemoveAds") == 0
            && !ShopPanel.activeSelf && !SelectBundlePanel.activeSelf && !GamerPanel.activeSelf && !MasterPanel.activeSelf)
        {
            MyMopubManager.Instance.CreateBanner();
        }
    }
        
    public void ShowBanner()
    {
        if (TutorialManager.Instance.currentStep == TutorialStep.Finished && BannerEnabledInConfig && PlayerPrefs.GetInt("RemoveAds") == 0
            && !ShopPanel.activeSelf && !SelectBundlePanel.activeSelf && !GamerPanel.activeSelf && !MasterPanel.activeSelf)
        {
            MyMopubManager.Instance.ShowBanner();
        }
    }

    public void HideBanner()
    {
        // Hiding is not gated, unlike creating and showing.
        Debug.Log("BANNER: HIDE");
        MyMopubManager.Instance.HideBanner();
    }

    public void RemoveAdsOnAnyPurchase()
    {
        HideBanner();
        // Once RemoveAds is 1, CreateBanner and ShowBanner refuse to act, and
        // SetBottomElementsPos(true) stops moving the bottom UI.
        PlayerPrefs.SetInt("RemoveAds", 1);
        if (Configuration.SimpleVersion.Instance.Enabled)
        {
            SetBottomElementsPos(false);
        }
        print("RemoveAdsOnAnyPurchase");
    }



    public void OnBannerLoaded()
    {
        if (Configuration.SimpleVersion.Instance.Enabled)
        {
            SetBottomElementsPos(true);
        }
    }
    public void OnFinishTutorial()
    {
        if(Configuration.SimpleVersion.Instance.Enabled)
        {
            SetBottomElementsPos(true);
        }
    }
    /// <summary>
    /// Moving up needs the elements to be down and ads not removed. Moving down needs them to be
    /// up. Each move is a one-second DOTween on the anchored Y position.
    /// </summary>
    private void SetBottomElementsPos(bool up)
    {
        if (up)
        {
            if (!bottomElementsUp && PlayerPrefs.GetInt("RemoveAds") == 0)
            {
                bottomElementsUp = true;
                bottomElementsRT.DOAnchorPosY(62, 1);
            }
        }
        else
        {
            if (bottomElementsUp)
            {
                bottomElementsRT.DOAnchorPosY(0, 1);
                bottomElementsUp = false;
            }
        }
    }
}
