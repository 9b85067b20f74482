using System.Collections.Generic;
using UnityEngine;

namespace MinionsCollection
{
    /// <summary>
    /// The collection grid: one Item per weapon tier, in tier order. Reached tiers are set up, and
    /// their rarity levels and the W-Exp balance are kept in PlayerPrefs. Sits on the same object
    /// as DetailsView.
    /// </summary>
    public class ItemsCollection : MonoBehaviour
    {
        public static ItemsCollection Instance;

        public Sprite UpgradeItemGreenButton;
        public Sprite UpgradeItemGrayButton;

        /// <summary>
        /// Slot k is the header of rarity k + 1, so six sprites for rarities 1 to 6.
        /// </summary>
        [SerializeField] private List<Sprite> raritySprites;
        [SerializeField] private List<Item> items;
        /// <summary>
        /// Each rarity level adds this share of the base production: 0.5 makes rarity 6 produce 4x.
        /// </summary>
        [SerializeField] private double produceFactorPerRarity = 0.5;
        /// <summary>
        /// W-Exp a rarity upgrade costs; one new weapon pays one.
        /// </summary>
        [SerializeField] private int wExpCost = 1;

        private int wExp;
        private int unlockedCount;

        private void Awake()
        {
            Instance = this;
            wExp = PlayerPrefs.GetInt("CollectionWExp");
        }

        private void Start()
        {
            // The saved rarities rewrite GameMath's production list, so this waits until
            // GameManager.Start has filled it and the reached tiers are known.
            Invoke("Init", 1f);
        }

        private void Init()
        {
            // The current run counts too, in case it has gone past the stored highest tier.
            int reached = PlayerPrefs.GetInt("HighestMinionLevelEvenReached");
            if (reached < MinionsManager.Instance.LastUnlockedMinion + 1)
            {
                reached = MinionsManager.Instance.LastUnlockedMinion + 1;
            }
            UnlockItems(reached);
        }

        /// <summary>
        /// Sets up items 0 to count - 1 that are not set up yet. Item has no rarity setter, so a
        /// saved rarity is restored by upgrading that many times, and the W-Exp those upgrades
        /// take is given back.
        /// </summary>
        public void UnlockItems(int count)
        {
            for (int i = unlockedCount; i < count && i < items.Count; i++)
            {
                items[i].Setup(i, wExpCost);
                int savedRarity = PlayerPrefs.GetInt("CollectionRarity_" + i);
                int wExpBefore = wExp;
                while (items[i].GetRarityLevel() < savedRarity)
                {
                    items[i].UpgradeRarity();
                }
                AddWExp(wExpBefore - wExp);
                unlockedCount = i + 1;
            }
        }

        public Sprite GetRaritySprite(int k)
        {
            return raritySprites[k];
        }

        public int GetWExp()
        {
            return wExp;
        }

        public void AddWExp(int amount)
        {
            wExp += amount;
            PlayerPrefs.SetInt("CollectionWExp", wExp);
            UpdateButtons();
        }

        public void DecreaseWExp(int amount)
        {
            wExp -= amount;
            PlayerPrefs.SetInt("CollectionWExp", wExp);
            UpdateButtons();
        }

        public double GetProduceCoinsFactor(int rarity)
        {
            return 1 + rarity * produceFactorPerRarity;
        }

        public void UpdateRarityLevel(int index, int rarity)
        {
            PlayerPrefs.SetInt("CollectionRarity_" + index, rarity);
        }

        public Item GetItem(int index)
        {
            return items[index];
        }

        private void UpdateButtons()
        {
            for (int i = 0; i < unlockedCount; i++)
            {
                items[i].UpdateButtonColor();
            }
        }
    }
}
