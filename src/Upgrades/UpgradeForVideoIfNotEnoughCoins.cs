/*
 * Every FrequencySec seconds of game time while FeatureEnabled, this scans UpgradesManager's list
 * for the first coin upgrade below its last level that the player cannot afford. It shows the
 * offer button with that upgrade's name, or hides the button when none qualifies or no video is
 * ready. OnClick_Watch requests the rewarded video, and OnVideoWatched then buys one level of the
 * offered upgrade and clears the offer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    /// <summary>
    /// Every FrequencySec seconds, while a video is available, offers the first coin upgrade the
    /// player cannot afford; the video then buys one level of it for free.
    /// </summary>
    public class UpgradeForVideoIfNotEnoughCoins : MonoBehaviour
    {
        public bool FeatureEnabled;
        public int FrequencySec = 60;

        [SerializeField] private GameObject offerButton;
        [SerializeField] private Text upgradeNameText;

        private UpgradeBase offeredUpgrade;
        private float timer;

        private void Update()
        {
            if (!FeatureEnabled)
            {
                return;
            }

            timer += Time.deltaTime;

            if (timer >= FrequencySec)
            {
                // The timer is reset rather than reduced, so any overshoot past FrequencySec is
                // dropped.
                timer = 0;
                Offer();
            }
        }

        private void Offer()
        {
            // Cleared first, so a check that finds nothing hides the button below.
            offeredUpgrade = null;

            if (AdsManager.Instance.IsVideoAvailable())
            {
                var upgrades = UpgradesManager.Instance.Upgrades;

                for (int i = 0; i < upgrades.Count; i++)
                {
                    // With MaxLevel 10, levels 0 to 8 qualify and level 9 does not.
                    if (upgrades[i].Currency == Currency.Coins && upgrades[i].UIItem != null &&
                        upgrades[i].CurrentLevel < upgrades[i].MaxLevel - 1 && !upgrades[i].UIItem.EnoughCoinsToMakeUpgrade())
                    {
                        offeredUpgrade = upgrades[i];
                        break;
                    }
                }
            }

            // The button stays up until the next check or the video, whichever comes first.
            offerButton.SetActive(offeredUpgrade != null);

            if (offeredUpgrade != null)
            {
                upgradeNameText.text = offeredUpgrade.Name;
            }
        }

        public void OnClick_Watch()
        {
            AdsManager.Instance.ShowRewardedVideo(VideoType.NotEnoughCoinsUpgrade);
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        }

        public void OnVideoWatched()
        {
            offerButton.SetActive(false);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_NotEnoughCoinsUpgrade);

            // This relies on Offer having set offeredUpgrade before the video was requested.
            offeredUpgrade.OnUpgradeBought();
            UpgradesManager.Instance.UpdateUpgradesUI();
            SoundManager.Instance.PlaySound(Sounds.OnMinionBuy);
            offeredUpgrade = null;
        }
    }
}
