/*
 * Grants the magnet box reward. OnVideoWatched shows the reward effect and tracks the event.
 * Closing the effect turns on the magnet through MagnetMerge and sends analytics.
 */
using UnityEngine;
using Tickets;
using Features;
using Facebook;

public class MagnetBoxManager : MonoBehaviour
{
    public System.Action onVideoEffectClose;
    [SerializeField]
    private MagnetMerge magnetMerge;
    [SerializeField]
    private Sprite rewardSprite;

    private void Start()
    {
        // OnVideoWatched passes the delegate as it is at call time, so a call made before Start
        // passes no handler.
        onVideoEffectClose += OnVideoEffectClosed;
    }

    [ContextMenu("On Video Watched")]
    public void OnVideoWatched()
    {
        VideoWatchedEffect.Instance.ShowEffect("MAGNET IS WORKING FOR 3 MIN NOW! Hurray!", rewardSprite, onVideoEffectClose);
        FacebookAnalyticsManager.TrackEvent("magnetbox_shown");
    }

    public void OnVideoEffectClosed()
    {
        magnetMerge.ActivateFromVideoWatching();
        AnalyticsManager.Instance.SendEvent(AnalyticsEvent.magnetBoxBoosterVideoClicked);
    }
}
