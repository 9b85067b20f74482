/*
 * Counts up toward the next piñata and shows the remaining time and a fill bar. When the count
 * reaches the limit, it calls AllowToStartEffect on the Pinata on the same object once, and then
 * stays idle until ResetTimer restarts the cycle. Pinata's double-speed phase makes the bar blink
 * through StartBlinking, EndTimeSpeed calls ResetTimer, and a bot can pause the count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Upgrades;
using Upgrades.For_Gems;

namespace Pinata
{
    public class Timer : MonoBehaviour
    {
        [SerializeField] private Text timerText = null;
        [SerializeField] private Image sliderImg = null;

        [SerializeField] private Color greenSliderColor = new Color();

        /// <summary>
        /// Defaults to 300 until SetTimer replaces it with the MoreStorms interval 0.5 s after
        /// Start.
        /// </summary>
        private float timer = 300;
        private float currTimer;
        private bool effectActivated = false;
        private bool botStoppingTimer = false;

        private void Start()
        {
            Invoke("SetTimer", 0.5f);
        }
        private void SetTimer()
        {
            timer = UpgradesManager.Instance.Upgrades[10].GetComponent<MoreStorms>().GetTimeBetweenStorms();
        }
        private void Update()
        {
            if (botStoppingTimer)
            {
                return;
            }

            if (currTimer < timer)
            {
                // Once the effect has fired, counting stops until ResetTimer clears
                // effectActivated.
                if (!effectActivated)
                {
                    // Example: timer 300 and currTimer 100 leave 200 s, shown as "03:20".
                    timerText.text = "Piñata time " + TimeFormatFromFloat(timer - currTimer);
                    currTimer += Time.deltaTime;
                    sliderImg.fillAmount = currTimer / timer;
                }
            }
            else
            {
                if (!effectActivated)
                {
                    effectActivated = true;
                    GetComponent<Pinata>().AllowToStartEffect();
                }
            }
        }

        private string TimeFormatFromFloat(float value)
        {
            // Rounded to whole seconds first, so 59.6 shows as "01:00".
            string secString = (Convert.ToInt32(value) % 60).ToString("00");
            string minString = (Convert.ToInt32(value) / 60 % 60).ToString("00");
            return minString + ":" + secString;
        }

        public void ResetTimer()
        {
            currTimer = 0;
            effectActivated = false;
            // Stops the blinking started by StartBlinking.
            CancelInvoke("SetRandomColor");
            sliderImg.color = greenSliderColor;
        }

        public void StartBlinking()
        {
            InvokeRepeating("SetRandomColor", 0.25f, 0.25f);
        }

        private void SetRandomColor()
        {
            // Alpha is randomized too, so the bar may briefly turn nearly transparent.
            sliderImg.color = new Color(UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f), UnityEngine.Random.Range(0f, 1f));
        }

        public void StopTimerFromBot()
        {
            botStoppingTimer = true;
        }

        public void StartTimerFromBot()
        {
            botStoppingTimer = false;
        }

    }
}
