/*
 * Owns the upgrade list and the buy-button sprites every row reads, redraws all rows, and keeps
 * highlight sprites and exclamation marks in step with affordability for fixed list slots. Start
 * schedules one redraw after 0.1 s and one exclamation check after 2 s. Opening the panel starts a
 * sprite refresh once per second, and closing the panel stops it. Affordability comes from each
 * row's EnoughCoinsToMakeUpgrade, so the rows need to have been bound by UpdateUI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    public class UpgradesManager : SingletonBehaviour<UpgradesManager>
    {
        /// <summary>
        /// Order matters: slots 0 to 4 and slot 11 are read by index, so the list needs at least
        /// five entries, and those entries need a UIItem.
        /// </summary>
        public List<UpgradeBase> Upgrades;

        public Sprite CoinsGreenBuyBtn;
        public Sprite CoinsGrayBuyBtn;

        public Sprite GemsGreenBuyBtn;
        public Sprite GemGrayBuyBtn;

        public Sprite CoinsGreenDarkBuyBtn;
        public Sprite GemsGreenDarkBuyBtn;

        public Sprite CoinsGrayPressedBtn;
        public Sprite GemsGrayPressedBtn;

        /// <summary>
        /// UpgradeUIItem reads its BuyFactor to decide whether a purchase repeats in Max mode.
        /// </summary>
        public BuyingFactor BuyingFactor;

        public UpgradeForVideoIfNotEnoughCoins UpgradeForVideoIfNotEnoughCoins;

        public GameObject PlusOnePrefab;

        [SerializeField] private GameObject exclamationInScene;
        [SerializeField] private GameObject exclamationInPanel;

        [SerializeField] private Image upgradeWeaponLevelButton;
        [SerializeField] private Image fasterBoxesLevelButton;
        [SerializeField] private Image moreXCoinsLevelButton;
        [SerializeField] private Image doubledWeaponLevelButton;
        [SerializeField] private Image extraWeaponLevelButton;
        [SerializeField] private Image profitLevelButton;

        [SerializeField] private UpgradeWeaponsFingerHelper upgradeWeaponsFingerHelper;        

        private void Start()
        {
            Invoke("UpdateUpgradesUI", 0.1f);
            Invoke("ShowExclamationIfEnoughCoins", 2);
        }

        public void UpdateUpgradesUI()
        {
            for (int i = 0; i < Upgrades.Count; i++)
            {
                // An upgrade with no UIItem is skipped instead of failing.
                if (Upgrades[i].UIItem != null)
                {
                    Upgrades[i].UIItem.UpdateUI(Upgrades[i]);
                }
            }
        }

        /// <summary>
        /// Gem upgrades are left alone, and nothing is redrawn here, so callers need
        /// UpdateUpgradesUI afterwards for the rows to show the reset.
        /// </summary>
        public void ResetAllCoinsUpgrades()
        {
            for (int i = 0; i < Upgrades.Count; i++)
            {
                if (Upgrades[i].Currency == Currency.Coins)
                {
                    Upgrades[i].ResetUpgrade();
                }
            }
        }

        public void ShowExclamationIfEnoughCoins()
        {
            //if current level not max
            //change sprite for upgrade button
            if (Upgrades[1].CurrentLevel < Upgrades[1].MaxLevel - 1)
            {
                // Uses the row's check, which returns false while that row has no bound upgrade.
                bool enough = Upgrades[1].UIItem.EnoughCoinsToMakeUpgrade();

                exclamationInScene.SetActive(enough);
                exclamationInPanel.SetActive(enough);
                // Slot 1 always uses the coin sprites here, whatever its currency.
                upgradeWeaponLevelButton.sprite = enough ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;

                // The helper is optional, and its own flag ignores repeat calls while a hint is
                // pending.
                if(enough && upgradeWeaponsFingerHelper != null)
                {
                    upgradeWeaponsFingerHelper.OnUpgradeAvailable();
                }
            }
            else
            {
                // At the top level both exclamation marks are hidden and the button goes gray.
                exclamationInScene.SetActive(false);
                exclamationInPanel.SetActive(false);
                upgradeWeaponLevelButton.sprite = CoinsGrayBuyBtn;
            }


            if (Configuration.SimpleVersion.Instance.Enabled)
            {
                // Slots 0 and 11 get this treatment only in the simple version, and slot 11 only
                // when the list has at least 12 entries.
                if (Upgrades[0].CurrentLevel < Upgrades[0].MaxLevel - 1)
                {
                    bool enough = Upgrades[0].UIItem.EnoughCoinsToMakeUpgrade();
                    fasterBoxesLevelButton.sprite = enough ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
                }
                else
                {
                    fasterBoxesLevelButton.sprite = CoinsGrayBuyBtn;
                }

                if (Upgrades.Count >= 12)
                {
                    if (Upgrades[11].CurrentLevel < Upgrades[11].MaxLevel - 1)
                    {
                        bool enough = Upgrades[11].UIItem.EnoughCoinsToMakeUpgrade();
                        profitLevelButton.sprite = enough ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
                    }
                    else
                    {
                        profitLevelButton.sprite = CoinsGrayBuyBtn;
                    }
                }
            }
        }

        public void OnClick_OpenUpgradesPanel()
        {
            // Runs at once and then every second; CancelInvoke by name in
            // OnClick_CloseUpgradesPanel stops every pending repeat of it.
            InvokeRepeating("UpdateAvailabilitySprites", 0f, 1f);
        }

        public void OnClick_CloseUpgradesPanel()
        {
            CancelInvoke("UpdateAvailabilitySprites");
        }

        private void UpdateAvailabilitySprites()
        {
            // Covers slots 0, 2, 3 and 4 with coin sprites, without the simple-version check used
            // in ShowExclamationIfEnoughCoins; each of these rows goes gray at the top level.
            if (Upgrades[0].CurrentLevel < Upgrades[0].MaxLevel - 1)
            {
                bool enough = Upgrades[0].UIItem.EnoughCoinsToMakeUpgrade();
                fasterBoxesLevelButton.sprite = enough ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
            }
            else
            {
                fasterBoxesLevelButton.sprite = CoinsGrayBuyBtn;
            }

            if (Upgrades[2].CurrentLevel < Upgrades[2].MaxLevel - 1)
            {
                bool enough = Upgrades[2].UIItem.EnoughCoinsToMakeUpgrade();
                moreXCoinsLevelButton.sprite = enough ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
            }
            else
            {
                moreXCoinsLevelButton.sprite = CoinsGrayBuyBtn;
            }

            if (Upgrades[3].CurrentLevel < Upgrades[3].MaxLevel - 1)
            {
                bool enough = Upgrades[3].UIItem.EnoughCoinsToMakeUpgrade();
                doubledWeaponLevelButton.sprite = enough ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
            }
            else
            {
                doubledWeaponLevelButton.sprite = CoinsGrayBuyBtn;
            }

            if (Upgrades[4].CurrentLevel < Upgrades[4].MaxLevel - 1)
            {
                bool enough = Upgrades[4].UIItem.EnoughCoinsToMakeUpgrade();
                extraWeaponLevelButton.sprite = enough ? CoinsGreenBuyBtn : CoinsGrayBuyBtn;
            }
            else
            {
                extraWeaponLevelButton.sprite = CoinsGrayBuyBtn;
            }
        }
    }
}
