using UnityEngine;
using UnityEngine.UI;

namespace Tickets
{
    /// <summary>
    /// Offers to extend a running bonus for a rewarded video when only a few seconds of it are
    /// left. The bonus owner calls ShowPanel and DisplaySecondsLeft every frame in that window.
    /// </summary>
    public class ExtendBonusForVideo : MonoBehaviour
    {
        public enum BonusType
        {
            DoubleCoinsProduction
        }

        public bool FeatureEnabled = true;
        /// <summary>
        /// Least time between two offers, in seconds.
        /// </summary>
        public int FrequencyTimerSec = 60;
        /// <summary>
        /// Read every frame while the x2 boost runs, so it holds the config default until the config
        /// arrives.
        /// </summary>
        public int SecondsLeftToDisplayOffer = 30;

        [SerializeField] private GameObject panel;
        [SerializeField] private Text secondsLeftText;

        private BonusType bonusType;
        private float nextOfferTime;

        /// <summary>
        /// Does nothing while the panel is open or until FrequencyTimerSec has passed since the last
        /// offer, so repeated calls show it once.
        /// </summary>
        public void ShowPanel(BonusType type)
        {
            if (FeatureEnabled && !panel.activeSelf && Time.unscaledTime >= nextOfferTime)
            {
                bonusType = type;
                nextOfferTime = Time.unscaledTime + FrequencyTimerSec;
                panel.SetActive(true);
            }
        }

        /// <summary>
        /// The calls stop once the bonus is over, so the panel hides itself at 0.
        /// </summary>
        public void DisplaySecondsLeft(int seconds, BonusType type)
        {
            if (panel.activeSelf && type == bonusType)
            {
                secondsLeftText.text = seconds.ToString();

                if (seconds <= 0)
                {
                    panel.SetActive(false);
                }
            }
        }

        public void OnClick_Watch()
        {
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
            AdsManager.Instance.ShowRewardedVideo(VideoType.ExtendBonus);
        }

        /// <summary>
        /// Extends the bonus the last shown offer was for.
        /// </summary>
        public void OnVideoWatched()
        {
            switch (bonusType)
            {
                case BonusType.DoubleCoinsProduction:
                    DoubleCoinsProduction.Instance.ExtendBonus();
                    AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_ExtendX2BoostBonus);
                    break;
            }
            panel.SetActive(false);
        }
    }
}
