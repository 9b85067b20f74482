using UnityEngine;

namespace Upgrades.For_Coins
{
    /// <summary>
    /// The share of the online income, in percent, that is paid for the time away; level 0
    /// already pays percentsPerLevel.
    /// </summary>
    public class OfflineProduction : UpgradeBase
    {
        [SerializeField] private int percentsPerLevel = 10;

        public int GetCurrentOfflineProductionMultiplier()
        {
            return (CurrentLevel + 1) * percentsPerLevel;
        }
    }
}
