using System.Collections.Generic;
using UnityEngine;

namespace Prestige
{
    /// <summary>
    /// Stars are tanks. Each tank in the list holds the income factor that applies with that many
    /// stars, so the list count is the most stars a player can have.
    /// </summary>
    public class StarsPrestige : MonoBehaviour
    {
        public static StarsPrestige Instance;

        [SerializeField] private List<double> tanks;

        private void Awake()
        {
            Instance = this;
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
    }
}
