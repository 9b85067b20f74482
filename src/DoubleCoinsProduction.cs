/*
 * Runs a timed double-coin-production boost that a rewarded video starts or extends. OnClick_Watch
 * asks AdsManager for a video, and VideoWatchedCallback then calls DoubleProductionStart. That
 * method sets or pushes back the end time, saves it to PlayerPrefs as a DateTime binary string,
 * and marks the boost active. Init runs 0.1 s after Start and reloads the saved end time, so a
 * boost survives restarts. Each frame, Update redraws the countdown, shows the extend button and
 * extend-offer panel near the end, and calls DoubleProductionEnd once time runs out, which
 * restarts the attention bounce on the button.
 */
using Configuration;
using System;
using System.Globalization;
using Crates;
using Features;
using Tickets;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Logic of double coins production (boost)
/// </summary>
public class DoubleCoinsProduction : SingletonBehaviour<DoubleCoinsProduction>
{
    #region Variables
    public Image TimerSliderImg;
    public Text TimerText;
    public GameObject DoubleProductionHUD;
    public GameObject WatchBtnGO;
    public GameObject ButtonShine;
    public Text BoostText;
    public GameObject AvatarEffectEnabled;
    public GameObject AvatarEffectDisabled;
    public Animator ButtonAnimator;
    public VideoNotAvailableBadge VideoNotAvailableBadge;
    public Text Description;
    public ExtendBonusForVideo extendBonusForVideo;
    public GameObject timerIndicator;

    /// <summary>
    /// Minutes one video adds. SetX2BoostLength changes it and recomputes timeToHideWatchButtonMin
    /// so the two stay in step.
    /// </summary>
    int boostDurationForOneVideoMin = 10; //timer

    /// <summary>
    /// Used only by Test_MinusMin, which adds it to the end time, so a negative value moves the end
    /// earlier.
    /// </summary>
    [Space(30), SerializeField] int minutes;

    DateTime timeToEffectEnd;
    /// <summary>
    /// The watch button is hidden while the remaining minutes are at or above this value. With the
    /// default of 10 this is 115.
    /// </summary>
    float timeToHideWatchButtonMin;
    bool isActivated;

    #endregion

    #region Start

    void Start()
    {
        Invoke("Init", 0.1f);
    }

    void Init()
    {
        //hide for(120min - 10min + 5min) => 15 minutes remain before effect end
        timeToHideWatchButtonMin = 120 - boostDurationForOneVideoMin + 5;  //120 is max boost time

        if (PlayerPrefs.HasKey("TimeToDoubleEffectEnd"))
        {
            // The saved string is ToBinary output, so it is parsed back as a long. A non-numeric
            // value would make Convert.ToInt64 throw here.
            var _value = Convert.ToInt64(PlayerPrefs.GetString("TimeToDoubleEffectEnd"));
            timeToEffectEnd = DateTime.FromBinary(_value);

            // A saved end time that has already passed leaves isActivated false, so the bounce
            // repeat below is scheduled as usual.
            if ((timeToEffectEnd - DateTime.Now).TotalSeconds > 0)
            {
                isActivated = true;
                AvatarEffectEnabled.SetActive(true);
                AvatarEffectDisabled.SetActive(false);
                StopBounceEffect();
            }
            else
            {
                StopBounceEffect();
            }
        }

        // With no boost running, the bounce first fires after 5 s, then every 30 s, until
        // DoubleProductionStart cancels it.
        if (!isActivated)
        {
            InvokeRepeating("StartBounceEffect", 5, 30);
        }
    }
    #endregion

    void Update()
    {
        if (isActivated)
        {
            var timeSpan = timeToEffectEnd - DateTime.Now;

            TimerText.text = timeSpan.NiceReadableHoursMinutes();

            BoostText.text = timeSpan.NiceReadableHoursMinutes();

            // Fill is the remaining share of the 2-hour cap: 30 minutes left gives 1800 / 7200 =
            // 0.25.
            TimerSliderImg.fillAmount = (float)timeSpan.TotalSeconds / (2 * 60 * 60);

            //show button for extend boost
            WatchBtnGO.SetActive(!(timeSpan.TotalMinutes >= timeToHideWatchButtonMin));

            //extend back time
            if (timeSpan.TotalSeconds <= extendBonusForVideo.SecondsLeftToDisplayOffer)
            {
                //show panel with seconds left
                extendBonusForVideo.ShowPanel(ExtendBonusForVideo.BonusType.DoubleCoinsProduction);
                // While inside the offer window, the whole seconds left (truncated) are passed to
                // the panel on every frame.
                extendBonusForVideo.DisplaySecondsLeft((int)timeSpan.TotalSeconds, ExtendBonusForVideo.BonusType.DoubleCoinsProduction);
            }

            // Once the end time has passed, DoubleProductionEnd clears isActivated, so from the
            // next frame Update only resets BoostText.
            if (timeSpan.TotalSeconds < 0)
            {
                DoubleProductionEnd();
            }
            //sec left
            if (timeSpan.TotalSeconds <= extendBonusForVideo.SecondsLeftToDisplayOffer)
            {
                extendBonusForVideo.ShowPanel(ExtendBonusForVideo.BonusType.DoubleCoinsProduction);
            }
        }
        else
        {
            // With no boost, only BoostText is reset; TimerText and the slider keep their last
            // values.
            BoostText.text = "00:00";
        }
    }

