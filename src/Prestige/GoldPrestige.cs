using UnityEngine;
using UnityEngine.UI;

namespace Prestige
{
    /// <summary>
    /// Gold (gun parts) prestige. From minionToUnlockPrestige on, the player can restart the run for
    /// goldForPrestige gold, or for twice that after the PrestigeBoost video. Each gold point adds
    /// 1% to every weapon's base income.
    /// </summary>
    public class GoldPrestige : MonoBehaviour
    {
        [SerializeField] private int goldForPrestige = 1000;
        [SerializeField] private int minionToUnlockPrestige = 10;
        [SerializeField] private GameObject prestigeButton;
        [SerializeField] private Text goldText;
        [SerializeField] private Text boostedGoldText;

        private void Start()
        {
            goldText.text = goldForPrestige.ToString();
            boostedGoldText.text = (goldForPrestige * 2).ToString();
            // LastUnlockedMinion is read at 3 s, as BoxesSpawner does, so a loaded run shows the
            // button too.
            Invoke("Init", 3f);
        }

        private void Init()
        {
            prestigeButton.SetActive(MinionsManager.Instance.LastUnlockedMinion >= minionToUnlockPrestige);
        }

        /// <summary>
        /// Runs when a reveal closes, so LastUnlockedMinion is the tier just reached. The highest
        /// tier ever reached is kept as a count (tier + 1), which is how MinionsManager compares
        /// it, and survives prestiges.
        /// </summary>
        public void OnMinionDiscovered()
        {
            int reached = MinionsManager.Instance.LastUnlockedMinion + 1;
            if (reached > PlayerPrefs.GetInt("HighestMinionLevelEvenReached"))
            {
                PlayerPrefs.SetInt("HighestMinionLevelEvenReached", reached);
            }

            Init();
        }

        public void OnClick_Prestige()
        {
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.RestartTheGameFor1000Gold);
            ApplyPrestige(goldForPrestige);
        }

        public void OnClick_WatchVideo()
        {
            SoundManager.Instance.PlaySound(Sounds.ButtonClick);
            AdsManager.Instance.ShowRewardedVideo(VideoType.PrestigeBoost);
        }

        public void OnVideoWatched()
        {
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_PrestigeBoost);
            ApplyPrestige(goldForPrestige * 2);
        }

        /// <summary>
        /// Ends the run: the weapons, crates, coins, coin upgrades and discovered tiers are reset,
        /// and the gold stays. GoldPrestigeWasActivated is only ever written as 1, because
        /// MinionsManager also checks it with HasKey.
        /// </summary>
        private void ApplyPrestige(int gold)
        {
            GameManager.Instance.TotalGold += gold;
            PlayerPrefs.SetInt("GoldPrestigeWasActivated", 1);

            var minions = MinionsManager.Instance.Minions;
            for (int i = 0; i < minions.Count; i++)
            {
                if (minions[i] != null)
                {
                    Cell cell = minions[i].GetCell();
                    cell.HideNumber(cell);
                    cell.IsEmpty = true;
                    Destroy(minions[i].gameObject);
                }
            }
            minions.Clear();
            // Crates still on the board hold weapons of the old run's tier.
            foreach (Crate crate in FindObjectsOfType<Crate>())
            {
                crate.transform.parent.GetComponent<Cell>().IsEmpty = true;
                Destroy(crate.gameObject);
            }
            MinionsManager.Instance.LastUnlockedMinion = 0;

            GameManager.Instance.AddCoins(-GameManager.Instance.TotalCoins);
            GameManager.Instance.ResetCoinsSec();
            Upgrades.UpgradesManager.Instance.ResetAllCoinsUpgrades();
            Upgrades.UpgradesManager.Instance.UpdateUpgradesUI();
            Clicker.Instance.ResetTimerAfterPrestige();

            prestigeButton.SetActive(false);
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.ApplyPrestige);
        }
    }
}
