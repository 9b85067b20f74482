/*
 * Tracks the player's level and experience points, fills a HUD progress bar and runs the level-up
 * reward panel. InitExpPoints must run before AddPoints has any effect: it builds a table of
 * per-level point thresholds. AddPoints keeps filling the bar until the current level's threshold
 * is met, then freezes in a pending "LEVEL UP!" state until the player taps the HUD. The tap opens
 * a panel whose reward is collected directly or tripled through a rewarded video, and both paths
 * end in IncreaseLevel. Disabling levels hides the HUD, stops point gain and makes the getters
 * report 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Features;
using Prestige;
using Upgrades;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Levels
{
    public class LevelsManager : MonoBehaviour
    {
	    /// <summary>
	    /// Set in Awake, so the last instance to wake is the one other code reaches through this
	    /// field.
	    /// </summary>
	    public static LevelsManager Instance;

	    [Header("UI")]
	    [SerializeField] private Image progressbar;
	    [SerializeField] private Text levelText;
	    [SerializeField] private GameObject badge;
	    [SerializeField] private GameObject badgeAnimObj;
	    [SerializeField] private GameObject levelUpPanel;
	    [SerializeField] private Text coinsRewardText;
		[SerializeField] private Text xCoinsRewardText;
		[SerializeField] private Sprite rewardIconSpr;
	    [SerializeField] private GameObject levelsOnMainScreen;
	    [SerializeField] private Text levelText2;
	    [SerializeField] private GameObject fingerHelper;
	    [SerializeField] private UpgradeUIItem betterBoxesUpgrade;
	    [SerializeField] private RewardEffect coinsRewardEffect;
	    [SerializeField] private Text coinsRewardEffectText;
	    [SerializeField] private RewardEffect xCoinsRewardEffect;
	    [SerializeField] private Text xCoinsRewardEffectText;
	    [SerializeField] private VideoNotAvailableBadge videoNotAvailableBadge;
	    [SerializeField] private RectTransform buttonTextRectTransform;
	    
	    [Space]
	    [Header("Settings")] 
	    [SerializeField] private double basePoints = 5000; // base points
	    /// <summary>
	    /// Replaced by the factor passed to InitExpPoints, so the serialized value only lasts until
	    /// that call.
	    /// </summary>
	    [SerializeField] private double multiplier = 3.2f;
	    
	    private int currentLevel = 0;
	    private double currentPoints = 0d;
	    private bool levelsEnabled = true;
	    
	    /// <summary>
	    /// Per-level thresholds: entry n is the points needed to leave level n, counted from 0
	    /// because currentPoints is reset on every level-up.
	    /// </summary>
	    private List<double> points = new List<double>();

	    private double rewardCoins;
	    private int rewardXCoins;
	    
	    /// <summary>
	    /// True while a reached threshold waits for the player's tap; AddPoints ignores new points
	    /// until IncreaseLevel clears it.
	    /// </summary>
	    private bool allowLevelUp;
	    private bool isInitialized;
	    /// <summary>
	    /// Keeps the 20 s finger hint from being scheduled more than once per pending level-up;
	    /// LevelUp clears it.
	    /// </summary>
	    private bool fingerHelperTimerStarted;
	    
	    private void Awake()
	    {
		    Instance = this;
	    }

	    private void Start()
	    {
		    // Runs SetLevelForOldUser 0.1 s after Start rather than in Start itself.
		    Invoke("SetLevelForOldUser", 0.1f);
	    }

	    public void DisableLevels()
	    {
		    levelsEnabled = false;
		    levelsOnMainScreen.SetActive(false);
	    }
	    
	    public void EnableLevels()
	    {
		    levelsEnabled = true;
		    levelsOnMainScreen.SetActive(true);
	    }
	    
	    public void SetCurrentPoints(double currPoints)
	    {
		    currentPoints = currPoints;
	    }
	    
	    public void SetCurrentLevel(int currLevel)
	    {
		    currentLevel = currLevel;
	    }
	    
	    public double GetCurrentPoints()
	    {
		    // Reports 0 while levels are disabled, whatever is stored.
		    return levelsEnabled ? currentPoints : 0;
	    }
	    
	    public int GetCurrentLevel()
	    {
		    return levelsEnabled ? currentLevel : 0;
	    }

	    /// <summary>
	    /// Rebuilds the table as a geometric series of 551 entries (indices 0 to 550). With
	    /// basePoints 5000 and factor 3.2, levels 0, 1 and 2 need 5000, 16000 and 51200 points.
	    /// </summary>
	    public void InitExpPoints(double factor)
	    {
		    multiplier = factor;
		    
		    points.Clear();
		    points.Add(basePoints);
		    
		    int index = 0;
		    for (int i = 0; i < 550; i++)
		    {
			    var p = points[index] * multiplier;
			    points.Add(p);
                
			    index++;
		    }

		    isInitialized = true;
	    }
	    
	    public void AddPoints(double pointsValue)
	    {
		    // Points are dropped while a level-up is pending, so they never carry over into the
		    // next level.
		    if (allowLevelUp) return;
		    if (pointsValue <= 0) return;
		    if (!levelsEnabled) return;
		    if (!isInitialized) return;
		    
		    currentPoints += pointsValue;

		    // Reaching the threshold exactly also counts as a level-up.
		    if (currentPoints >= points[currentLevel])
		    {
			    progressbar.fillAmount = 1;
			    levelText.text = "LEVEL UP!";
			    
			    badgeAnimObj.SetActive(true);
			    badge.SetActive(false);
			    
			    allowLevelUp = true;
			    if (!fingerHelperTimerStarted && currentLevel < 3)
			    {
				    fingerHelperTimerStarted = true;
				    Invoke("ShowFingerHelper", 20f);
			    }

			    // Forces the bar full three more times, because a fill tween started by an earlier
			    // call may still be running and could write a lower value after the line above.
			    Invoke("MakeProgressbarFull", 0.5f);
			    Invoke("MakeProgressbarFull", 1f);
			    Invoke("MakeProgressbarFull", 1.5f);
		    }
		    else
		    {
			    // The bar shows progress toward the current threshold: 2500 points against 5000
			    // fills it halfway.
			    progressbar.DOFillAmount(Convert.ToSingle(currentPoints / points[currentLevel]), 0.25f);
			    levelText.text = "LEVEL " + (currentLevel + 1);
		    }
	    }

	    private void MakeProgressbarFull()
	    {
		    progressbar.fillAmount = 1;
	    }
	    
	    private void ShowFingerHelper()
	    {
		    // The hint only appears if the level-up is still pending and the panel hasn't been
		    // opened in the 20 s since scheduling.
		    if (levelsEnabled && allowLevelUp && !levelUpPanel.activeSelf)
		    {
			    fingerHelper.SetActive(true);
		    }
		    else
		    {
			    fingerHelper.SetActive(false);
		    }
	    }
	    
	    public void OnClick_TapToLevelUp()
	    {
		    if (allowLevelUp && levelsEnabled)
		    {
			    LevelUp();
		    }
	    }

	    private void LevelUp()
	    {
		    levelUpPanel.SetActive(true);
		    
		    levelText2.text = (currentLevel + 1).ToString();
            
		    // The coin reward is 30% of the upgrade's current cost: a cost of 1000 gives 300
		    // coins.
		    rewardCoins = (betterBoxesUpgrade.GetCurrentUpgradeCost() / 100) * 30;
		    // The x-coin reward equals the level shown to the player, so level 0 pays 1; the next
		    // line keeps it at least 1.
		    rewardXCoins = currentLevel + 1;
		    if (rewardXCoins <= 0) rewardXCoins = 1;
		    coinsRewardText.text = "+" + Utilities.NiceCurrencyFormat(rewardCoins, 2);
		    xCoinsRewardText.text = "+" + rewardXCoins;
		    
		    fingerHelperTimerStarted = false;
		    fingerHelper.SetActive(false);
		    badgeAnimObj.SetActive(false);
		    badge.SetActive(true);

		    SoundManager.Instance.PlaySound(Sounds.NewMinionDiscovered);
		    AnalyticsManager.Instance.SendEvent(AnalyticsEvent.userLevelUpHudAppear);
		    StartCoroutine(PlayLevelTextBounceAnimation());
		    StartCoroutine(DownAndUpLevelText());
	    }

	    private IEnumerator DownAndUpLevelText()
	    {
		    // Nudges the button text 3 units down and, after the same 0.25 s, back up, so its rest
		    // position is restored.
		    buttonTextRectTransform.DOAnchorPosY(buttonTextRectTransform.anchoredPosition.y - 3f, 0.25f);
		    yield return new WaitForSeconds(0.25f);
		    buttonTextRectTransform.DOAnchorPosY(buttonTextRectTransform.anchoredPosition.y + 3f, 0.25f);
	    }
	    
	    private IEnumerator PlayLevelTextBounceAnimation()
	    {
		    levelText2.GetComponent<Animator>().SetTrigger("Start");
		    yield return new WaitForSeconds(0.75f);
		    // Swaps in the next level number partway through the bounce animation.
		    levelText2.text = (currentLevel + 2).ToString();
	    }

	    /// <summary>
	    /// Collecting at the base reward: the level is raised first, then the reward effects play
	    /// with the amounts from LevelUp.
	    /// </summary>
	    public void OnClick_Collect()
	    {
		    IncreaseLevel();
		    SoundManager.Instance.PlaySound(Sounds.ButtonClick);
		    
		    coinsRewardEffectText.text = Utilities.NiceCurrencyFormat(rewardCoins, 2);
		    coinsRewardEffect.PlayRewardEffect(rewardCoins);
		    
		    xCoinsRewardEffectText.text = rewardXCoins.ToString();
		    xCoinsRewardEffect.PlayRewardEffectXCoins(rewardXCoins);
		    
		    videoNotAvailableBadge.CloseAnyPanelWithVideoButton();
		    AnalyticsManager.Instance.SendEvent(AnalyticsEvent.userLevelUpHudCollect);
	    }

	    public void OnClick_Watch()
	    {
		    // This only asks for the video; the level and reward change happen in OnVideoWatched.
		    AdsManager.Instance.ShowRewardedVideo(VideoType.LevelUp);
		    SoundManager.Instance.PlaySound(Sounds.ButtonClick);
	    }

	    public void OnVideoWatched()
	    {
		    // Triples both rewards before IncreaseLevel, so 300 coins and 2 x-coins become 900 and
		    // 6. The effects wait until the video effect closes and its callback
		    // OnVideoEffectClose runs.
		    rewardCoins *= 3;
		    rewardXCoins *= 3;
		    IncreaseLevel();
		    Facebook.FacebookAnalyticsManager.TrackEvent("rewardedVideo_shown_player_level_up", currentLevel);
		    VideoWatchedEffect.Instance.ShowEffect("YOU GOT <color=#facc2e>" + Utilities.NiceCurrencyFormat(rewardCoins, 2) + "</color> COINS BOOST! NICE!", rewardIconSpr, OnVideoEffectClose);
		    
		    videoNotAvailableBadge.CloseAnyPanelWithVideoButton();
		    AnalyticsManager.Instance.SendEvent(AnalyticsEvent.userLevelUpHudCollectVideo);
	    }

	    /// <summary>
	    /// Shared end of both reward paths: clears the pending state so AddPoints resumes, and
	    /// starts the new level from 0 points.
	    /// </summary>
	    private void IncreaseLevel()
	    {
		    allowLevelUp = false;
		    levelUpPanel.SetActive(false);
		    currentPoints = 0;

		    currentLevel++;
		    
		    progressbar.fillAmount = 0;

		    levelText.text = levelText2.text = "LEVEL " + (currentLevel + 1);

		    Facebook.FacebookAnalyticsManager.TrackEvent("player_level_up", currentLevel);
	    }

	    private void OnVideoEffectClose()
	    {
		    coinsRewardEffectText.text = Utilities.NiceCurrencyFormat(rewardCoins, 2);
		    coinsRewardEffect.PlayRewardEffect(rewardCoins);
		    
		    xCoinsRewardEffectText.text = rewardXCoins.ToString();
		    xCoinsRewardEffect.PlayRewardEffectXCoins(rewardXCoins);
	    }


	    /// <summary>
	    /// Jumps several levels in one call with the same reset as IncreaseLevel, but sends no
	    /// level-up analytics event.
	    /// </summary>
	    public void IncreaseCurrentLevelBy(int count)
	    {
		    allowLevelUp = false;
		    levelUpPanel.SetActive(false);
		    currentPoints = 0;

		    currentLevel+=count;
		    
		    progressbar.fillAmount = 0;

		    levelText.text = levelText2.text = "LEVEL " + (currentLevel + 1);
	    }

	    private void SetLevelForOldUser()
	    {
		    // Only applies while the level is still 0 and at least minion 4 is unlocked.
		    // LastUnlockedMinion 10 gives 10 / 1.3 ≈ 7.69, truncated to level 7 and shown as
		    // "LEVEL 8".
		    if (currentLevel == 0 && MinionsManager.Instance.LastUnlockedMinion >= 4 && levelsEnabled)
		    {
			    float lvl = MinionsManager.Instance.LastUnlockedMinion / 1.3f;
			    
			    SetCurrentLevel((int)lvl);
	
			    levelText.text = levelText2.text = "LEVEL " + (currentLevel + 1);

			    currentPoints = 0;
		    }
	    }
    }
}
