using UnityEngine;

namespace Upgrades
{
    /// <summary>
    /// Chance of a bonus gem on each merge or crate drop; level 0 already gives chancePerLevel
    /// percent, as its label reads 1. The shop uses For_Coins.MoreGems; CratesManager still names
    /// this class, and GetComponent finds the derived one.
    /// </summary>
    public class MoreGems : UpgradeBase
    {
        /// <summary>
        /// Needs a RectTransform and a CoinsProduce on its root.
        /// </summary>
        public GameObject GemPrefab;

        [SerializeField] private float chancePerLevel = 1f;

        public bool CanSpawnRandomGem()
        {
            return Random.Range(0f, 100f) < (CurrentLevel + 1) * chancePerLevel;
        }
    }
}
