/*
 * Shows a panel of details for one collection item: its number, the part of its name after the
 * first dot, its sprite, its base production and its current production with all bonuses. Next and
 * previous buttons step through items up to the highest tier reached, reopening the view for the
 * neighbouring item. Upgrading from the panel uses the same experience check as the item, also
 * caps rarity at 6, then refreshes the figures.
 */
using DG.Tweening;
using Prestige;
using UnityEngine;
using UnityEngine.UI;

namespace MinionsCollection
{
    public class DetailsView : MonoBehaviour
    {
        [SerializeField] private GameObject panel;
        [SerializeField] private Text numberText;
        [SerializeField] private Text weaponNameText;
        [SerializeField] private Image weaponImage;
        [SerializeField] private Text baseProductionText;
        [SerializeField] private Text currentProductionText;
        [SerializeField] private Text rarenessFactorText;
        [SerializeField] private Animator smallRaysAnimator;
        [SerializeField] private Animator mediumRaysAnimator;
        [SerializeField] private Animator bigRaysAnimator;
        [SerializeField] private GameObject buttonNext;
        [SerializeField] private GameObject buttonPrevious;
        
        /// <summary>
        /// The item shown; set by OpenView and read by every other method, so OpenView must run
        /// first.
        /// </summary>
        private Item item;
        
        public void OpenView(Item i)
        {
            item = i;
            
            panel.SetActive(true);
            panel.GetComponent<Animator>().SetTrigger("Open");
            numberText.text = (item.GetIndex() + 1).ToString();
            weaponImage.sprite = MinionsManager.Instance.Sprites[item.GetIndex()];

            string numberWithName = MinionsManager.Instance.Names[item.GetIndex()];
            // Splits only at the first '.', so the shown name keeps any later dots; a name like
            // "12.Sword" shows "Sword". Each name needs at least one dot, or the index below is
            // out of range.
            string[] nameParts = numberWithName.Split(new[] { '.' }, 2);
            
            weaponNameText.text = nameParts[1];

            smallRaysAnimator.SetTrigger("Forward");
            mediumRaysAnimator.SetTrigger("Medium");
            bigRaysAnimator.SetTrigger("Forward");
            
            UpdateUI();
        }

        private void UpdateUI()
        {
            baseProductionText.text = Utilities.NiceCurrencyFormat(item.GetBaseProduction(), 2);
            
            // The stored value counts the tiers reached; 0 is read as "never saved", so the
            // current run's tiers are counted instead.
            int lastUnlocked = PlayerPrefs.GetInt("HighestMinionLevelEvenReached");
            if (lastUnlocked == 0)
            {
                lastUnlocked = MinionsManager.Instance.LastUnlockedMinion + 1;
            }

            // Next is offered only while a higher tier has been reached: with lastUnlocked 5,
            // items 0 to 3 show it and item 4 does not.
            buttonNext.SetActive(item.GetIndex() < lastUnlocked - 1);
            buttonPrevious.SetActive(item.GetIndex() > 0);

            double baseProd = item.GetBaseProduction();
            double totalGold = GameManager.Instance.TotalGold;
            
            // Each unit of total gold adds 1% of base production: base 200 with 50 gold gives 2 ×
            // 50 = 100 bonus, 300 in all, before the star factor and the optional doubling.
            double percents = baseProd / 100f;
            double goldBonus = percents * totalGold;

            double baseProdWithBonus = baseProd + goldBonus;
            
            double productionWithStarsBonus = StarsPrestige.Instance.GetXFactor() * baseProdWithBonus;
            
            double currentProduction = DoubleCoinsProduction.Instance.IsActivated() ? productionWithStarsBonus * 2 : productionWithStarsBonus;
            
            currentProductionText.text = Utilities.NiceCurrencyFormat(currentProduction, 2);
        }

        public void OnClick_Upgrade()
        {
            // As on the item's own button, rarity 6 (7/7) is the top.
            if (item.GetRarityLevel() < 6 && ItemsCollection.Instance.GetWExp() >= item.GetWExpCost())
            {
                item.UpgradeRarity();
                // Squashes the image, then restores normal scale once the first tween completes.
                weaponImage.transform.DOScale(new Vector3(0.9f, 1.1f, 1f), 0.25f).OnComplete(() =>
                {
                    weaponImage.transform.DOScale(Vector3.one, 0.25f);
                });
                UpdateUI();
                SoundManager.Instance.PlaySound(Sounds.ButtonClick);
            }
        }

        public void OnClick_NextMinion()
        {
            // Stepping relies on the buttons shown in UpdateUI to keep the index inside the
            // reached range.
            OpenView(ItemsCollection.Instance.GetItem(item.GetIndex() + 1));
        }
        
        public void OnClick_PreviousMinion()
        {
            OpenView(ItemsCollection.Instance.GetItem(item.GetIndex() - 1));
        }
    }
}
