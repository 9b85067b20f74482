/*
 * Drops the 2-in-1 box onto the map. A 90-second countdown starts 3 seconds after Start if more
 * than five minions are unlocked, and TwoInOneManager restarts it after it grants tickets. When
 * the countdown ends, the drop is allowed. Update then waits until a free cell exists and the
 * player has exactly zero tickets. DropBox reserves a random free cell, waits half a second, and
 * places the box only if the cell is still really empty; otherwise it picks again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Tickets;

namespace GameEvents.TwoInOne
{
    public class TwoInOneBoxSpawner : MonoBehaviour
    {
        [SerializeField]
        private GameObject weaponBoxPrefab;
        [SerializeField]
        private Text debugText;

        [SerializeField]
        private Tickets.Tickets tickets;
        /// <summary>
        /// When false, StartTimer does nothing, so no countdown runs and no box ever drops.
        /// </summary>
        [SerializeField]
        private bool featureEnable;

        private bool activated;
        private float timer;
        /// <summary>
        /// Set when the countdown ends and left set until the drop conditions hold. It can stay
        /// true for many frames.
        /// </summary>
        private bool allowedDropBox;
        #region Start
        private void Start()
        {
            Invoke("Init", 3f);
        }

        private void Init()
        {
            if (MinionsManager.Instance.LastUnlockedMinion > 5)
            {
                StartTimer();
            }
        }
        #endregion

        public void StartTimer()
        {
            if (featureEnable)
            {
                print("start timer");
                timer = 90;
                activated = true;
            }
        }

        private void Update()
        {
            if (activated)
            {
                if (timer > 0)
                {
                    timer -= Time.deltaTime;
                    // The cast truncates, so 89.7 seconds shows as 89.
                    debugText.text = "2 in 1 box in: " + ((int)timer).ToString();
                }
                else
                {
                    activated = false;
                    allowedDropBox = true;
                }
            }
            if (allowedDropBox && Map.Instance.IsFreeCellAvailable() && tickets.GetTicketsCount() == 0)
            {
                StartCoroutine(DropBox());
            }
        }

        private IEnumerator DropBox()
        {
            print("drop box");
            // Cleared before the first yield, so the next Update cannot start a second DropBox
            // coroutine.
            allowedDropBox = false;
            Transform cellTransform = Map.Instance.GetRndFreeCellTransform();
            // Reserves the cell so other spawners skip it during the half-second wait.
            cellTransform.GetComponent<Cell>().IsEmpty = false;
            yield return new WaitForSeconds(0.5f);

            if (cellTransform.GetComponent<Cell>().IsReallyEmpty())
            {
                GameObject weaponBox = Instantiate(weaponBoxPrefab);
                weaponBox.transform.SetParent(cellTransform);
                SoundManager.Instance.PlaySound(Sounds.DropBox);
                // Sets the offset inside the cell. Sibling index 1 draws the box right after the
                // cell's first child.
                weaponBox.GetComponent<RectTransform>().anchoredPosition = new Vector2(65f, -65f);
                weaponBox.transform.localScale = Vector3.one;
                weaponBox.transform.SetSiblingIndex(1);
            }
            else
            {
                // Retries with a new random cell and another half-second wait.
                StartCoroutine(DropBox());
            }
        }
    }
}
