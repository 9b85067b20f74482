/*
 * Starts and stops the three round boosters: magnet, speed-up and coins. Speed-up sets
 * Time.timeScale to 2.5, and the coins booster only raises a public flag. In the simple version,
 * each booster runs for boxesSpawner.SimpleVersionRoundBoostersDuration and is counted down in
 * Update with a visible timer for speed-up and coins. Outside the simple version, only the magnet
 * has a length (60 seconds, passed to MagnetMerge), and the speed-up and coins boosters last until
 * their Stop method is called.
 */
using GameEvents;
using UnityEngine;
using UnityEngine.UI;

namespace RoundBooster
{
    public class RoundBoosterHandler : MonoBehaviour
    {
        public static RoundBoosterHandler Instance;

        public bool CoinsBoosterActivated;
        /// <summary>
        /// True from StartSpeedUp until StopSpeedUp.
        /// </summary>
        [HideInInspector] public  bool FrenzyActivated;

        [SerializeField] private Tickets.MagnetMerge magnetMerge;
        private bool magnetActivated;
        private float magnetTimer;

        [SerializeField] private GameObject speedUpTimerIndicator;
        [SerializeField] private Text speedUpTimerText;
        private bool speedUpActivated;
        private float speedUpTimer;

        [SerializeField] private GameObject coinsTimerIndicator;
        [SerializeField] private Text coinsTimerText;
        private float  coinsTimer;
        [SerializeField] private BoxesSpawner boxesSpawner;

        private void Awake()
        {
            Instance = this;
        }

        private int lastBoosterIndex;


        public void StartMagnet()
        {
            if(Configuration.SimpleVersion.Instance.Enabled)
            {
                // Only this path tracks magnetTimer. In the other path magnetActivated stays
                // false, so Update never calls StopMagnet for it.
                magnetMerge.StartEffect(boxesSpawner.SimpleVersionRoundBoostersDuration);
                magnetActivated = true;
                magnetTimer = boxesSpawner.SimpleVersionRoundBoostersDuration;
            }
            else
            {
                magnetMerge.StartEffect(60);
            }      

        }
        public void StopMagnet()
        {
            if (Configuration.SimpleVersion.Instance.Enabled)
            {
                // Only clears the tracking flag. Outside the simple version it does nothing.
                magnetActivated = false;
            }
        }

        public void StartSpeedUp()
        {
            // Game time runs 2.5 times faster until StopSpeedUp sets it back to 1.
            Time.timeScale = 2.5f;
            FrenzyActivated = true;
           if(Configuration.SimpleVersion.Instance.Enabled)
            {
                speedUpTimerIndicator.SetActive(true);
                speedUpActivated = true;
                speedUpTimer = boxesSpawner.SimpleVersionRoundBoostersDuration;
            }
           
        }
        private void Update()
        {
            if(magnetActivated)
            {
                // Unscaled time keeps the boosters timed in real seconds despite the 2.5 time
                // scale. A 30-second speed-up lasts 30 real seconds, not 12.
                magnetTimer -= Time.unscaledDeltaTime;
                if(magnetTimer < 0)
                {
                    magnetTimer = 0;
                    StopMagnet();
                }
            }
            if(speedUpActivated)
            {
                speedUpTimer -= Time.unscaledDeltaTime;
                if(speedUpTimer<0)
                {
                    // Clamped so the last text update shows zero rather than a negative time.
                    speedUpTimer = 0;
                    StopSpeedUp();
                }
                speedUpTimerText.text = Utilities.FloatToTime( speedUpTimer, "#00:00");
            }
            // Outside the simple version, CoinsBoosterActivated stays true until StopCoins is
            // called.
            if(CoinsBoosterActivated && Configuration.SimpleVersion.Instance.Enabled)
            {
                coinsTimer -= Time.unscaledDeltaTime;
                if (coinsTimer < 0)
                {
                    coinsTimer = 0;
                    StopCoins();
                }
                coinsTimerText.text = Utilities.FloatToTime(coinsTimer, "#00:00");
            }
        }

        public void StopSpeedUp()
        {
            // Resets to 1 whatever the time scale was before StartSpeedUp.
            Time.timeScale = 1f;
            FrenzyActivated = false;
            if (Configuration.SimpleVersion.Instance.Enabled)
            {
                speedUpTimerIndicator.SetActive(false);
                speedUpActivated = false;
            }
        }
        public void StartCoins()
        {
            CoinsBoosterActivated = true;

            if (Configuration.SimpleVersion.Instance.Enabled)
            {
                coinsTimerIndicator.SetActive(true);
                coinsTimer = boxesSpawner.SimpleVersionRoundBoostersDuration;
            }
        }
        public void StopCoins()
        {
            CoinsBoosterActivated = false;

            if (Configuration.SimpleVersion.Instance.Enabled)
            {
                coinsTimerIndicator.SetActive(false);
            }
        }

    }
}
