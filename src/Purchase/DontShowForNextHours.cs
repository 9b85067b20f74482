using System;
using UnityEngine;

namespace Purchase
{
    /// <summary>
    /// Cooldown for a panel that opens by itself: after Show it stays hidden for the next hours.
    /// The time of the last Show is kept in PlayerPrefs under a key named after this object.
    /// </summary>
    public class DontShowForNextHours : MonoBehaviour
    {
        [SerializeField] private int hours = 24;

        public bool CanShow()
        {
            string key = "DontShowForNextHours_" + name;
            if (!PlayerPrefs.HasKey(key))
            {
                return true;
            }

            DateTime lastShown = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(key)));
            return (DateTime.Now - lastShown).TotalHours >= hours;
        }

        public void Show()
        {
            // Stored as a ToBinary string, like QuitTime, because PlayerPrefs has no long type.
            PlayerPrefs.SetString("DontShowForNextHours_" + name, DateTime.Now.ToBinary().ToString());
        }
    }
}
