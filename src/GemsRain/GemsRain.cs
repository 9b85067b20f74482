/*
 * Runs a repeating gem storm. Update moves currTimer toward timer and shows the time left as mm:ss
 * and as a fill amount. When the countdown ends, StartRain runs once, guarded by rainActivated. It
 * spawns 15 gems 0.25 s apart, each falling for 5 to 7 seconds and destroyed as its fall ends. One
 * second after the last spawn, it hides the dark background and restarts the countdown. Half a
 * second after Start, timer is replaced by the MoreStorms upgrade's time between storms.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace GemsRain
{
    public class GemsRain : MonoBehaviour
    {
        [SerializeField]
        private Text timerText;
        [SerializeField]
        private Image sliderImg;
        [SerializeField]
        private GameObject gemPrefab;
        [SerializeField]
        private Transform canvasTransform;
        [SerializeField]
        private GameObject darkBackground;
        [SerializeField]
        private float timer = 30;

        /// <summary>
        /// Counts up from 0 to timer, then is reset by StartRain once the storm ends.
        /// </summary>
        private float currTimer;
        private bool rainActivated;

        private void Start()
        {
            Invoke("SetTimer", 0.5f);
        }

        private void SetTimer()
        {
            timer = Upgrades.UpgradesManager.Instance.Upgrades[10].GetComponent<Upgrades.For_Gems.MoreStorms>().GetTimeBetweenStorms();
        }

        private void Update()
        {
            if (currTimer < timer)
            {
                timerText.text = "X-COINS STORM IN " + TimeFormatFromFloat(timer - currTimer);
                currTimer += Time.deltaTime;
                // Goes from 0 to 1 as the countdown runs; for example, 15 of 30 seconds gives 0.5.
                sliderImg.fillAmount = currTimer / timer;
            }
            else if (rainActivated == false)
            {
                // While the storm runs, currTimer stays at or above timer and rainActivated is
                // true, so Update does nothing.
                StartCoroutine(StartRain());
            }
        }

        private string TimeFormatFromFloat(float value)
        {
            // Rounded to whole seconds first, so 59.6 shows "01:00"; minutes wrap past 60.
            string seconds = (Convert.ToInt32(value) % 60).ToString("00");
            string minutes = (Convert.ToInt32(value) / 60 % 60).ToString("00");
            return minutes + ":" + seconds;
        }

        private IEnumerator StartRain()
        {
            rainActivated = true;

            darkBackground.SetActive(true);
            for (int i = 0; i < 15; i++)
            {
                GameObject gem = Instantiate(gemPrefab);
                gem.transform.SetParent(canvasTransform);
                RectTransform gemRT = gem.GetComponent<RectTransform>();
                // The integer Random.Range excludes its maximum, so x runs from -190 to 189.
                gemRT.anchoredPosition = new Vector3(UnityEngine.Random.Range(-190, 190), 500, 0f);
                // The integer overload gives 5, 6 or 7 seconds, and the gem is destroyed when its
                // fall ends.
                float rndDestroyTime = UnityEngine.Random.Range(5, 8);
                // DOMoveY tweens the gem's world-space y, while the start point was set in
                // anchored coordinates.
                gemRT.DOMoveY(-500, rndDestroyTime);
                Destroy(gem, rndDestroyTime);
                yield return new WaitForSeconds(0.25f);
            }

            // The spawn loop takes 15 × 0.25 = 3.75 s, so the background hides about 4.75 s after
            // the storm starts, while later gems are still falling.
            yield return new WaitForSeconds(1f);
            darkBackground.SetActive(false);

            currTimer = 0f;
            rainActivated = false;
        }
    }
}
