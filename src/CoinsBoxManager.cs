/*
 * Pays a coin reward after a rewarded video. OnVideoWatched adds up the coin output of every
 * Minion in the scene, times 120, and shows that amount in a popup. When the popup closes,
 * OnVideoEffectClosed plays the reward effect with the same value. rewardValue carries the amount
 * between the two steps, and Start must hook the close callback first.
 */
using System;
using AnalyticsEnums;
using Facebook;
using Features;
using UnityEngine;
using UnityEngine.UI;

public class CoinsBoxManager : MonoBehaviour
{
    [SerializeField]
    private Sprite rewardSprite;

    public Action onVideoEffectClose;

    [SerializeField]
    private Text coinsRewardEffectText;
    [SerializeField]
    private RewardEffect coinsRewardEffect;

    private double rewardValue;

    // Use this for initialization
    void Start ()
    {
        onVideoEffectClose += OnVideoEffectClosed;
    }

    [ContextMenu("On Video Watched")]
    public void OnVideoWatched()
    {
        double totalMinionsIncome = 0;
        var minions = FindObjectsOfType<Minion>();
        foreach (var minion in minions)
        {
            totalMinionsIncome += minion.GetProduceCoinsValue();
        }
        // For example, two minions producing 3 and 5 give 8 × 120 = 960 coins.
        rewardValue = totalMinionsIncome * 120;
        VideoWatchedEffect.Instance.ShowEffect("YOU GOT " + Utilities.NiceCurrencyFormat(rewardValue, 2) + " COINS BOOST! Nice!", rewardSprite, onVideoEffectClose);
        FacebookAnalyticsManager.TrackEvent("coinsbox_shown");
    }

    public void OnVideoEffectClosed()
    {
        coinsRewardEffectText.text = Utilities.NiceCurrencyFormat(rewardValue, 2);
        coinsRewardEffect.PlayRewardEffect(rewardValue);
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.coinBoxBoosterVideoClicked);
    }
}
