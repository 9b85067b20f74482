/*
 * Turns every Frequency-th video weapon box into a golden box by swapping its sprite and
 * remembering it. The drop count is saved in PlayerPrefs. Tapping a golden box opens this panel,
 * and the reward needs two watched videos. After the second video, the panel closes and the effect
 * plays. Closing the effect removes the box and spawns WeaponsToSpawn weapons of a tier three
 * steps above the one the BetterBoxes upgrade gives, clamped to the last tier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Features;
using Facebook;

namespace GameEvents.WeaponBox.Golden
{
    public class GoldenBoxManager : MonoBehaviour
    {
        public static GoldenBoxManager Instance;

        /// <summary>
        /// When false, drops are not counted and only the plain WeaponBoxDrop analytics event is
        /// sent. When true, that event is not sent from here.
        /// </summary>
        public bool FeatureEnable = true;
        /// <summary>
        /// With 3, the first two video boxes raise the count to 1 and 2. The third reaches 3, turns
        /// golden, and resets the count to 0.
        /// </summary>
        public int Frequency = 3;
        public Sprite GoldenBoxSprite;

        [SerializeField]
        private GameObject panel;
        [SerializeField]
        private Image weaponImage;
        [SerializeField]
        private Text descriptionText;
        [SerializeField]
        private Text watchedVideosCounterText;
        [SerializeField]
        private VideoNotAvailableBadge videoNotAvailableBadge;

        private int normalWeaponsDroppedCount;
        /// <summary>
        /// Kept only in memory. It is reset when a box turns golden, when a golden box is
        /// destroyed, and on prestige.
        /// </summary>
        private int watchedVideosCounter;
        private int spawnedWeaponCounter;
        /// <summary>
        /// May point to a box that has already been destroyed; Unity's null check covers that case.
        /// </summary>
        private GameObject spawnedGoldenBox;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            normalWeaponsDroppedCount = PlayerPrefs.GetInt("NormalWeaponsDroppedCount");
        }

        public void OnNormalWeaponsDrop(GameObject normalWeaponsBox)
        {
            if (FeatureEnable == false)
            {
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.WeaponBoxDrop);
                return;
            }
            normalWeaponsDroppedCount += 1;
            if (normalWeaponsDroppedCount >= Frequency)
            {
                normalWeaponsDroppedCount = 0;
                normalWeaponsBox.GetComponent<Image>().sprite = GoldenBoxSprite;
                spawnedGoldenBox = normalWeaponsBox;
                ResetWatchedVideosCounter();

                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.GoldenWeaponBoxDrop);
            }
            // Saved after every counted drop, including the reset to 0.
            PlayerPrefs.SetInt("NormalWeaponsDroppedCount", normalWeaponsDroppedCount);
        }

        public void OpenPanel()
        {
            panel.SetActive(true);
            weaponImage.sprite = MinionsManager.Instance.Sprites[GetMinionIndex()];
            descriptionText.text = "OPEN THIS WEAPON BOX TO GET INSTANT <color=#FCC62E>+" + WeaponBoxManager.Instance.WeaponsToSpawn + " EPIC</color> WEAPONS!";
            // Shows progress toward the two videos the reward needs, for example "1/2".
            watchedVideosCounterText.text = watchedVideosCounter + "/2";
        }

        private int GetMinionIndex()
        {
            // For example, if BetterBoxes gives tier 4, the golden box uses tier 7.
            int minionIndex = Upgrades.UpgradesManager.Instance.Upgrades[(int)BoostNames.BetterBoxes].GetComponent<Upgrades.BetterBoxes>().GetMinionIndex() + 3;
            // Near the top the result is clamped to the last tier, so it stays within the sprite
            // list.
            if (minionIndex >= MinionsManager.Instance.Names.Count)
            {
                minionIndex = MinionsManager.Instance.Names.Count - 1;
            }
            return minionIndex;
        }

        public void OnClick_WatchVideo()
        {
            videoNotAvailableBadge.OnClick_AnyVideoButton();
            AdsManager.Instance.ShowRewardedVideo(VideoType.GoldenWeaponsBox);
        }

        public void OnVideoWatched()
        {
            watchedVideosCounter += 1;
            watchedVideosCounterText.text = watchedVideosCounter + "/2";
            // The reward fires only when the count hits exactly 2. Later calls raise the counter
            // without triggering it again.
            if (watchedVideosCounter == 2)
            {
                panel.SetActive(false);
                ShowEffect();
            }

            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_GoldenWeapons);
            FacebookAnalyticsManager.SendEventWithParamethers("rewarded_shown_golden_weapon_box", "number", watchedVideosCounter.ToString());
        }

        public void ResetWatchedVideosCounter()
        {
            watchedVideosCounter = 0;
        }

        public void ShowEffect()
        {
            spawnedWeaponCounter = 0;
            VideoWatchedEffect.Instance.ShowEffect("+" + WeaponBoxManager.Instance.WeaponsToSpawn + " NEW EPIC WEAPONS DROPPING NOW. cool!", MinionsManager.Instance.Sprites[GetMinionIndex()], OnVideoEffectClosed);
        }

        public void OnVideoEffectClosed()
        {
            if (spawnedGoldenBox != null)
            {
                // RemoveObject also calls OnBoxDestroy, which zeroes the watched-video counter.
                spawnedGoldenBox.GetComponent<GameEventObject>().RemoveObject();
            }
            StartCoroutine(SpawnWeaponsCoroutine(1f));
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.GoldenWeaponsStarted);
        }

        private IEnumerator SpawnWeaponsCoroutine(float delay)
        {
            // Written before the delay, so weapon boxes that drop afterwards use the video prefab.
            PlayerPrefs.SetInt("WeaponBoxUsedBefore", 1);
            yield return new WaitForSeconds(delay);
            // Each pass spawns one weapon, waits 0.3 s, counts it, and schedules the next pass
            // after 0.1 s. With 18 weapons and free cells, that is about 1 + 18 × 0.4 = 8.2
            // seconds.
            if (Map.Instance.IsFreeCellAvailable())
            {
                if (spawnedWeaponCounter < WeaponBoxManager.Instance.WeaponsToSpawn)
                {
                    MinionsManager.Instance.SpawnMinionExecute(Map.Instance.GetRndFreeCellTransform().GetComponent<Cell>(), null, GetMinionIndex(), 0.25f, false);
                    yield return new WaitForSeconds(0.3f);
                    spawnedWeaponCounter += 1;
                    StartCoroutine(SpawnWeaponsCoroutine(0.1f));
                }
            }
            else
            {
                // A full board pauses spawning. The check repeats every second and spawns nothing
                // until a cell frees up.
                StartCoroutine(SpawnWeaponsCoroutine(1f));
            }
        }

        public void OnBoxDestroy()
        {
            watchedVideosCounter = 0;
        }

        public void OnClick_ClosePanel()
        {
            // Closing before any video is watched removes the golden box. After one video, the box
            // stays so the player can come back and finish.
            if (spawnedGoldenBox != null && watchedVideosCounter == 0)
            {
                spawnedGoldenBox.GetComponent<GameEventObject>().RemoveObject();
            }
        }

        public void OnUpgradesPrestige()
        {
            watchedVideosCounter = 0;
            normalWeaponsDroppedCount = 0;
        }
    }
}
