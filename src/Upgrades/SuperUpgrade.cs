using UnityEngine;

namespace Upgrades
{
    /// <summary>
    /// Settings of the super-upgrade offer on the weapon row, and its reward: after the video the
    /// row gains Power levels for free once the reward banner closes.
    /// </summary>
    public class SuperUpgrade : MonoBehaviour
    {
        public static SuperUpgrade Instance;

        /// <summary>
        /// Purchases between two rolls.
        /// </summary>
        public int Frequency = 3;
        /// <summary>
        /// Percent chance that a roll shows the offer.
        /// </summary>
        public int Chance = 50;
        /// <summary>
        /// Levels given by the reward.
        /// </summary>
        public int Power = 10;

        private UpgradeUIItem item;

        private void Awake()
        {
            Instance = this;
        }

        public void ShowRewardOnVideoWatched(UpgradeUIItem item)
        {
            this.item = item;
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_SuperUpgrade);
            VideoWatchedEffect.Instance.ShowEffect("SUPER UPGRADE! <color=#facc2e>+" + Power + "</color> LEVELS!", item.GetIconImage().sprite, OnVideoEffectClose);
        }

        private void OnVideoEffectClose()
        {
            item.ApplySuperUpgrade(Power);
        }
    }
}
