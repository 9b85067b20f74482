using UnityEngine;

namespace Upgrades
{
    /// <summary>
    /// Chance that a dropped weapon comes one tier higher; level 0 already gives chancePerLevel
    /// percent, as its label reads 1.
    /// </summary>
    public class ExtraTierBox : UpgradeBase
    {
        [SerializeField] private float chancePerLevel = 2f;

        public bool CanSpawnExtraTierBox()
        {
            return Random.Range(0f, 100f) < (CurrentLevel + 1) * chancePerLevel;
        }
    }
}
