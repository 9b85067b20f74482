using UnityEngine;
using Facebook;
using Features;

namespace GameEvents.SpeedBoost
{
    /// <summary>
    /// Doubles game speed through the global Time.timeScale, so every scaled timer and tween also
    /// runs twice as fast.
    /// </summary>
    public class SpeedBoostManager : MonoBehaviour
    {
        public System.Action onVideoEffectClose;

        [SerializeField]
        private Sprite rewardSprite;

        /// <summary>
        /// Seconds. Invoke runs on scaled time, so the stop is scheduled at twice this to last
        /// this many real seconds at 2x speed.
        /// </summary>
        private int speedBoostDuration = 120;

        private void Start()
        {
            onVideoEffectClose += OnVideoEffectClosed;
        }

        [ContextMenu("On Video Watched")]
        public void OnVideoWatched()
        {
            VideoWatchedEffect.Instance.ShowEffect("YOU GOT " + speedBoostDuration.ToString() + " SECONDS X2 BOOST! Nice!", rewardSprite, onVideoEffectClose);
            FacebookAnalyticsManager.TrackEvent("speedboostbox_shown");
        }

        public void OnVideoEffectClosed()
        {
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.speedBoxBoosterVideoClicked);
            StartSpeedBoost();
        }

        private void StartSpeedBoost()
        {
            Time.timeScale = 2f;
            // A second boost while one is running replaces the scheduled stop, so it runs in full.
            CancelInvoke("StopSpeedBoost");
            Invoke("StopSpeedBoost", speedBoostDuration * 2);
        }

        private void StopSpeedBoost()
        {
            Time.timeScale = 1f;
        }
    }
}
