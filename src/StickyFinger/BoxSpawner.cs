/*
 * Drops a box into a random free cell when spawning has been allowed. AllowToSpawn sets a flag,
 * and Update checks it every frame, calling Spawn as soon as the map reports a free cell. Each
 * call to AllowToSpawn yields at most one box, however long a free cell takes to appear.
 */
using DG.Tweening;
using UnityEngine;

namespace StickyFinger
{
    public class BoxSpawner : MonoBehaviour
    {
        public GameObject BoxPrefab;

        private bool _spawnBoxIfFreeCellAvailable;
        private Cell _cell;

        [ContextMenu("AllowToSpawn")]
        public void AllowToSpawn()
        {
            _spawnBoxIfFreeCellAvailable = true;
        }

        void Update()
        {
            // Polled every frame, so a box spawned while the map is full only appears after a cell
            // frees up.
            if (_spawnBoxIfFreeCellAvailable && Map.Instance.IsFreeCellAvailable())
            {
                Spawn();
            }
        }

        void Spawn()
        {
            // Cleared first so the next frame's Update cannot spawn a second box.
            _spawnBoxIfFreeCellAvailable = false;

            var spawnedBox = Instantiate(BoxPrefab);
            Transform freeCell = Map.Instance.GetRndFreeCellTransform();
            _cell = freeCell.gameObject.GetComponent<Cell>();
            spawnedBox.transform.SetParent(freeCell);
            // Marks the cell taken so later random picks skip it.
            freeCell.gameObject.GetComponent<Cell>().IsEmpty = false;
            // Starts the box 60 units up and tweens it to 20 over half a second, which gives the
            // drop motion.
            spawnedBox.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 60);
            // Resets the scale after SetParent, which keeps the box's world scale by default.
            spawnedBox.transform.localScale = Vector3.one;
            spawnedBox.GetComponent<RectTransform>().DOAnchorPosY(20, 0.5f);
            SoundManager.Instance.PlaySound(Sounds.DropBox);
            
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Drop_Box);
        }
    }
}
