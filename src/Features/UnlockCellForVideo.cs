/*
 * Counts rewarded videos toward unlocking four locked cells, each needing 1, 2, 5 or 10 videos,
 * and saves each count in PlayerPrefs. OnSimpleVersionInit restores the saved counts, unlocks any
 * cell already paid for and fills the counter texts. OnClick_Watch remembers which cell was tapped
 * and requests an ad; OnVideoWatched then advances the counters and shows a success popup with
 * that cell's progress. Every watched video advances every unfinished cell, not only the tapped
 * one.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Features {
    public class UnlockCellForVideo : MonoBehaviour {
        public Cell[] Cells;

        [SerializeField]
        private GameObject[] lockedCells;

        [SerializeField]
        private Text[] videosText;

        [SerializeField]
        private Sprite rewardSprite;

        /// <summary>
        /// Videos required per cell index. Cells, lockedCells and videosText are indexed in step
        /// with this array, so Cells.Length must not exceed 4.
        /// </summary>
        private readonly int[] needVideos = { 1, 2, 5, 10 };
        /// <summary>
        /// Index of the cell whose button was tapped last; used only to pick the numbers shown in
        /// the success popup.
        /// </summary>
        private int fieldNumber;
        private int[] watchedVideos = { 0, 0, 0, 0 };

        public void OnSimpleVersionInit() {
            for (int i = 0; i < Cells.Length; i++) {
                string key = $"LockedCell_{i}_Videos";
                watchedVideos[i] = PlayerPrefs.GetInt(key);
                // Called once per loaded entry, so later iterations re-run the check on counts
                // loaded so far; unlocking is repeatable, so the extra passes do no harm.
                CheckCells();
            }

            DisplayVideosCounter();
        }

        //Simple version
        public void ShowCells() {
            for (int i = 0; i < Cells.Length; i++) {
                Cells[i].gameObject.SetActive(true);
            }
        }

        public void MakeLockedCellsSmaller() {
            for (int i = 0; i < lockedCells.Length; i++) {
                if (lockedCells[i] != null) {
                    lockedCells[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
            }
        }

        public void OnClick_Watch(int number) {
            fieldNumber = number;
            AdsManager.Instance.ShowRewardedVideo(VideoType.UnlockCell);
        }

        public void OnVideoWatched() {
            AnalyticsManager.Instance.SendEvent(AnalyticsEvent.Video_RewardedShownCell);
            Facebook.FacebookAnalyticsManager.TrackEvent("rewarded_shown_cell");
            // Counters are raised before the popup is built, so the popup shows the new count.
            OnAnyVideoWatched();
            VideoWatchedEffect.Instance.ShowEffect(
                $"SUCCESS\n{watchedVideos[fieldNumber].ToString()}/{needVideos[fieldNumber].ToString()}",
                rewardSprite, OnVideoEffectClose);
        }

        private void OnVideoEffectClose() { }

        private void CheckCells() {
            for (int i = 0; i < Cells.Length; i++) {
                // For example, after three videos the counts are 1, 2, 3 and 3, so only cells 0
                // and 1 pass this test.
                if (watchedVideos[i] >= needVideos[i]) {
                    UnlockCell(i);
                }
            }
        }

        private void UnlockCell(int field) {
            // The fourth cell stays locked on iPad and tablet layouts whatever its count.
            if (field == 3) {
                if (GetComponent<MapSettings>().DeviceType == DeviceType.iPad ||
                    GetComponent<MapSettings>().DeviceType == DeviceType.Tablet) {
                    return;
                }
            }

            Cells[field].IsEmpty = true;
            // CheckCells calls this again for cells already unlocked; the null check skips an
            // overlay that is already gone.
            if (lockedCells[field] != null) {
                Destroy(lockedCells[field]);
            }
        }

        private void DisplayVideosCounter() {
            for (int i = 0; i < Cells.Length; i++) {
                videosText[i].text = $"{watchedVideos[i].ToString()}/{needVideos[i].ToString()}";
            }
        }

        public void OnAnyVideoWatched() {
            for (int i = 0; i < watchedVideos.Length; i++) {
                // Counts stop at their threshold, so a finished cell's counter and saved value
                // never exceed it.
                if (watchedVideos[i] < needVideos[i]) {
                    watchedVideos[i]++;
                    var key = $"LockedCell_{i}_Videos";
                    PlayerPrefs.SetInt(key, watchedVideos[i]);
                }
            }

            CheckCells();
            DisplayVideosCounter();
        }
    }
}
