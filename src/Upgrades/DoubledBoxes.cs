using UnityEngine;

namespace Upgrades
{
    /// <summary>
    /// Chance that a drop comes with a second weapon of the same tier; level 0 already gives
    /// chancePerLevel percent, as its label reads 1.
    /// </summary>
    public class DoubledBoxes : UpgradeBase
    {
        [SerializeField] private float chancePerLevel = 2f;

        public bool CanSpawnDoubleBox()
        {
            return Random.Range(0f, 100f) < (CurrentLevel + 1) * chancePerLevel;
        }
    }
}
