/*
 * Supplies the reward multiplier for the welcome-back panel and sends analytics events, chosen by
 * that multiplier, for showing the panel and for watching its video. currentMultiplier is set only
 * in GetCoinsMultiplier, so both event methods must run after it.
 */
using UnityEngine;

public class WelcomeBackABTestEarnings : MonoBehaviour 
{
    [SerializeField]
    private bool abTestEnable = true;

    private int currentMultiplier;

    private bool canGetCoins = true;

    public int GetCoinsMultiplier()
    {
        // Fixed at 3, matching the X3 label and the tripled preview text in WelcomeBack. Kept for
        // the A/B events below.
        currentMultiplier = 3;
        return currentMultiplier;
    }

    void AllowCanGetCoins()
    {
        canGetCoins = true;
    }

    public void OnShowPanel()
    {
        if (abTestEnable)
        {
            // A multiplier of 3 sends the X2-named event and a multiplier of 4 sends the X3-named
            // one. With abTestEnable off, nothing is sent.
            if (currentMultiplier == 3)
            {
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WelcomeBackAB_ShowX2Panel);
            }
            else if (currentMultiplier == 4)
            {
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WelcomeBackAB_ShowX3Panel);
            }
        }
    }

    public void OnVideoWatched()
    {
        if (abTestEnable)
        {
            // Uses the same mapping from multiplier to event name as OnShowPanel, so the shown and
            // watched events stay paired.
            if (currentMultiplier == 3)
            {
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WelcomeBackAB_X2VideoWatched);
            }
            else if (currentMultiplier == 4)
            {
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WelcomeBackAB_X3VideoWatched);
            }
        }
    }
}
