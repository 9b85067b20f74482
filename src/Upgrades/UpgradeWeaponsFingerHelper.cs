/*
 * In the simple version, with featureEnabled set, shows a finger hint 30 s after an upgrade
 * becomes affordable and hides it when one is bought, stopping any pending timer.
 */
using UnityEngine;

namespace Upgrades
{
    public class UpgradeWeaponsFingerHelper : MonoBehaviour
    {
        [SerializeField] private GameObject finger;

        [SerializeField] private bool featureEnabled;

        private bool canShowFinger;

        public void OnUpgradeAvailable()
        {
            if (Configuration.SimpleVersion.Instance.Enabled)
            {
                // canShowFinger stays true until OnUpgrade, so repeated availability calls don't
                // restart the 30 s wait.
                if (!canShowFinger && featureEnabled)
                {
                    canShowFinger = true;
                    Invoke("ShowFinger", 30f);
                }
            }
        }

        public void OnUpgrade()
        {
            if (Configuration.SimpleVersion.Instance.Enabled && featureEnabled)
            {
                canShowFinger = false;
                CancelInvoke("ShowFinger");

                finger.SetActive(false);
            }
        }

        private void ShowFinger()
        {
            if (canShowFinger)
            {
                finger.SetActive(true);
            }
        }
    }
}
