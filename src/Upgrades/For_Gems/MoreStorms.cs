using UnityEngine;

namespace Upgrades.For_Gems
{
    /// <summary>
    /// Time until the next storm: the config gives the wait before the first, the second and every
    /// later storm, and each level shortens it by percentsLessPerLevel percent. The storm count is
    /// saved, so the timers pick the next wait when the scene loads.
    /// </summary>
    public class MoreStorms : UpgradeBase
    {
        public int frequencyPinataFirst = 180;
        public int frequencyPinataSecond = 240;
        public int frequencyPinataThird = 300;

        [SerializeField] private float percentsLessPerLevel = 5f;

        public float GetTimeBetweenStorms()
        {
            int stormsEnded = PlayerPrefs.GetInt("StormsEnded");
            int time = frequencyPinataThird;

            if (stormsEnded == 0)
            {
                time = frequencyPinataFirst;
            }
            else if (stormsEnded == 1)
            {
                time = frequencyPinataSecond;
            }

            return time * (100f - CurrentLevel * percentsLessPerLevel) / 100f;
        }

        public void OnStormEnded()
        {
            PlayerPrefs.SetInt("StormsEnded", PlayerPrefs.GetInt("StormsEnded") + 1);
        }
    }
}
