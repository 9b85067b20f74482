/*
 * Drives one cell of the item collection: Setup fills it for an unlocked item, and rarity upgrades
 * spend experience to raise its coin production. Rarity runs from 0 to 6 and is shown as 1/7 to
 * 7/7. Each upgrade writes the boosted production into GameMath's shared per-item list, records
 * the new rarity in ItemsCollection and deducts the cost. Tapping the cell opens DetailsView for
 * the same item.
 */
using Engine;
using UnityEngine;
using UnityEngine.UI;

namespace MinionsCollection
{
    public class Item : MonoBehaviour
    {
        public Image RarityHeader;
        public Text Number;
        public Image Background;
        public Image Weapon;
        public Text CoinsProduce;
        public Image RarityProgressSlider;
        public Text RarityProgressText;
        public Text UpgradeCostText;
        public Image UpgradeButton;

        /// <summary>
        /// Zero-based item index, shown to the player as index + 1.
        /// </summary>
        private int index;
        private int wExpCost;
        private int rarityLevel;
        /// <summary>
        /// Production captured at Setup; each rarity factor is applied to this value, not to the
        /// previous upgrade's result.
        /// </summary>
        private double baseProduction;
        private bool unlocked;

        public void Setup(int number, int baseWExp)
        {
            unlocked = true;
            wExpCost = baseWExp;
            Number.text = (number + 1).ToString();
            Weapon.sprite = MinionsManager.Instance.Sprites[number];
            baseProduction = GameMath.GetCoinsAmountMinionProduce(number);
            CoinsProduce.text = Utilities.NiceCurrencyFormat(GameMath.GetCoinsAmountMinionProduce(number), 2);
            index = number;
        }

        /// <summary>
        /// With rarity 3 the text reads "4/7" and the slider fills to 3/6 = 0.5; the header uses
        /// the sprite at rarityLevel - 1.
        /// </summary>
        private void UpdateRarityUI()
        {
            if (rarityLevel > 0)
            {
                RarityProgressText.text = (rarityLevel + 1) + "/7";
                RarityProgressSlider.fillAmount = rarityLevel / 6f;
                RarityHeader.sprite = ItemsCollection.Instance.GetRaritySprite(rarityLevel - 1);
                UpgradeButton.gameObject.SetActive(rarityLevel < 6);
            }
            else
            {
                RarityProgressText.text = "1/7";
                UpgradeButton.gameObject.SetActive(true);
            }

            RarityHeader.gameObject.SetActive(true);
            // Inside UpgradeRarity this runs before the new production is stored, so the text is
            // set again once the list is updated.
            CoinsProduce.text = Utilities.NiceCurrencyFormat(GameMath.GetCoinsAmountMinionProduce(index), 2);
            UpdateButtonColor();
        }

        public void OnClick_Upgrade()
        {
            // Only experience is checked here; at rarity 6 the button is already hidden by
            // UpdateRarityUI and UpgradeRarity.
            if (ItemsCollection.Instance.GetWExp() >= wExpCost)
            {
                UpgradeRarity();
            }
        }

        public void OnClick_DetailsView()
        {
            if (unlocked)
            {
                ItemsCollection.Instance.gameObject.GetComponent<DetailsView>().OpenView(this);
                SoundManager.Instance.PlaySound(Sounds.ButtonClick);
            }
        }

        public int GetIndex()
        {
            return index;
        }

        public int GetRarityLevel()
        {
            return rarityLevel;
        }

        public double GetWExpCost()
        {
            return wExpCost;
        }

        public void UpgradeRarity()
        {
            rarityLevel++;
            UpdateRarityUI();

            if (rarityLevel >= 6)
            {
                UpgradeButton.gameObject.SetActive(false);
            }

            // Overwrites the item's entry in GameMath's shared list, so later
            // GetCoinsAmountMinionProduce calls return the boosted value.
            double production = baseProduction * ItemsCollection.Instance.GetProduceCoinsFactor(rarityLevel);
            GameMath.SetValueIntoMinionsProduceList(index, production);
            CoinsProduce.text = Utilities.NiceCurrencyFormat(GameMath.GetCoinsAmountMinionProduce(index), 2);

            ItemsCollection.Instance.UpdateRarityLevel(index, rarityLevel);
            // The cost stays the same at every rarity, since wExpCost changes only in Setup.
            ItemsCollection.Instance.DecreaseWExp(wExpCost);
        }

        public void UpdateButtonColor()
        {
            // Green when the current experience covers the cost, gray otherwise; it is worked out
            // only when this method runs.
            UpgradeButton.sprite = wExpCost <= ItemsCollection.Instance.GetWExp()
                ? ItemsCollection.Instance.UpgradeItemGreenButton
                : ItemsCollection.Instance.UpgradeItemGrayButton;
        }

        public double GetBaseProduction()
        {
            return baseProduction;
        }
    }
}
