using System.Collections.Generic;
using UnityEngine;

namespace Prestige
{
    /// <summary>
    /// Stars are tanks. Each tank in the list holds the income factor that applies with that many
    /// stars, so the list count is the most stars a player can have. TotalStars is kept in
    /// PlayerPrefs under "TotalStars".
    /// </summary>
    public class StarsPrestige : MonoBehaviour
    {
        public static StarsPrestige Instance;

        [SerializeField] private List<double> tanks;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            GameManager.Instance.TotalStars = PlayerPrefs.GetInt("TotalStars");
        }

        /// <summary>
        /// 1 without stars. Stars below zero count as none and stars above the list as the last
        /// tank.
        /// </summary>
        public double GetXFactor()
        {
            int stars = GameManager.Instance.TotalStars;
            if (stars > tanks.Count)
            {
                stars = tanks.Count;
            }
            return stars <= 0 ? 1 : tanks[stars - 1];
        }

        public int GetTanksListCount()
        {
            return tanks.Count;
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                SaveStars();
            }
        }

        private void OnApplicationQuit()
        {
            SaveStars();
        }

        /// <summary>
        /// Stars are granted in several places (bundles, debug buttons), so they are saved when the
        /// app goes away rather than on each change.
        /// </summary>
        private void SaveStars()
        {
            PlayerPrefs.SetInt("TotalStars", GameManager.Instance.TotalStars);
        }
    }
}
