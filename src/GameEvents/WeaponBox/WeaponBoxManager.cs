/*
 * Grants a weapon box's reward of WeaponsToSpawn weapons. OnVideoWatched(false) is the video path
 * and sends analytics before ShowEffect; OnVideoWatched(true) is the free path and shows the same
 * effect without them. Closing the effect starts a coroutine that drops one minion at a time, at
 * the BetterBoxes tier, into random free cells, and waits whenever the board is full.
 * IncreaseSpawnedWeaponCounterFromDoubleBox and StopSpawning change the counter that loop checks,
 * which shortens or ends the run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Facebook;
using Features;

namespace GameEvents.WeaponBox
{
    public class WeaponBoxManager : MonoBehaviour
    {
        public static WeaponBoxManager Instance;

        [SerializeField]
        private Sprite rewardSprite;
        /// <summary>
        /// The number of weapons per reward. The spawn loop, the effect text, and
        /// GoldenBoxManager's golden reward all read it.
        /// </summary>
        public int WeaponsToSpawn = 18;
        /// <summary>
        /// Reset to 0 when the effect is shown, and raised once per spawned weapon until it reaches
        /// WeaponsToSpawn.
        /// </summary>
        private int spawnedWeaponCounter;

        public System.Action onVideoEffectClose;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            onVideoEffectClose += OnVideoEffectClosed;
        }

        /// <summary>
        /// An overload with no parameters that takes the video path.
        /// </summary>
        public void OnVideoWatched()
        {
            OnVideoWatched(false);
        }

        [ContextMenu("On Video Watched")]
        public void OnVideoWatched(bool forFree)
        {
            if (forFree)
            {
                spawnedWeaponCounter = 0;
                VideoWatchedEffect.Instance.ShowEffect("+" + WeaponsToSpawn + " NEW WEAPONS DROPPING NOW. cool!", rewardSprite, onVideoEffectClose);
            }
            else
            {
                FacebookAnalyticsManager.TrackEvent("weaponbox_shown");
                AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_WeaponBox);
                ShowEffect();
            }
        }

        public void ShowEffect()
        {
            spawnedWeaponCounter = 0;
            VideoWatchedEffect.Instance.ShowEffect("+" + WeaponsToSpawn + " NEW WEAPONS DROPPING NOW. cool!", rewardSprite, onVideoEffectClose);
        }

        public void OnVideoEffectClosed()
        {
            StartCoroutine(SpawnWeaponsCoroutine(1f));
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.weaponBoxBoosterVideoClicked);
        }

        private IEnumerator SpawnWeaponsCoroutine(float delay)
        {
            // Marks weapon boxes as used, so WeaponsBoxSpawner drops the video prefab from now on.
            PlayerPrefs.SetInt("WeaponBoxUsedBefore", 1);
            yield return new WaitForSeconds(delay);
            if (Map.Instance.IsFreeCellAvailable())
            {
                if (spawnedWeaponCounter < WeaponsToSpawn)
                {
                    // The tier is read on every pass, so an upgrade bought mid-run affects the
                    // weapons that follow.
                    int minionIndex = Upgrades.UpgradesManager.Instance.Upgrades[(int)BoostNames.BetterBoxes].GetComponent<Upgrades.BetterBoxes>().GetMinionIndex();
                    MinionsManager.Instance.SpawnMinionExecute(Map.Instance.GetRndFreeCellTransform().GetComponent<Cell>(), null, minionIndex, 0.25f, false);
                    yield return new WaitForSeconds(0.3f);
                    spawnedWeaponCounter += 1;
                    StartCoroutine(SpawnWeaponsCoroutine(0.1f));
                }
            }
            else
            {
                // No free cell: the check repeats every second without spawning or counting.
                StartCoroutine(SpawnWeaponsCoroutine(1f));
            }
        }

        public void IncreaseSpawnedWeaponCounterFromDoubleBox()
        {
            // Counts a weapon placed from outside this loop against the same total, so the loop
            // spawns one fewer.
            spawnedWeaponCounter += 1;
        }

        public void StopSpawning()
        {
            // Sets the counter to its limit. The loop ends at its next check that finds a free
            // cell.
            spawnedWeaponCounter = WeaponsToSpawn;
        }
    }
}
