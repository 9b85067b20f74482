using UnityEngine;

namespace Upgrades.For_Gems
{
    /// <summary>
    /// The longest time away that still earns coins; level 0 already covers hoursPerLevel hours.
    /// </summary>
    public class OfflineProduction : UpgradeBase
    {
        [SerializeField] private float hoursPerLevel = 2f;

        public float GetCurrentOfflinePeriod()
        {
            return (CurrentLevel + 1) * hoursPerLevel * 3600f;
        }
    }
}
