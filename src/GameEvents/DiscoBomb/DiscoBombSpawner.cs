/*
 * Drops a BoogieBomb event box onto a free map cell from time to time. Four seconds after Start,
 * Init begins a countdown of Frequency seconds, but only if the player has made some progress.
 * Update counts that down, then calls TryToDrop every 2 seconds until Drop runs. Drop stops the
 * repeats, and StartTimer begins the next cycle. A BoxesSpawner must sit on the same GameObject.
 */
using UnityEngine;

namespace GameEvents.DiscoBomb {
    public class DiscoBombSpawner : MonoBehaviour
    {
        [SerializeField]
        private GameObject boxPrefab;

        public bool Enabled;
        public float Frequency;

        private float timer;

        private bool timerStarted;

        // Use this for initialization
        void Start ()
        {
            Invoke("Init", 4);
        }

        private void Init()
        {
            if (Enabled)
            {
                // The countdown starts only if more than two minions are unlocked, or failing that
                // if there is any gold or stars. Otherwise it waits for an outside StartTimer
                // call.
                if(MinionsManager.Instance.LastUnlockedMinion > 2)
                {
                    StartTimer();
                }else if(GameManager.Instance.TotalGold > 0 || GameManager.Instance.TotalStars > 0)
                {
                    StartTimer();
                }
                
            }
        }

        public void StartTimer()
        {
            timer = Frequency;
            timerStarted = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (timerStarted)
            {
                // Scaled deltaTime makes a time boost shorten the wait. For example, Frequency 60
                // at timeScale 2 takes 30 real seconds.
                if(timer > 0)
                {
                    timer -= Time.deltaTime;
                }else
                {
                    // Clearing the flag first keeps later frames from scheduling more repeating
                    // calls.
                    timerStarted = false;
                    InvokeRepeating("TryToDrop", 0f, 2f);
                }
            }
        }

        private void TryToDrop()
        {
            if(Map.Instance.IsFreeCellAvailable())
            {
                if(!IsSpawnedBoxExist())
                {
                    // A box drops only when a cell is free, no BoogieBomb box already exists and a
                    // video is available. Otherwise it tries again 2 seconds later.
                    if (AdsManager.Instance.IsVideoAvailable())
                        Drop(boxPrefab);
                }
            }
        }

        private bool IsSpawnedBoxExist()
        {
            GameEvent[] boxes = FindObjectsOfType<GameEvent>();

            for (int i = 0; i < boxes.Length; i++)
            {
                if (boxes[i].EventType == EventType.BoogieBomb)
                    return true;
            }

            return false;
        }

        private void Drop(GameObject prefab)
        {
            // Once cancelled, nothing reschedules a drop until StartTimer runs again, even if
            // neither branch below places a box.
            CancelInvoke("TryToDrop");

            if (Map.Instance.GetRndFreeCellTransform() != null)
            {
                Transform cell = Map.Instance.GetRndFreeCellTransform();
                cell.GetComponent<Cell>().IsEmpty = false;
                if (cell.GetComponent<Cell>().IsReallyEmpty())
                {
                    var box = Instantiate(boxPrefab);
                    box.transform.SetParent(cell);
                    SoundManager.Instance.PlaySound(Sounds.DropEventBox);
                    GetComponent<BoxesSpawner>().SetBoxPosition(box);
                    // Places the box second among the cell's children, which sets its draw order
                    // among them.
                    box.transform.SetSiblingIndex(1);
                    box.GetComponent<DestroyBoxSlider>().StartTimer();
                }
            }
        }

        [ContextMenu("Test_Force_Spawn")]
        public void Test_ForceSpawn()
        {
            // Skips the existing-box and video checks that TryToDrop makes.
            if (Map.Instance.IsFreeCellAvailable())
            {
                Drop(boxPrefab);
            }
        }
    }

}
