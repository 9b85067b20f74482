using UnityEngine;
using UnityEngine.UI;

namespace Upgrades
{
    /// <summary>
    /// Shows the current offline income share on the offline production row; sits next to the
    /// row's UpgradeUIItem, which calls OnLevelUp after each purchase.
    /// </summary>
    public class OfflineProductionCurrentPercents : MonoBehaviour
    {
        [SerializeField] private For_Coins.OfflineProduction offlineProduction;
        [SerializeField] private Text currentPercentsText;

        private void Start()
        {
            DisplayCurrentPercents();
        }

        public void OnLevelUp(int level)
        {
            DisplayCurrentPercents();
        }

        private void DisplayCurrentPercents()
        {
            currentPercentsText.text = "CURRENT: " + offlineProduction.GetCurrentOfflineProductionMultiplier() + "%";
        }
    }
}
