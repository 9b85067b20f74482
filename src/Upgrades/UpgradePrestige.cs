using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    /// <summary>
    /// Prestige of the simple version: each level bought earns one point, the "+1" shown on the
    /// row. Once a purchase brings an upgrade to MAX, the player may reset every coin upgrade to
    /// bank the points as a lasting income factor; the PrestigeBoost video banks them twice.
    /// </summary>
    public class UpgradePrestige : MonoBehaviour
    {
        public static UpgradePrestige Instance;

        /// <summary>
        /// Set by the config; it gates earning points and the offer, banked points keep counting.
        /// </summary>
        public bool Enabled;

        [SerializeField] private GameObject panel;
        [SerializeField] private Text incomeFactorText;
        [SerializeField] private GameEvents.BoxesSpawner boxesSpawner;
        [SerializeField] private float incomeFactorPerPoint = 0.01f;

        private int bankedPoints;
        private int pendingPoints;

        private void Awake()
        {
            Instance = this;
            bankedPoints = PlayerPrefs.GetInt("UpgradesPrestigeBankedPoints");
            pendingPoints = PlayerPrefs.GetInt("UpgradesPrestigePendingPoints");
        }

        public double GetIncomeFactor()
        {
            return 1 + bankedPoints * incomeFactorPerPoint;
        }

        public void OnUpgrade(UpgradeBase upgrade)
        {
            if (Enabled)
            {
                pendingPoints++;
                PlayerPrefs.SetInt("UpgradesPrestigePendingPoints", pendingPoints);

                if (upgrade.CurrentLevel >= upgrade.MaxLevel - 1)
                {
                    panel.SetActive(true);
                    incomeFactorText.text = "x" + Utilities.NiceCurrencyFormat(1 + (bankedPoints + pendingPoints) * incomeFactorPerPoint, 2) + " INCOME";
                }
            }
        }

        public void OnClick_Prestige()
        {
            ApplyPrestige(pendingPoints);
        }

        public void OnClick_WatchVideo()
        {
            AdsManager.Instance.ShowRewardedVideo(VideoType.PrestigeBoost);
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
        }

        public void OnVideoWatched()
        {
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_PrestigeBoost);
            ApplyPrestige(pendingPoints * 2);
        }

        private void ApplyPrestige(int points)
        {
            panel.SetActive(false);

            bankedPoints += points;
            pendingPoints = 0;
            PlayerPrefs.SetInt("UpgradesPrestigeBankedPoints", bankedPoints);
            PlayerPrefs.SetInt("UpgradesPrestigePendingPoints", pendingPoints);

            UpgradesManager.Instance.ResetAllCoinsUpgrades();
            UpgradesManager.Instance.UpdateUpgradesUI();

            boxesSpawner.OnUpgradesPrestige();
            GameEvents.WeaponBox.Golden.GoldenBoxManager.Instance.OnUpgradesPrestige();
            RoundBooster.RoundBoosterManager.Instance.OnUpgradesPrestige();
        }
    }
}