    #region Shop utils
    /// <summary>
    /// Open gameobject, add description
    /// </summary>
    public void OnClick_OpenHUD()
    {
        DoubleProductionHUD.SetActive(true);
        SoundManager.Instance.PlaySound(Sounds.OpenPanel);
        // With the default length of 10, TimeFormat yields "10 MINUTES".
        Description.text = "<color=#ffa500ff>X2 COINS PRODUCTION</color> FOR " + TimeFormat(boostDurationForOneVideoMin);

        AvatarEffectEnabled.SetActive(isActivated);
        AvatarEffectDisabled.SetActive(!isActivated);
    }

    string TimeFormat(int min)
    {
        // Example: 150 gives hours 2 and minutes 30, and 30 / 60 prints as "0.5", giving "2.5
        // HOURS". 65 gives 5 / 60 = 0.0833…, which keeps two digits: "1.08 HOURS".
        int hours = min / 60; //integer part
        int minutes = min % 60; //remaining

        //transform min to hours: 60mins = 1hour
        if (hours > 0)
        {
            if (hours == 1 && minutes == 0)
            {
                return "1 HOUR";
            }

            if (minutes > 0)
            {
                float h = (float)minutes / 60; // 5/60 = 0.08
                // Invariant culture guarantees the '.' separator that Split relies on, whatever
                // the device locale.
                string decimalPart = h.ToString(CultureInfo.InvariantCulture).Split('.')[1];

                if (decimalPart.Length > 1)
                {
                    return hours.ToString() + '.' + decimalPart[0] + decimalPart[1] + " HOURS";
                }
                return hours.ToString() + '.' + decimalPart[0] + " HOURS";
            }

            if (minutes == 0)
            {
                return hours.ToString() + " HOURS";
            }
        }
        else
        {
            // Any value under 60, including 0, is printed as whole minutes.
            return minutes.ToString() + " MINUTES";
        }
        throw new Exception("wrong minutes input");
    }

    public void OnClick_Watch()
    {
        SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        // This only requests the video; the boost itself is started in VideoWatchedCallback.
        AdsManager.Instance.ShowRewardedVideo(VideoType.DoubleCoinsProduction);
    }

