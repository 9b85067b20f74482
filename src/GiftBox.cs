/*
 * Runs a free gift box in the shop that becomes claimable after a countdown and drops a gift
 * prefab onto a random free map cell. Everything is gated by FeatureActivated. The countdown
 * starts only above level 5, and Update ticks it down, switching the shop buttons when it reaches
 * zero. Each claimed gift raises a saved gift level, capped at 2, which lengthens later countdowns
 * chosen by Timer.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using GemsCounterHolder;
using Crates;
using Configuration;

public class GiftBox : SingletonBehaviour<GiftBox>
{
    public Text MysteryBoxTitleText;
    public GameObject UnlockAtLevelTextGO;
    public Image GiftImg;
    public GameObject ButtonGO;
    public GameObject ButtonFreeGO;
    public GameObject ButtonTimerGO;
    public Text TimerText;
    public GameObject GiftPrefab;
    public GameObject SuccessGiftPanel;
    public bool FeatureActivated = false;

    private float _timer = 3 * 60; //3min
    private bool _activated = false;
    /// <summary>
    /// Seconds left until the gift can be claimed; zero or below means it is available.
    /// </summary>
    private float _currTimer = 0;

    /// <summary>
    /// Saved under "GiftLevel". It selects the countdown length in Timer and stays at 2 or below
    /// after a drop.
    /// </summary>
    private int _giftLevel = 0;

    void Start()
    {
        if (FeatureActivated)
        {
            _giftLevel = PlayerPrefs.GetInt("GiftLevel");
            StartIfAvailable();
        }
    }

    public void StartIfAvailable()
    {
        //start game
        if (FeatureActivated)
        {
            // At level 5 or below the countdown is not started, so _currTimer keeps its value.
            if (LevelSystem.Instance.CurrentLevel > 5)
            {
                StartTimer();
            }
        }
    }

    private void StartTimer()
    {
        // _activated prevents a running countdown from being restarted.
        if (!_activated)
        {
            if (FeatureActivated)
            {
                _activated = true;
                _currTimer = Timer();
            }
        }
    }

    void Update()
    {
        if (_activated)
        {
            if (FeatureActivated)
            {
                //timer
                if (_currTimer > 0)
                {
                    _currTimer -= Time.deltaTime;
                    TimerText.text = _currTimer.FloatToTime("#0:00");
                }
                else //gift is available
                {
                    GiftAvailable();
                    // Clearing _activated stops Update from calling GiftAvailable on every frame;
                    // DropGift sets it again.
                    _activated = false; //disables update
                }
            }
        }
    }

    void GiftAvailable()
    {
        UnlockAtLevelTextGO.SetActive(false);
        GiftImg.color = Color.white;
        ButtonGO.SetActive(true);
        ButtonFreeGO.SetActive(true);
        ButtonTimerGO.SetActive(false);
    }

    void GiftNotAvailable()
    {
        UnlockAtLevelTextGO.SetActive(false);
        GiftImg.color = Color.white;
        ButtonGO.SetActive(true);
        ButtonFreeGO.SetActive(false);
        ButtonTimerGO.SetActive(true);
    }

    public void OnShopOpen()
    {
        if (FeatureActivated)
        {
            // The gift buttons are switched only once LastUnlockedMinion exceeds 4; before that
            // OnShopOpen leaves them untouched.
            if (MinionsManager.Instance.LastUnlockedMinion > 4)
            {
                if (_currTimer > 0)
                {
                    GiftNotAvailable();
                }
                else
                if (_currTimer <= 0)
                {
                    GiftAvailable();
                }
            }
        }
    }

    public void OnClick_GetGift()
    {
        // Clicks during the countdown do nothing.
        if (_currTimer <= 0)
        {
            // With no free cell, no gift drops and the countdown is not restarted; only sounds
            // play.
            if (Map.Instance.IsFreeCellAvailable())
            {
                DropGift();
                SoundManager.Instance.PlaySound(Sounds.GotGift);
            }
            else
            {
                SoundManager.Instance.PlaySound(Sounds.OpenPanel);
                SoundManager.Instance.PlaySound(Sounds.OpenPanel);
            }
        }
    }

    void DropGift()
    {
        GameObject go = Instantiate(GiftPrefab);
        Transform crateTransform = Map.Instance.GetRndFreeCellTransform();
        go.transform.SetParent(crateTransform);
        // Marks the cell occupied so later free-cell lookups skip it.
        crateTransform.GetComponent<Cell>().IsEmpty = false;
        go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 10f);
        go.transform.localScale = new Vector2(MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel), MapSettings.Instance.GetCrateScale(LevelSystem.Instance.CurrentLevel));

        SuccessGiftPanel.SetActive(true);

        _activated = true;
        _currTimer = Timer();

        GiftNotAvailable();

        // Timer was read above, before this increment, so each countdown uses the previous level.
        // Starting from a saved level of 0, countdowns run 90, 90, 120, then 180 s from then on.
        _giftLevel = (_giftLevel + 1) > 2 ? 2 : (_giftLevel + 1);
        PlayerPrefs.SetInt("GiftLevel", _giftLevel);

        SoundManager.Instance.PlaySound(Sounds.DropBox);
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_GiftBox);
    }

    int Timer()
    {
        //respawn time
        switch (_giftLevel)
        {
            case 0:
                return 90;
            case 1:
                return 120;
            case 2:
                return 180;
        }

        // Any other saved level returns 0, which makes the gift available on the next frame.
        return 0;
    }
}
