/*
 * Automated play tester. OnClick_StartBot adds resources, runs the game at four times speed and
 * schedules two repeating actions: dismissing the new-minion popup, and buying an upgrade at the
 * Max buy factor whenever coins exceed the next weapon level cost. OnClick_EndBot cancels those
 * repeats and restores the timers and time scale. The PlayerPrefs flags set on start stay set
 * afterwards.
 */
using Pinata;
using Tickets;
using Upgrades;
using UnityEngine;

namespace Tests
{
    public class Bot : MonoBehaviour
    {
        [SerializeField] private Tickets.Tickets tickets;
        [SerializeField] private MagnetMerge magnetMerge;
        [SerializeField] private UpgradeBase betterWeaponUpgrade;
        [SerializeField] private GameObject upgradesPanel;
        [SerializeField] private Timer pinataTimer;

        /// <summary>
        /// Guards start and end so a second start before an end does nothing.
        /// </summary>
        private bool isActivated;

        public void OnClick_StartBot()
        {
            if (!isActivated)
            {
                isActivated = true;
                tickets.AddTickets(10);

                for (int i = 0; i < 10; i++)
                {
                    magnetMerge.OnClick_Activate();
                }

                // Invoke timing follows scaled time, so at timeScale 4 these fire roughly every
                // 0.5 s of real time.
                InvokeRepeating("ClickCloseNewMinionDiscoveredEach2Seconds", 2, 2f);
                InvokeRepeating("OpenUpgradesPanelIfEnoughCoinsToLevelUpWeapons", 1, 2f);
                pinataTimer.StopTimerFromBot();
                Time.timeScale = 4.0f;
                Clicker.Instance.DropWeaponFasterFromBot();
                // Both flags remain 1 after OnClick_EndBot.
                PlayerPrefs.SetInt("RatePressed",1);
                PlayerPrefs.SetInt("GoldPrestigeWasActivated", 1);
            }
        }

        public void OnClick_EndBot()
        {
            if (isActivated)
            {
                isActivated = false;
                magnetMerge.EndEffect();
                CancelInvoke("ClickCloseNewMinionDiscoveredEach2Seconds");
                CancelInvoke("OpenUpgradesPanelIfEnoughCoinsToLevelUpWeapons");
                pinataTimer.StartTimerFromBot();
                Time.timeScale = 1f;
                Clicker.Instance.ResetTimerAfterPrestige();
            }
            
        }

        private void ClickCloseNewMinionDiscoveredEach2Seconds()
        {
            MinionsManager.Instance.OnClick_NewMinionDiscovered();
        }

        private void OpenUpgradesPanelIfEnoughCoinsToLevelUpWeapons()
        {
            // Next level cost = BasePrice × PriceMultiplier^CurrentLevel. A base of 100 with
            // multiplier 1.5 at level 2 gives 225.
            double betterWeaponLVLCost = betterWeaponUpgrade.BasePrice;

            for (int i = 0; i < betterWeaponUpgrade.CurrentLevel; i++)
            {
                betterWeaponLVLCost *= betterWeaponUpgrade.PriceMultiplier;
            }

            if (GameManager.Instance.TotalCoins > betterWeaponLVLCost)
            {
                upgradesPanel.SetActive(true);
                UpgradesManager.Instance.UpdateUpgradesUI();
                UpgradesManager.Instance.BuyingFactor.SetBuyFactor(BuyFactor.Max);
                // Clicks the upgrade at list index 1 with the Max buy factor already set.
                UpgradesManager.Instance.Upgrades[1].UIItem.OnClick_Upgrade();
                // Closes after one second of scaled time, about a quarter second of real time at
                // speed 4.
                Invoke("HideUpgradesPanel", 1f);
            }
        }

        private void HideUpgradesPanel()
        {
            upgradesPanel.SetActive(false);
        }

    }

}
