using UnityEngine;

namespace Upgrades
{
    /// <summary>
    /// One upgrade of the shop with its level, saved under prefsKey. Levels are 0-based and the
    /// price data is read by its UIItem; the effects live in the derived classes, which read
    /// CurrentLevel when they are asked.
    /// </summary>
    public class UpgradeBase : MonoBehaviour
    {
        public string Name;
        public string Description;
        public Currency Currency;
        public double BasePrice;
        /// <summary>
        /// Overwritten by the config for the speed, weapon and profit upgrades.
        /// </summary>
        public float PriceMultiplier = 2f;
        public int MaxLevel = 10;
        public UpgradeUIItem UIItem;

        /// <summary>
        /// Must be unique per upgrade and the same in both scenes, so the levels carry over to the
        /// simple version.
        /// </summary>
        [SerializeField] private string prefsKey;

        private int currentLevel;

        public int CurrentLevel
        {
            get { return currentLevel; }
            set
            {
                currentLevel = value;
                PlayerPrefs.SetInt(prefsKey, currentLevel);
            }
        }

        private void Awake()
        {
            // Loaded before any Start, because the managers read the levels from Start on.
            currentLevel = PlayerPrefs.GetInt(prefsKey);
        }

        public void OnUpgradeBought()
        {
            CurrentLevel++;
        }

        public void ResetUpgrade()
        {
            CurrentLevel = 0;
        }
    }
}
