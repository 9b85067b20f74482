/*
 * Saves the wall-clock time when the app pauses or quits, and rewards the time spent away on start
 * or resume once the tutorial is finished. Being away for more than a minute refills empty cells.
 * More than three minutes opens a panel with offline coins, based on the current minions'
 * production and the double-production boost left at quit. Watching a rewarded video multiplies
 * the reward by the value from the sibling WelcomeBackABTestEarnings component before the coin
 * effects play.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Upgrades;
using Features;

public class WelcomeBack : SingletonBehaviour<WelcomeBack> 
{
    // UI
    public GameObject Panel;
    public GameObject CloseButton;
    public Text RewardEffectEarnedAmountText;
    public Text RewardEffectTripleAmountText;
    public GameObject DoubledPanel;
    public Text DoubleTripleText2;
    public Text TimePeriodText;
    public VideoNotAvailableBadge VideoNotAvailableBadge;
    public Text AdBoostTimeText;
    public Text TripleCoinsAmountText;
    public Text CoinsAmountText;


    private double earnedCoins;

    private int coinsMultiplier;

    private bool emptyCellsFilled;

    [SerializeField]
    private RewardEffect rewardEffect;
    [SerializeField]
    private RewardEffect tripleRewardEffect;

    void Start ()
    {
        // Start and resume both wait 3.5 seconds before reading the saved quit time and the
        // tutorial step.
        Invoke("LoadWithDelay", 3.5f);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            SaveQuitTime();
        }
        else
        {
            Invoke("LoadWithDelay", 3.5f);
        }
    }

    void OnApplicationQuit()
    {
        SaveQuitTime();
    }

    void SaveQuitTime()
    {
        // ToBinary keeps the DateTime kind, so FromBinary in LoadWithDelay restores the same local
        // time.
        long temp = DateTime.Now.ToBinary();
        PlayerPrefs.SetString("QuitTime", temp.ToString());
    }

    void LoadWithDelay()
    {
        if (TutorialManager.Instance.currentStep == TutorialStep.Finished)
        {
            string tempString = PlayerPrefs.GetString("QuitTime");

            if (!string.IsNullOrEmpty(tempString))
            {
                long _currTime = Convert.ToInt64(tempString);
                DateTime _currDateTime = DateTime.FromBinary(_currTime);
                TimeSpan _tempTimeSpan = DateTime.Now - _currDateTime;

                // Counts the boost seconds that overlapped the absence. For example, quitting at
                // 10:00 with a boost ending at 10:05 and returning at 10:03 leaves 300 seconds at
                // quit, capped to the 180 seconds away. A boost that was already over at quit
                // gives 0.
                int timeToDoubleEffectEnd = 0;

                if (PlayerPrefs.HasKey("TimeToDoubleEffectEnd"))
                {
                    long _timeToDoubleEffectEndLong = Convert.ToInt64(PlayerPrefs.GetString("TimeToDoubleEffectEnd"));
                    DateTime _timeToDoubleEffectEndDate = DateTime.FromBinary(_timeToDoubleEffectEndLong);

                    TimeSpan _currTimeSpan = _currDateTime - _timeToDoubleEffectEndDate;

                    if (_currDateTime > _timeToDoubleEffectEndDate)
                    {
                        timeToDoubleEffectEnd = 0;
                    }
                    else if (_currTimeSpan.TotalSeconds <= 0)
                    {
                        timeToDoubleEffectEnd = Mathf.Abs((int)(_currTimeSpan.TotalSeconds));

                        if (timeToDoubleEffectEnd > (int)_tempTimeSpan.TotalSeconds)
                        {
                            timeToDoubleEffectEnd = (int)_tempTimeSpan.TotalSeconds;
                        }
                    }
                }

                // Both thresholds are measured in seconds away; between 60 and 180 seconds, only
                // the cells refill.
                if (_tempTimeSpan.TotalSeconds > 60)
                {
                    FillEmptyCells();
                }

                if (_tempTimeSpan.TotalSeconds > 180)
                {
                    DisplayPanel((int)_tempTimeSpan.TotalSeconds, timeToDoubleEffectEnd);
                }
            }
        }
    }

    private void FillEmptyCells()
    {
        // The flag blocks a second fill within three seconds, as happens when both Start and a
        // resume schedule LoadWithDelay.
        if (!emptyCellsFilled)
        {
            emptyCellsFilled = true;
            Invoke("ResetFillEmptyCellsFlag", 3);

            CratesManager.Instance.FillEmptyCells();
        }
    }

    private void ResetFillEmptyCellsFlag()
    {
        emptyCellsFilled = false;
    }

    void DisplayPanel(int welcomeBackTimeSec, int doubleProdTimeSec)
    {
        Panel.SetActive(true);

        // These labels show the times before the caps below are applied.
        TimePeriodText.text = Utilities.NiceReadableDaysHoursMinutesSeconds(TimeSpan.FromSeconds((double)welcomeBackTimeSec));
        AdBoostTimeText.text = Utilities.NiceReadableDaysHoursMinutesSeconds(TimeSpan.FromSeconds((double)doubleProdTimeSec));

        // Upgrades 9 and 5 are read by fixed index. The away time is capped at the maximum offline
        // period, and the boost time is capped at the away time.
        float maxOfflinePeriodSec = UpgradesManager.Instance.Upgrades[9].GetComponent<Upgrades.For_Gems.OfflineProduction>().GetCurrentOfflinePeriod();
        if (welcomeBackTimeSec > maxOfflinePeriodSec) welcomeBackTimeSec = (int)maxOfflinePeriodSec;
        if (doubleProdTimeSec > welcomeBackTimeSec) doubleProdTimeSec = welcomeBackTimeSec;

        Panel.GetComponentInChildren<Animator>().SetTrigger("Open");

        // Calculating earnes rewards
        int multip = UpgradesManager.Instance.Upgrades[5].GetComponent<Upgrades.For_Coins.OfflineProduction>().GetCurrentOfflineProductionMultiplier();
        // With production of 100 per second, 3600 seconds away and a multiplier of 1: 50 × 3600 /
        // 100 gives 1800, which doubles to 3600. A boost covering half the time adds 3600 × 0.5 /
        // 4 = 450, for a total of 4050.
        double earnedPerSecond = (WeaponProduceCPS() / 2) * welcomeBackTimeSec / 100;
        earnedCoins = earnedPerSecond * multip;

        // Double earned
        earnedCoins *= 2;

        if (doubleProdTimeSec > 0)
        {
            float sec = (float)doubleProdTimeSec / (float)welcomeBackTimeSec;

            double doubleEarned = (earnedCoins * sec) / 4;
            if (earnedCoins > 0 && doubleEarned > 0)
            {
                earnedCoins = earnedCoins + doubleEarned;
            }
        }

        RewardEffectEarnedAmountText.text = Utilities.NiceCurrencyFormat(earnedCoins, 2);
        CoinsAmountText.text = Utilities.NiceCurrencyFormat(earnedCoins, 2);

        // The preview shows three times the base, matching the multiplier of 3 returned a few
        // lines below.
        RewardEffectTripleAmountText.text = Utilities.NiceCurrencyFormat(earnedCoins * 3, 2);
        TripleCoinsAmountText.text = Utilities.NiceCurrencyFormat(earnedCoins * 3, 2);
        // Must run before OnShowPanel, which reads the multiplier stored by this call.
        coinsMultiplier = GetComponent<WelcomeBackABTestEarnings>().GetCoinsMultiplier();


        SoundManager.Instance.PlaySound(Sounds.OpenGiftPanel);
        DeactivateGOWithDelay.Instance.OnClick_Activate(CloseButton);

        GetComponent<WelcomeBackABTestEarnings>().OnShowPanel();
    }

    public double WeaponProduceCPS()
    {
        double sum = 0;
        // Sums the current production of every Minion in the scene; DisplayPanel treats the result
        // as coins per second.
        Minion[] minion = FindObjectsOfType<Minion>();
        for (int i = 0; i < minion.Length; i++)
        {
            sum += minion[i].GetProduceCoinsValue();
        }
        return sum;
    }

    public void OnClick_Double()
    {
        AdsManager.Instance.ShowRewardedVideo(VideoType.WelcomeBack);
    }

    public void OnVideoWatched()
    {
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_WelcomeBack);
        Panel.SetActive(false);
        DoubledPanel.SetActive(true);
        DoubleTripleText2.text = coinsMultiplier == 2 ? "X2" : "X3";

        //Coins
        earnedCoins *= coinsMultiplier;
        // earnedCoins has already been multiplied above, and a second call of this method would
        // multiply it again.
        tripleRewardEffect.SetStartPositionAndDisplayCoinWithDelay(0.3f);

        SoundManager.Instance.PlaySound(Sounds.OpenPanel);

        GetComponent<WelcomeBackABTestEarnings>().OnVideoWatched();

        Facebook.FacebookAnalyticsManager.TrackEvent("rewarded_shown_offline");

        VideoNotAvailableBadge.CloseAnyPanelWithVideoButton();
    }

    public void OnClick_PlayCoinEffect()
    {
        rewardEffect.PlayRewardEffect(earnedCoins);
    }

    public void OnClick_PlayTripleCoinEffect()
    {
        // Plays the already multiplied earnedCoins, so the amount matches the tripled preview
        // text.
        tripleRewardEffect.PlayRewardEffect(earnedCoins);
    }
}
