/*
 * Drops weapon boxes onto the map. Three seconds after Start, the timer starts if more than two
 * minions are unlocked or the player has any gold or stars. When the countdown reaches zero,
 * Update starts TryToDrop every 2 seconds. Drop cancels that polling, and so does StartTimer. A
 * drop happens only when there is a free cell, the map check passes, no weapon box exists, and a
 * video is available. It uses the free prefab until a weapon-box reward has been used, and the
 * video prefab after that.
 */
using UnityEngine;

namespace GameEvents.WeaponBox
{
    public class WeaponsBoxSpawner : MonoBehaviour
    {
        public static WeaponsBoxSpawner Instance;

        public float FirstDropTime;
        public float Frequency;

        [SerializeField]
        private GameObject freeWeaponsBoxPrefab;
        [SerializeField]
        private GameObject videoWeaponsBoxPrefab;

        private float timer;
        private bool timerStarted;
        private bool boxDroppedBefore;

        private void Awake()
        {
            Instance = this;
        }

        #region Start
        private void Start()
        {
            Invoke("Init", 3f);
        }

        private void Init()
        {
            if (MinionsManager.Instance.LastUnlockedMinion > 2)
            {
                StartTimer();
            }
            else if (GameManager.Instance.TotalGold > 0 || GameManager.Instance.TotalStars > 0)
            {
                StartTimer();
            }
        }
        #endregion

        /// <summary>
        /// Sets the timer to zero, so the next Update starts polling at once. The first-drop flag
        /// is left as it is.
        /// </summary>
        public void FirstDrop()
        {
            timer = 0;
            timerStarted = true;
        }

        public void StartTimer()
        {
            CancelInvoke("TryToDrop");
            // Waits FirstDropTime before this session's first drop and Frequency after it.
            // boxDroppedBefore is not saved, so each session starts with FirstDropTime again.
            timer = boxDroppedBefore ? Frequency : FirstDropTime;
            timerStarted = true;
        }

        private void Update()
        {
            if (timerStarted)
            {
                if (timer > 0)
                {
                    timer -= Time.deltaTime;
                }
                else
                {
                    timerStarted = false;
                    // timerStarted is cleared first, so the repeating invoke is started only once
                    // per countdown.
                    InvokeRepeating("TryToDrop", 0f, 2f);
                }
            }
        }

        private void TryToDrop()
        {
            if (Map.Instance.IsFreeCellAvailable() && Map.Instance.HaveThreeOrLessTheSameMinionsOnMap() && IsSpawnedWeaponBoxExist() == false && AdsManager.Instance.IsVideoAvailable())
            {
                bool weaponBoxUsedBefore = (PlayerPrefs.GetInt("WeaponBoxUsedBefore") != 0);
                if (weaponBoxUsedBefore)
                {
                    Drop(videoWeaponsBoxPrefab);
                }
                else
                {
                    Drop(freeWeaponsBoxPrefab);
                }
            }
        }

        private bool IsSpawnedWeaponBoxExist()
        {
            // Scans the scene on every 2-second tick. Free and video weapon boxes both count, so
            // only one weapon box can be on the map at a time.
            GameEvent[] gameEvents = GameObject.FindObjectsOfType<GameEvent>();
            for (int i = 0; i < gameEvents.Length; i++)
            {
                if (gameEvents[i].EventType == EventType.WeaponBox)
                {
                    return true;
                }
            }
            return false;
        }
        private void Drop(GameObject prefab)
        {
            // Polling stops before the cell check, so it does not resume here even if the cell
            // turns out to be occupied.
            CancelInvoke("TryToDrop");
            Transform target = Map.Instance.GetRndFreeCellTransform();
            // Reserves the cell before the occupancy check, the same way the 2-in-1 spawner does.
            target.GetComponent<Cell>().IsEmpty = false;
            if (target.GetComponent<Cell>().IsReallyEmpty())
            {
                GameObject drop = Instantiate(prefab);
                drop.transform.SetParent(target);
                SoundManager.Instance.PlaySound(Sounds.DropEventBox);
                // Phones place the box at full scale and play the wiggle animation. Tablets shift
                // it, shrink it to 0.9, and turn its Animator off. Other device types keep the
                // prefab's defaults.
                if (MapSettings.Instance.DeviceType == DeviceType.Phone || MapSettings.Instance.DeviceType == DeviceType.iPhone)
                {
                    drop.GetComponent<RectTransform>().anchoredPosition = new Vector2(65f, -65f);
                    drop.transform.localScale = Vector3.one;
                    drop.GetComponent<Animator>().SetTrigger("Wiggle");
                }
                else if (MapSettings.Instance.DeviceType == DeviceType.Tablet || MapSettings.Instance.DeviceType == DeviceType.iPad)
                {
                    drop.GetComponent<RectTransform>().anchoredPosition = new Vector2(55f, -65f);
                    drop.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
                    if (drop != null)
                    {
                        drop.GetComponent<Animator>().enabled = false;
                    }
                }

                drop.transform.SetSiblingIndex(1);
                if (prefab == freeWeaponsBoxPrefab)
                {
                    AnalyticsManager.Instance.SendEvent(AnalyticsEvent.FreeWeaponsBoxDrop);
                }
                else
                {
                    // Only video boxes count toward the golden box, and this call may swap the
                    // sprite of the box just dropped.
                    WeaponBox.Golden.GoldenBoxManager.Instance.OnNormalWeaponsDrop(drop);
                }

                // Starts the dropped box's own countdown, which DestroyBoxSlider runs.
                drop.GetComponent<DestroyBoxSlider>().StartTimer();
                boxDroppedBefore = true;
            }
        }

        [ContextMenu("Test_Force_Spawn")]
        public void Test_ForceSpawn()
        {
            // Skips the timer, the map check, the existing-box check and the video check. It needs
            // only a free cell.
            if (Map.Instance.IsFreeCellAvailable())
            {
                bool weaponBoxUsedBefore = (PlayerPrefs.GetInt("WeaponBoxUsedBefore") != 0);
                if (weaponBoxUsedBefore)
                {
                    Drop(videoWeaponsBoxPrefab);
                }
                else
                {
                    Drop(freeWeaponsBoxPrefab);
                }
            }
        }
    }
}