    public void VideoWatchedCallback()
    {
        // The boost starts first so that SendHoursCountAnalyticsEvent below reads the new end
        // time.
        DoubleProductionStart();

        //add free crates if any
        CratesManager.Instance.FillEmptyCells();

        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_DoubleCoinsProduction);
        SendHoursCountAnalyticsEvent();
        Facebook.FacebookAnalyticsManager.TrackEvent("rewarded_shown_boost");
        VideoNotAvailableBadge.CloseAnyPanelWithVideoButton();
    }

    private void SendHoursCountAnalyticsEvent()
    {
        // Remaining time is bucketed into 10-minute bands, each including its upper bound. For
        // example, 25 minutes gives "30m", and anything past 120 also gives "120m". Zero or less
        // leaves eventId empty, so only the base name is sent.
        TimeSpan drTime = timeToEffectEnd - DateTime.Now;

        string eventId = string.Empty;

        if (drTime.TotalMinutes > 0 && drTime.TotalMinutes <= 10)
        {
            eventId = "10m";
        }
        else if (drTime.TotalMinutes > 10 && drTime.TotalMinutes <= 20)
        {
            eventId = "20m";
        }
        else if (drTime.TotalMinutes > 20 && drTime.TotalMinutes <= 30)
        {
            eventId = "30m";
        }
        else if (drTime.TotalMinutes > 30 && drTime.TotalMinutes <= 40)
        {
            eventId = "40m";
        }
        else if (drTime.TotalMinutes > 40 && drTime.TotalMinutes <= 50)
        {
            eventId = "50m";
        }
        else if (drTime.TotalMinutes > 50 && drTime.TotalMinutes <= 60)
        {
            eventId = "60m";
        }
        else if (drTime.TotalMinutes > 60 && drTime.TotalMinutes <= 70)
        {
            eventId = "70m";
        }
        else if (drTime.TotalMinutes > 70 && drTime.TotalMinutes <= 80)
        {
            eventId = "80m";
        }
        else if (drTime.TotalMinutes > 80 && drTime.TotalMinutes <= 90)
        {
            eventId = "90m";
        }
        else if (drTime.TotalMinutes > 90 && drTime.TotalMinutes <= 100)
        {
            eventId = "100m";
        }
        else if (drTime.TotalMinutes > 100 && drTime.TotalMinutes <= 110)
        {
            eventId = "110m";
        }
        else if (drTime.TotalMinutes > 110 && drTime.TotalMinutes <= 120)
        {
            eventId = "120m";
        }
        else if (drTime.TotalMinutes > 120)
        {
            eventId = "120m";
        }

        string eventIdBase = "Video_DoubleCoinsProduction";
        string analyticsName = eventIdBase + eventId;

        AnalyticsManager.Instance.OnClick_SendEvent(analyticsName);
    }

    #endregion

    #region Logid
    private void DoubleProductionStart()
    {
        if (!isActivated)
        {
            // A fresh boost lasts one video's length from now.
            timeToEffectEnd = DateTime.Now.AddMinutes(boostDurationForOneVideoMin);
        }
        else // extend time logic
        {
            //if time shifted is 2 hour limit then set it to max

            DateTime timeAfterExtend = timeToEffectEnd.AddMinutes(boostDurationForOneVideoMin);
            var span = timeAfterExtend - DateTime.Now;
            // Hours is the whole-hour component of the span. Example: 115 minutes left plus 10
            // gives 125 minutes, so Hours is 2 and the end is clamped to exactly 2 hours from now.
            if (span.Hours >= 2)
            {
                timeToEffectEnd = DateTime.Now.AddHours(2);
            }
            else
            {
                timeToEffectEnd = timeToEffectEnd.AddMinutes(boostDurationForOneVideoMin);
            }
        }

        //set string deadline for boost
        PlayerPrefs.SetString("TimeToDoubleEffectEnd", timeToEffectEnd.ToBinary().ToString());

        isActivated = true;

        SoundManager.Instance.PlaySound(Sounds.DoubleProductionWatched);

        StopBounceEffect();

        AvatarEffectEnabled.SetActive(true);
        AvatarEffectDisabled.SetActive(false);

        // Stops the repeating bounce that Init or DoubleProductionEnd scheduled; StopBounceEffect
        // above only hides the shine.
        CancelInvoke("StartBounceEffect");

        //Bonus for SIMPLE mode
        if (SimpleVersion.Instance.Enabled)
        {
            timerIndicator.SetActive(true);
        }
    }

    void DoubleProductionEnd()
    {
        isActivated = false;
        // Restarts the same cycle that Init schedules for an inactive boost: the first bounce
        // after 5 s, then one every 30 s.
        InvokeRepeating("StartBounceEffect", 5, 30);

        AvatarEffectEnabled.SetActive(false);
        AvatarEffectDisabled.SetActive(true);

        if (SimpleVersion.Instance.Enabled)
        {
            timerIndicator.SetActive(false);
        }
    }

    public bool IsActivated()
    {
        return isActivated;
    }

    void StopBounceEffect()
    {
        // ButtonShine may be left unassigned, so it is null-checked before use.
        if (ButtonShine != null)
        {
            ButtonShine.SetActive(false);
        }
    }

    void StartBounceEffect()
    {
        ButtonAnimator.SetTrigger("Start");

        if (ButtonShine != null)
        {
            ButtonShine.SetActive(true);
        }
    }

    public void SetX2BoostLength(int length)
    {
        boostDurationForOneVideoMin = length;
        // Uses the same formula as Init, so a 20-minute length hides the button from 105 minutes
        // left.
        timeToHideWatchButtonMin = 120 - boostDurationForOneVideoMin + 5;  //120 is max boost time
    }
    #endregion

    #region Test
    [ContextMenu("Test_MinusHour")]
    public void Test_MinusHour()
    {
        timeToEffectEnd = timeToEffectEnd.AddHours(-1);
    }

    [ContextMenu("Test_MinusMin")]
    public void Test_MinusMin()
    {
        // Adds the inspector's minutes field, so a negative value shortens the boost.
        timeToEffectEnd = timeToEffectEnd.AddMinutes(minutes);
    }
    #endregion

    //add 10 minutes for ticket bonus
    public void ExtendBonus()
    {
        // Adds 10 minutes to the stored end time even if it has already passed, and applies no
        // 2-hour cap. If the old end is more than 10 minutes in the past, the new end is still
        // past, and Update ends the boost on the next frame.
        timeToEffectEnd = timeToEffectEnd.AddMinutes(10);      //order matter
        //set string deadline for boost
        PlayerPrefs.SetString("TimeToDoubleEffectEnd", (timeToEffectEnd).ToBinary().ToString());
        // Only Update's timer display reacts to this; unlike DoubleProductionStart, the avatar
        // effects are not swapped and the bounce is not cancelled.
        isActivated = true;
    }
}
