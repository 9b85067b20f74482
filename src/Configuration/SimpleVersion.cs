using Features;
using Levels;
using Tickets;
using UnityEngine;

namespace Configuration
{
    /// <summary>
    /// Turns on the UI used by the simple game mode. Instance points to the most recently awakened
    /// copy.
    /// </summary>
    public class SimpleVersion : MonoBehaviour
    {
        public static SimpleVersion Instance;

        [SerializeField]
        GameObject level;
        [SerializeField]
        GameObject topCoins;
        [SerializeField]
        GameObject coinsBoostX2;
        [SerializeField]
        GameObject collection;
        [SerializeField]
        GameObject upgrade;
        [SerializeField]
        GameObject speed;
        [SerializeField]
        GameObject profit;
        [SerializeField]
        GameObject upgradeDetails;
        [SerializeField]
        GameObject speedDetails;
        [SerializeField]
        GameObject profitDetails;
        [SerializeField]
        GameObject settings;
        [SerializeField]
        ExtendBonusForVideo extendBonusForVideo;
        [SerializeField]
        UnlockCellForVideo unlockCellForVideo;
        /// <summary>
        /// This object is left out of the panels Activate lists and shown through ShowTop once they
        /// are on, so that it appears last.
        /// </summary>
        [SerializeField]
        GameObject top;         // for show this object at last 

        public bool Enabled;


        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Turns on the panels listed above, forces levels on and starts unlock-for-video.
        /// </summary>
        public void Activate()
        {
            // enable 
            level.SetActive(true);
            topCoins.SetActive(true);
            coinsBoostX2.SetActive(true);
            collection.SetActive(true);
            upgrade.SetActive(true);
            upgradeDetails.SetActive(true);
            settings.SetActive(true);
            speed.SetActive(true);
            speedDetails.SetActive(true);
            profit.SetActive(true);
            profitDetails.SetActive(true);

            // disable extend bonus for rv
            Invoke("DisableExtendBonusForVideo", 3f);
            // enable level up
            LevelsManager.Instance.EnableLevels();
            // auto activate unlock for rv 
            unlockCellForVideo.OnSimpleVersionInit();
            ShowTop();
        }

        void DisableExtendBonusForVideo()
        {
            extendBonusForVideo.FeatureEnabled = false;
        }

        /// <summary>
        /// Called separately from Activate so that the top object becomes visible after the other
        /// panels.
        /// </summary>
        public void ShowTop()
        {
            top.SetActive(true);
        }
    }
}
