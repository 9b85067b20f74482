/*
 * Binds one row of an upgrade panel to an UpgradeBase and handles buying it. UpdateUI stores the
 * upgrade and draws its name, description, price, 1-based level and buy button sprite; the
 * affordability check, the price getters and the purchase all read that stored upgrade, so
 * UpdateUI must run first. The price at level L is BasePrice × PriceMultiplier^L, worked out by
 * the same loop in several methods. A purchase charges coins or gems through GameManager, raises
 * the level and redraws every row through UpgradesManager. It may also repeat itself or reveal a
 * rewarded-video button whose reward comes back in OnVideoWatched.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    public class UpgradeUIItem : MonoBehaviour
    {
        [SerializeField] private Text titleText;
        [SerializeField] private Text descriptionText;
        [SerializeField] private Image iconImg;
        [SerializeField] private Text priceText;
        [SerializeField] private Text levelText;
        [SerializeField] private Image buyButtonImg;
        [SerializeField] private Currency currency;
        /// <summary>
        /// When set, each purchase passes the new level to an OfflineProductionCurrentPercents
        /// component, which must sit on the same GameObject.
        /// </summary>
        [SerializeField] private bool isOfflineProduction;

        [SerializeField] private GameObject videoButton;
        [SerializeField] private Text superUpgradePowerText;

        [SerializeField] private Transform plusOneParent;

        private UpgradeBase upgrade;
        /// <summary>
        /// Counts purchases of the named upgrade made while a video is available; it goes back to 0
        /// each time it reaches SuperUpgrade Frequency.
        /// </summary>
        private int currentSuperUpgradeCounter;

        /// <summary>
        /// When false, UpdateUI keeps the current sprite, except at the top level, where the sprite
        /// always turns gray.
        /// </summary>
        private bool canSetColorToBuyButton = true;

        public void UpdateUI()
        {
            // Redraws with the last bound upgrade; before any UpdateUI(UpgradeBase) call this
            // throws a NullReferenceException.
            UpdateUI(upgrade);
        }

        public void AllowSetColorToBuyButton(bool allow)
        {
            canSetColorToBuyButton = allow;
        }

        public void UpdateUI(UpgradeBase upgrade)
        {
            this.upgrade = upgrade;

            // Writes the clamp back into the upgrade: MaxLevel 10 with level 12 after a super
            // upgrade becomes level 9, shown as "10/10".
            if(upgrade.CurrentLevel > upgrade.MaxLevel - 1)
            {
                upgrade.CurrentLevel = upgrade.MaxLevel - 1;
            }

            titleText.text = upgrade.Name;
            descriptionText.text = upgrade.Description;

            if (canSetColorToBuyButton)
            {
                SetColorToBuyButton();
            }

            // Tappable again below MAX, e.g. after a prestige has reset the level.
            buyButtonImg.raycastTarget = true;

            if (upgrade.CurrentLevel == 0)
            {
                priceText.text = Utilities.NiceCurrencyFormat(upgrade.BasePrice);
            }
            else if (upgrade.CurrentLevel < upgrade.MaxLevel - 1)
            {
                // Example: BasePrice 100, PriceMultiplier 1.5 and level 2 give 100 × 1.5 × 1.5 =
                // 225.
                double cost = upgrade.BasePrice;

                for (int i = 0; i < upgrade.CurrentLevel; i++)
                {
                    cost *= upgrade.PriceMultiplier;
                }

                priceText.text = Utilities.NiceCurrencyFormat(cost);
            }
            else if (upgrade.CurrentLevel >= upgrade.MaxLevel - 1)
            {
                // At the top level the sprite turns gray whatever canSetColorToBuyButton says, and
                // raycasts are turned off, so taps no longer reach the button.
                priceText.text = "MAX";

                if (currency == Currency.Coins)
                {
                    buyButtonImg.sprite = UpgradesManager.Instance.CoinsGrayBuyBtn;
                }
                else if (currency == Currency.Gems)
                {
                    buyButtonImg.sprite = UpgradesManager.Instance.GemGrayBuyBtn;
                }

                buyButtonImg.raycastTarget = false;
            }

            // Shown 1-based, so level 0 of MaxLevel 10 reads "1/10".
            levelText.text = (upgrade.CurrentLevel + 1).ToString() + "/" + upgrade.MaxLevel.ToString();
        }

        private void SetColorToBuyButton()
        {
            // EnoughCoinsToMakeUpgrade also checks gems, going by this row's currency.
            if (currency == Currency.Coins)
            {
                buyButtonImg.sprite = EnoughCoinsToMakeUpgrade() ? UpgradesManager.Instance.CoinsGreenBuyBtn : UpgradesManager.Instance.CoinsGrayBuyBtn;
            }
            else if (currency == Currency.Gems)
            {
                buyButtonImg.sprite = EnoughCoinsToMakeUpgrade() ? UpgradesManager.Instance.GemsGreenBuyBtn : UpgradesManager.Instance.GemGrayBuyBtn;
            }

            // Applied after the affordability sprite, so a row at the top level stays gray even
            // when the player could afford it.
            if(upgrade.CurrentLevel >= upgrade.MaxLevel -1)
            {
                if (currency == Currency.Coins)
                {
                    buyButtonImg.sprite = UpgradesManager.Instance.CoinsGrayBuyBtn;
                }
                else if (currency == Currency.Gems)
                {
                    buyButtonImg.sprite = UpgradesManager.Instance.GemGrayBuyBtn;
                }
            }
        }

        public bool EnoughCoinsToMakeUpgrade()
        {
            // Returns false when no upgrade is bound yet or the currency is neither Coins nor
            // Gems; the level 0 branches give the same result the loop would give with no
            // iterations.
            if (upgrade != null)
            {
                double cost = upgrade.BasePrice;

                if (currency == Currency.Coins)
                {
                    if(upgrade.CurrentLevel == 0)
                    {
                        return GameManager.Instance.TotalCoins >= upgrade.BasePrice;
                    }

                    for (int i = 0; i < upgrade.CurrentLevel; i++)
                    {
                        cost *= upgrade.PriceMultiplier;
                    }

                    return GameManager.Instance.TotalCoins >= cost;
                }
                else if (currency == Currency.Gems)
                {
                    if (upgrade.CurrentLevel == 0)
                    {
                        return GameManager.Instance.TotalGems >= upgrade.BasePrice;
                    }
                    for (int i = 0; i < upgrade.CurrentLevel; i++)
                    {
                        cost *= upgrade.PriceMultiplier;
                    }

                    return GameManager.Instance.TotalGems >= cost;
                }
            }

            return false;
        }

        public double CoinsToNextUpgrade()
        {
            // Only Coins rows get a value, and a Gems row or an unbound row throws. The figure is
            // the price at the current level, the same as GetCurrentUpgradeCost.
            if (upgrade != null)
            {
                double cost = upgrade.BasePrice;

                if (currency == Currency.Coins)
                {
                    if (upgrade.CurrentLevel == 0)
                    {
                        return upgrade.BasePrice;
                    }

                    for (int i = 0; i < upgrade.CurrentLevel; i++)
                    {
                        cost *= upgrade.PriceMultiplier;
                    }

                    return cost;
                }
            }
            throw new System.Exception("coins to make upgrade: wrong format");
        }

        public double GetNextUpgradeCost()
        {
            // Gives the same price as GetCurrentUpgradeCost for Coins and Gems rows and 0 for any
            // other currency; it throws if no upgrade is bound.
            double cost = upgrade.BasePrice;

            if (currency == Currency.Coins)
            {
                if (upgrade.CurrentLevel == 0)
                {
                    return upgrade.BasePrice;
                }

                for (int i = 0; i < upgrade.CurrentLevel; i++)
                {
                    cost *= upgrade.PriceMultiplier;
                }

                return cost;
            }
            else if (currency == Currency.Gems)
            {
                if (upgrade.CurrentLevel == 0)
                {
                    return upgrade.BasePrice;
                }

                for (int i = 0; i < upgrade.CurrentLevel; i++)
                {
                    cost *= upgrade.PriceMultiplier;
                }

                return cost;
            }

            return 0;
        }

        public void OnClick_Upgrade()
        {
            // Buying is allowed only up to level MaxLevel - 2, so a purchase raises the level at
            // most to MaxLevel - 1, the top level shown.
            if(upgrade.CurrentLevel <= upgrade.MaxLevel -2)
            {
                if (EnoughCoinsToMakeUpgrade())
                {
                    double cost = upgrade.BasePrice;

                    for (int i = 0; i < upgrade.CurrentLevel; i++)
                    {
                        cost *= upgrade.PriceMultiplier;
                    }

                    // The price is taken before OnUpgradeBought raises the level, so the player
                    // pays the current level's price.
                    if (currency == Currency.Coins)
                    {
                        GameManager.Instance.AddCoins(-cost);
                    }
                    else if (currency == Currency.Gems)
                    {
                        GameManager.Instance.AddGems(-cost);
                    }

                    upgrade.OnUpgradeBought();
                    // Redraws every row after the level rises, so prices and sprites match the new
                    // balance before a Max-mode repeat checks affordability again.
                    UpgradesManager.Instance.UpdateUpgradesUI();
                    SoundManager.Instance.PlaySound(Sounds.OnMinionBuy);

                    if (isOfflineProduction)
                    {
                        GetComponent<OfflineProductionCurrentPercents>().OnLevelUp(upgrade.CurrentLevel);
                    }

                    if (UpgradesManager.Instance.BuyingFactor.GetBuyFactor() == BuyFactor.Max)
                    {
                        // In Max mode each affordable level adds one nested call, and the code
                        // below then runs once per level bought as the calls return; buying 5
                        // levels moves the super-upgrade counter 5 times.
                        OnClick_Upgrade();
                    }

                    // Compared with the exact name text, so no other upgrade ever shows the video
                    // button.
                    if(upgrade.Name == "BETTER WEAPON DROP")
                    {
                        if(AdsManager.Instance.IsVideoAvailable())
                        {
                            currentSuperUpgradeCounter++;

                            if (currentSuperUpgradeCounter >= SuperUpgrade.Instance.Frequency)
                            {
                                currentSuperUpgradeCounter = 0;

                                // Random.Range(0, 100) on ints returns 0 to 99, so Chance works as
                                // a percentage: Chance 30 passes for 30 of the 100 values.
                                if (UnityEngine.Random.Range(0, 100) < SuperUpgrade.Instance.Chance)
                                {
                                    videoButton.SetActive(true);
                                    superUpgradePowerText.text = "+" + SuperUpgrade.Instance.Power.ToString();
                                    AnalyticsManager.Instance.SendEvent(AnalyticsEvent.SuperUpgrade_ButtonAppear);
                                }
                            }
                        }
                    }

                    // In the simple version each purchase also spawns a +1 popup and notifies
                    // UpgradePrestige.
                    if(Configuration.SimpleVersion.Instance.Enabled)
                    {
                        SpawnPlusOne();
                        UpgradePrestige.Instance.OnUpgrade(upgrade);
                    }
                }
            }
        }

        private void SpawnPlusOne()
        {
            GameObject plusOneGO = Instantiate(UpgradesManager.Instance.PlusOnePrefab, plusOneParent);
            RectTransform plusOneRect = plusOneGO.GetComponent<RectTransform>();

            plusOneRect.localScale = new Vector3(0.6f, 0.6f, 0.6f);

            var seq = DOTween.Sequence();
            // Each target is read from anchoredPosition while the sequence is built, before any
            // tween moves it, so all targets are offsets from the spawn point: up 30, then
            // settling at 26, 28, 27 and 26.
            seq.Append(plusOneRect.DOAnchorPosY(plusOneRect.anchoredPosition.y + 30f, 0.25f));
            seq.Append(plusOneRect.DOAnchorPosY(plusOneRect.anchoredPosition.y + 26f, 0.1f));
            seq.Append(plusOneRect.DOAnchorPosY(plusOneRect.anchoredPosition.y + 28f, 0.1f));
            seq.Append(plusOneRect.DOAnchorPosY(plusOneRect.anchoredPosition.y + 27f, 0.1f));
            seq.Append(plusOneRect.DOAnchorPosY(plusOneRect.anchoredPosition.y + 26f, 0.1f));
            seq.Append(plusOneRect.GetComponent<Image>().DOFade(0f, 0.25f));
            Destroy(plusOneGO, 0.85f);
        }

        public double GetCurrentUpgradeCost()
        {
            double cost = upgrade.BasePrice;

            for (int i = 0; i < upgrade.CurrentLevel; i++)
            {
                cost *= upgrade.PriceMultiplier;
            }

            return cost;
        }

        /// <summary>
        /// Level 0 or below returns BasePrice, and level 3 gives BasePrice × multiplier³; unlike
        /// the getters above, it ignores the currency.
        /// </summary>
        public double GetUpgradeCostAtLevel(int level)
        {
            double cost = upgrade.BasePrice;

            for (int i = 0; i < level; i++)
            {
                cost *= upgrade.PriceMultiplier;
            }

            return cost;
        }

        public Currency GetCurrency()
        {
            return currency;
        }

        public int GetCurrentLevel()
        {
            return upgrade.CurrentLevel;
        }

        #region SuperUpgrade
        public void OnClick_WatchVideoSuperUpgrade()
        {
            AdsManager.Instance.ShowRewardedVideoForSuperUpgrade(this);
        }

        public void OnVideoWatched()
        {
            videoButton.SetActive(false);
            SuperUpgrade.Instance.ShowRewardOnVideoWatched(this);

            // Integer division: Power 5 gives 2 levels and Power 1 gives none.
            int levelsToIncrease = SuperUpgrade.Instance.Power / 2;
            Levels.LevelsManager.Instance.IncreaseCurrentLevelBy(levelsToIncrease);
        }
        #endregion

        #region Upgraded item properties
        public Image GetIconImage()
        {
            return iconImg;
        }

        public int GetMaxLevel()
        {
            return upgrade.MaxLevel;
        }
        #endregion

        /// <summary>
        /// Bypasses price and the MaxLevel - 2 buy limit; UpdateUI clamps the level to MaxLevel - 1
        /// afterwards.
        /// </summary>
        public void ApplySuperUpgrade(int power)
        {
            for (int i = 0; i < power; i++)
            {
                upgrade.OnUpgradeBought();
            }

            // The UI redraw and the sound happen once after all levels are added, and they still
            // run when power is 0 or less.
            UpgradesManager.Instance.UpdateUpgradesUI();
            SoundManager.Instance.PlaySound(Sounds.OnMinionBuy);
        }
    }
}
