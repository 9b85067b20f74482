/*
 * Handles a tap on an event box sitting in a map cell. Nothing happens unless a rewarded video is
 * available. A weapon box opens the free panel the first time; if its sprite marks it golden, it
 * opens the golden panel; otherwise it requests the box's rewarded video. Except for a golden box,
 * the box is then removed. RemoveObject restarts the spawner that matches the box type, frees the
 * cell, shrinks the box and destroys it half a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GameEvents
{
    public class GameEventObject : MonoBehaviour
    {
        public void OnClick_Unbox()
        {
            if (AdsManager.Instance.IsVideoAvailable())
            {
                GameEvent gameEvent = GetComponent<GameEvent>();
                if (gameEvent.EventType == EventType.WeaponBox)
                {
                    // The flag is written once a weapon-box reward starts spawning, so until then
                    // weapon boxes go through the free panel instead of a video.
                    bool weaponBoxUsedBefore = (PlayerPrefs.GetInt("WeaponBoxUsedBefore") == 1);
                    if (weaponBoxUsedBefore == false)
                    {
                        // The panel opens with its free part (forVideo false), and the box is
                        // still removed below.
                        GameEvents.Instance.ShowPanel(gameEvent, false);
                    }
                    else
                    {
                        // The only sign that a box is golden is its sprite, which GoldenBoxManager
                        // swaps in. The early return keeps the box on its cell, because the golden
                        // panel's own flow calls RemoveObject later.
                        if (GetComponent<Image>().sprite == WeaponBox.Golden.GoldenBoxManager.Instance.GoldenBoxSprite)
                        {
                            WeaponBox.Golden.GoldenBoxManager.Instance.OpenPanel();
                            return;
                        }
                        GameEvents.Instance.ShowVideoByTapOnBox(gameEvent);
                    }
                }
                else
                {
                    GameEvents.Instance.ShowVideoByTapOnBox(gameEvent);
                    // StartTimer is called here and again in RemoveObject below, so boxes other
                    // than weapon and bomb boxes restart the spawner timer twice.
                    if (gameEvent.EventType != EventType.BoogieBomb)
                        GameEvents.Instance.GetComponent<BoxesSpawner>().StartTimer();
                }
                RemoveObject();
            }
        }

        public void RemoveObject()
        {
            // Zeroes the golden box's watched-video count, so a new golden box starts again at
            // 0/2.
            if (GetComponent<Image>().sprite == WeaponBox.Golden.GoldenBoxManager.Instance.GoldenBoxSprite)
            {
                WeaponBox.Golden.GoldenBoxManager.Instance.OnBoxDestroy();
            }
            // Each box type restarts its own spawner: weapon boxes restart WeaponsBoxSpawner,
            // bombs restart DiscoBombSpawner, and every other type restarts the BoxesSpawner on
            // the GameEvents object.
            if ((GetComponent<GameEvent>().EventType != EventType.WeaponBox) && GetComponent<GameEvent>().EventType != EventType.BoogieBomb)
            {
                GameEvents.Instance.GetComponent<BoxesSpawner>().StartTimer();
            }
            else if (GetComponent<GameEvent>().EventType == EventType.WeaponBox)
            {
                WeaponBox.WeaponsBoxSpawner.Instance.StartTimer();
            }
            else if (GetComponent<GameEvent>().EventType == EventType.BoogieBomb)
            {
                FindObjectOfType<DiscoBomb.DiscoBombSpawner>().StartTimer();
            }

            // The cell is marked free at once, even though the box object stays on it for another
            // half second while it shrinks.
            transform.parent.GetComponent<Cell>().IsEmpty = true;
            // Stops further taps from reaching the box while it scales down, so it cannot be
            // unboxed twice.
            GetComponent<Image>().raycastTarget = false;
            transform.DOScale(0f, 0.5f);
            // Runs at 0.4 s, before the destroy at 0.5 s, so the box still has its parent when
            // MakeCellEmpty reads it.
            Invoke("MakeCellEmpty", 0.4f);
            // Puts the cell back to its normal look.
            GetComponentInParent<Cell>().GetComponent<Image>().sprite = Map.Instance.NormalCellSprite;
            Destroy(gameObject, 0.5f);
        }

        private void MakeCellEmpty()
        {
            transform.parent.GetComponent<Cell>().IsEmpty = true;
        }
    }
}
